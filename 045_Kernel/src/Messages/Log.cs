/*
 * Defines the explicitly numbered message kinds and runtime sources that log entries are filed
 * under. It also defines SourceExceptionOrigin, whose two names both take RuntimeSource.History's
 * value 11, so ToString on that value may return either name.
 */
using Kernel.Engine;
using Kernel.ProjectInfo;
using Kernel.Tag;

namespace Kernel.Messages
{
    /// <summary>
    /// Numbered 0 to 4 explicitly, with OutputLog at 0 as the default.
    /// </summary>
    public enum MessageType { OutputLog = 0, RuntimeLog = 1, FindTag = 2, FindAllReferences = 3, BuildOutput = 4 }
    
    /// <summary>
    /// Explicit numbers run 0 to 37 with no gaps, so reordering the lines keeps each stored number;
    /// a member added last without a number would take 38.
    /// </summary>
    public enum RuntimeSource
    {
        OPC = 0, 
        Database = 1, 
        VXL = 2, 
        Graphics = 3, 
        Logger = 4, 
        Security = 5, 
        Tunneling = 6, 
        Alarm = 7, 
        System = 8, 
        Service = 9, 
        Recipe = 10, 
        History = 11, 
        Trigger = 12, 
        OPCUA_Client = 13, 
        OPCUA_Server = 14, 
        OPCHDA = 15, 
        Reports = 16, 
        FunctionLibrary = 17, 
        PI = 18, 
        PIRead = 19, 
        PIWrite = 20, 
        Driver = 21,
        DriverRead = 22,
        DriverWrite = 23,
        DriverProtocolAnalyzer = 24,
        OPCRead = 25,
        OPCWrite = 26,
        Viewer = 27,
        Web = 28,
        DataWatcher = 29,
        TagsClientEngine = 30,
        RedundancyLORVOTIX = 31,
        UserMessage = 32,
        Audit = 33,
        Tags = 34,
        RuleBasedSystemBasic= 35,
        RuleBasedSystemAdvanced = 36,
        SharedRuntimeLibrary = 37
    }

    /// <summary>
    /// The history engine's names of where a logged message came from, with the values of the
    /// RuntimeSource it is logged under.
    /// </summary>
    public enum SourceExceptionOrigin { HistoryManager = RuntimeSource.History, TimeConversion = RuntimeSource.History }
}
