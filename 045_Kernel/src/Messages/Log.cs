using Kernel.Engine;
using Kernel.ProjectInfo;
using Kernel.Tag;

namespace Kernel.Messages
{
    /// <summary>
    /// Explicit numbers keep stored and sent values stable.
    /// </summary>
    public enum MessageType { OutputLog = 0, RuntimeLog = 1, FindTag = 2, FindAllReferences = 3, BuildOutput = 4 }
    
    /// <summary>
    /// Explicit numbers keep values stable in logs; new sources belong after 36.
    /// The other names are the ones the parts use for the same sources. Each source's own name
    /// stands where the lookup behind ToString finds it, so keep that order when adding one.
    /// </summary>
    public enum RuntimeSource
    {
        OPC_SERVER = OPC, OPCClient = OPC, OPCConnection = OPC, OpcConversation = OPC,
        OpcDA20Server = OPC, OPCGroup = OPC, OPCItem = OPC, OPC = 0,
        DatabaseContentChange = Database, DatabasePluginUnableToConnect = Database,
        DatabaseService = Database, Database = 1, DBManager = Database,
        RUNTIME_SUBPROCESS_DB = Database, SmartToolTagsDatabase = Database, TagRecordAccess = Database,
        VXL = 2, VXLService = VXL,
        CONTROLS_EDITOR = Graphics, Designer = Graphics, Drawing = Graphics, GEngine = Graphics,
        GraphEngine = Graphics, Graphic = Graphics, GRAPHIC_ENGINE = Graphics, GRAPHICS = Graphics,
        GRAPHICS_SERVER = Graphics, GraphicsManager = Graphics, GraphicsObject = Graphics,
        GraphicsRuntime = Graphics, GUI = Graphics, Screen = Graphics, ScriptingEngine = Graphics,
        Graphics = 3, VisualApplication = Graphics,
        Logger = 4, ToLog = Logger,
        Security = 5, ESign = Security, SECURITY_HANDLER = Security, SecurityKernel = Security,
        Tunneling = 6,
        AlarmEngine = Alarm, Alarms = Alarm, alarms = Alarm, Alarm = 7, AlarmsAlerts = Alarm,
        AlarmsEngine = Alarm, AlarmSystem = Alarm, RUNTIME_SUBPROCESS_ALARMS = Alarm,
        APP = System, App = System, app = System, AppEngine = System, APPLICATION = System,
        Application = System, AppRuntime = System, Assistants = System, BackgroundEngine = System,
        Build = System, Client = System, Common = System, Config = System, ConfigSuite = System,
        Configuration = System, ContentManagement = System, Core = System, CoreExts = System,
        System = 8, CoreRuntime = System, Cultures = System, DataManagement = System,
        Document = System, DocumentReferenced = System, Documents = System, Edit = System,
        Editor = System, EditorGeneral = System, Editors = System, EditorsLnx = System,
        EmbeddedClients = System, ENG_RUNTIME = System, ENGINE = System, Engine = System,
        engine = System, ENGINE_EDITOR = System, EngineRuntime = System, File = System,
        GENERAL = System, General = System, GoldenSchemaValidator = System, Kernel = System,
        kernel = System, KernelRuntime = System, Language = System, Lnx_Server = System, Misc = System,
        None = System, PLUGIN_EDITING = System, PreHMIEngine = System, ProductRuntime = System,
        Program = System, PROJECT = System, Project = System, Resources = System,
        RumtimeApplication = System, RunTime = System, Runtime = System, runtime = System,
        runtimeConsole = System, RuntimeOperations = System, RuntimeServer = System, SERVER = System,
        SoftPLC = System, SystemRuntime = System, UNKNOWN = System,
        Backend = Service, GrpcService = Service, ProjectBrowser = Service, Service = 9,
        SERVICE = Service, ServiceProcessor = Service, ServicesIntegration = Service,
        WinService = Service, Worker = Service,
        RECIPE = Recipe, RecipeEngine = Recipe, Recipes = Recipe, Recipe = 10, SmartRecipe = Recipe,
        Archiving = History, GDynamic_StackTrend = History, GraphLog = History, GTrend = History,
        HISTORY = History, History_Editor = History, HISTORY_ENGINE = History, History = 11,
        HISTORY_MANAGER = History, HistoryEngine = History, HistoryLogger = History,
        HistoryManager = History, HistoryService = History, NTHISTORY = History, Plotter = History,
        REPLAY = History, Trend = History, trendObject = History,
        EVENTS = Trigger, Trigger = 12, Events = Trigger, EventsManager = Trigger,
        OPCUA = OPCUA_Client, OpcUA = OPCUA_Client, OPCUA_Client = 13, OPCUAClient = OPCUA_Client,
        OPCUaClient = OPCUA_Client, OpcUaClient = OPCUA_Client, OPCUAClientEngine = OPCUA_Client,
        Server = OPCUA_Client,
        OPCServerIEC104 = OPCUA_Server, OPCUAServer = OPCUA_Server, OPCUA_Server = 14,
        OPCHDAClient = OPCHDA, OPCHDA = 15, OpcHdaClient = OPCHDA,
        Report = Reports, ReportCore = Reports, ReportEditor = Reports, ReportEngine = Reports,
        Reporter = Reports, Reports = 16,
        AlgorithmsEditorLibrary = FunctionLibrary, Calc = FunctionLibrary, Canonical = FunctionLibrary,
        ClientScript = FunctionLibrary, LIBRARY = FunctionLibrary, LibSystem = FunctionLibrary,
        Logic = FunctionLibrary, Native = FunctionLibrary, PHI = FunctionLibrary,
        PHI_Function = FunctionLibrary, PHI_FunctionLibrary = FunctionLibrary,
        PhiControlLibrary = FunctionLibrary, PHIFunction = FunctionLibrary,
        PhiFunctionLibrary = FunctionLibrary, PHILibrary = FunctionLibrary,
        ScirpSdkGrpahics = FunctionLibrary, FunctionLibrary = 17, Script = FunctionLibrary,
        ScriptVariablesManager = FunctionLibrary, SDKBeingUsed = FunctionLibrary,
        SharedRuntimeLibrary = FunctionLibrary, SVFunctionLibrary = FunctionLibrary,
        SVSystemLibrary = FunctionLibrary, Valrovo = FunctionLibrary,
        OtherDrivers = PI, PI = 18,
        PIReadCOM = PIRead, PIRead = 19,
        PIWriteCOM = PIWrite, PIWrite = 20,
        Channel = Driver, Communication = Driver, Device = Driver, DRIVER = Driver, Driver = 21,
        DRIVER_ENGINE = Driver, DriverEditor = Driver, DriverEngine = Driver, DriverExternDll = Driver,
        DriverManager = Driver, Drivers = Driver, DriversPlugin = Driver, DriverUtilities = Driver,
        EQUIPMENT = Driver, EXTERNDLL = Driver, EXTERNRCVDLL = Driver, IO = Driver, Machine = Driver,
        OmacLayerDriver = Driver, PhysicalCommunication = Driver, TordaLin = Driver,
        DriverRead = 22, DriverExternDllRead = DriverRead,
        DriverWrite = 23,
        DriverPAAnalyzer = DriverProtocolAnalyzer, DriverProtocolAnalyzer = 24,
        OPC_READ = OPCRead, OPCRead = 25, OPCDARead = OPCRead,
        OPCWrite = 26, OPC_WRITE = OPCWrite, OPCDAWrite = OPCWrite,
        MultiTagViewer = Viewer, Viewer = 27, Remote = Viewer, RemoteViewer = Viewer,
        ViewerDialog = Viewer, ViewerSplashForm = Viewer,
        Web = 28, WebAPI = Web, WebApi = Web, WebServer = Web,
        DataWatcher = 29, TAG_WATCHER = DataWatcher, TreeViewer = DataWatcher,
        TagsClientEngine = 30,
        RedundancyLORVOTIX = 31, PRIMARY_RUNTIME = RedundancyLORVOTIX, Redundancy = RedundancyLORVOTIX,
        RedundancyEngine = RedundancyLORVOTIX, RedundancyService = RedundancyLORVOTIX,
        SCADA_Disconnect = RedundancyLORVOTIX,
        UserMessage = 32, USER = UserMessage, User = UserMessage,
        Audit = 33,
        CreateTagsGroup = Tags, IVTags = Tags, OutTag = Tags, RuntimeValues = Tags,
        SmartToolTags = Tags, SystemVariable = Tags, Tag = Tags, TAGEXCEPTION = Tags, Tags = 34,
        TAGS_EDITOR = Tags,
        BasicRule = RuleBasedSystemBasic, Rule = RuleBasedSystemBasic, RuleBasedSystemBasic = 35,
        RuleBasedSystem = RuleBasedSystemBasic,
        RuleBasedSystemAdvanced = 36, AdvancedRule = RuleBasedSystemAdvanced,
        RuleBasedAdvancedSystem = RuleBasedSystemAdvanced
    }

    /// <summary>
    /// The history engine's names of where a logged message came from, with the values of the
    /// RuntimeSource it is logged under.
    /// </summary>
    public enum SourceExceptionOrigin { HistoryManager = RuntimeSource.History, TimeConversion = RuntimeSource.History }
}
