/*
 * Defines the contract for a single tag property and the numbering of all properties.
 * PropArrayNames gives every property name a fixed byte value from 0 to 127, so each value fits
 * ITagProperty's byte Index. A property holds one untyped Value with typed views and an object Tag
 * back-reference. It also has subscription members and Changing/CanChanging events whose handlers
 * can be registered, removed or copied from another property. Separate setters distinguish writes
 * from clients and from a redundant server, and _N yields null when Tag is not an ITag.
 */
using Kernel.Base;
using System;

namespace Kernel.Tag
{
    /// <summary>
    /// Every value is explicit, so the order of the lines carries no meaning, and each alarm block
    /// repeats the same suffix sequence. For example, limit blocks are 11 wide from 12, so Hi
    /// starts at 12 + 2 × 11 = 34, and Hi_Ack, the seventh suffix, is 34 + 6 = 40.
    /// </summary>
    public enum PropArrayNames : byte
    {
        Value = 0, Name = 1, Description = 2, Timestamp = 3, Quality = 4,
        RetentiveValue = 5, Comm = 6, InitialValue = 7, OPCAccess = 8, MinValue = 9, MaxValue = 10, EngUnits = 11,
        LoLo_Limit = 12, LoLo_IsEnabled = 13, LoLo_Message = 14, LoLo_Priority = 15, LoLo_AlarmState = 16, LoLo_LastAlarmState = 17,
        LoLo_Ack = 18, LoLo_StartTime = 19, LoLo_ReturnTime = 20, LoLo_AckTime = 21, LoLo_Group = 22,
        Lo_Limit = 23, Lo_IsEnabled = 24, Lo_Message = 25, Lo_Priority = 26, Lo_AlarmState = 27, Lo_LastAlarmState = 28,
        Lo_Ack = 29, Lo_StartTime = 30, Lo_ReturnTime = 31, Lo_AckTime = 32, Lo_Group = 33,
        Hi_Limit = 34, Hi_IsEnabled = 35, Hi_Message = 36, Hi_Priority = 37, Hi_AlarmState = 38, Hi_LastAlarmState = 39,
        Hi_Ack = 40, Hi_StartTime = 41, Hi_ReturnTime = 42, Hi_AckTime = 43, Hi_Group = 44,
        HiHi_Limit = 45, HiHi_IsEnabled = 46, HiHi_Message = 47, HiHi_Priority = 48, HiHi_AlarmState = 49, HiHi_LastAlarmState = 50,
        HiHi_Ack = 51, HiHi_StartTime = 52, HiHi_ReturnTime = 53, HiHi_AckTime = 54, HiHi_Group = 55,
        /// <summary>
        /// Deviation and freeze blocks are 13 wide, adding two configuration slots and a
        /// LastValidValue. Watchdog has one configuration slot and is 12 wide. The True and False
        /// blocks have no configuration slot and are 10 wide.
        /// </summary>
        Deviation_Variance = 56, Deviation_TimeToLevelUp = 57, Deviation_IsEnabled = 58, Deviation_Message = 59, Deviation_Priority = 60,
        Deviation_AlarmState = 61, Deviation_LastAlarmState = 62, Deviation_Ack = 63, Deviation_LastValidValue = 64,
        Deviation_StartTime = 65, Deviation_ReturnTime = 66, Deviation_AckTime = 67, Deviation_Group = 68,
        Freeze_DeadBand = 69, Freeze_Time = 70, Freeze_IsEnabled = 71, Freeze_Message = 72, Freeze_Priority = 73, Freeze_AlarmState = 74,
        Freeze_LastAlarmState = 75, Freeze_Ack = 76, Freeze_LastValidValue = 77, Freeze_StartTime = 78,
        Freeze_ReturnTime = 79, Freeze_AckTime = 80, Freeze_Group = 81,
        WatchDog_Time = 82, WatchDog_IsEnabled = 83, WatchDog_Message = 84, WatchDog_Priority = 85, WatchDog_AlarmState = 86, WatchDog_LastAlarmState = 87,
        WatchDog_Ack = 88, WatchDog_LastValidValue = 89, WatchDog_StartTime = 90, WatchDog_ReturnTime = 91, WatchDog_AckTime = 92, WatchDog_Group = 93,
        True_IsEnabled=94,True_Message = 95, True_Priority = 96, True_AlarmState = 97, True_LastAlarmState = 98, True_Ack = 99, True_StartTime=100, True_ReturnTime=101, True_AckTime=102, True_Group=103,
        False_IsEnabled = 104, False_Message = 105, False_Priority = 106, False_AlarmState = 107, False_LastAlarmState = 108, False_Ack = 109, False_StartTime = 110, False_ReturnTime = 111, False_AckTime = 112, False_Group = 113,
        /// <summary>
        /// These three sit between the boolean and enumeration blocks. 127 is the largest value,
        /// which leaves 128 to 255 of the byte range free.
        /// </summary>
        AlarmActive = 114, SetPoint = 115, ValueOnBadQuality = 116,
        Enumeration_Name = 117, Enumeration_IsEnabled = 118, Enumeration_Message = 119, Enumeration_Priority = 120, Enumeration_AlarmState = 121, Enumeration_LastAlarmState = 122,
        Enumeration_Ack=123, Enumeration_StartTime=124, Enumeration_ReturnTime=125, Enumeration_AckTime=126, Enumeration_Group=127
    }

    /// <summary>
    /// Receives the property, an int index and the proposed new value, and returns a bool. The
    /// index here is an int, wider than the byte Index property.
    /// </summary>
    public delegate bool PropertyChangingHandler(ITagProperty sender, int index, object newValue);

    public interface ITagProperty : IComparable, IDisposable, ICloneable
    {
        string FromViewerId { get; set; }

        object Value { get; set; }
        /// <summary>
        /// ValueInt, ValueReal, ValueBool, ValueString and ValueDateTime are typed views of the
        /// object Value; each implementation decides how conversions between them behave.
        /// </summary>
        int ValueInt { get; set; }
        double ValueReal { get; set; }
        bool ValueBool { get; set; }
        string ValueString { get; set; }
        object ValueComm { set; }
        DateTime ValueDateTime { get; set; }
        EnumTagType Type { get; }
        byte Index { get; set; }
       
        object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// forceSendProperties defaults to false. That default comes from this declaration whenever
        /// the call is made through an ITagProperty reference.
        /// </summary>
        void Subscribe(Kernel.Tag.IEvent ev, bool activate, bool forceSendProperties = false);
        bool IsSubscribed(IEvent ev);
        
        bool NeedsSync { get; set; }
        bool UpdateQuality { get;  }
        void SendEvents();


        event PropertyChangingHandler Changing;
        event CanChangingHandler CanChanging;
        /// <summary>
        /// CopyEvents and the Register/Unregister pairs manage the same two events, Changing and
        /// CanChanging, declared just above.
        /// </summary>
        void CopyEvents(ITagProperty source);
        void RegisterOnChanging(PropertyChangingHandler handler);
        void UnregisterOnChanging(PropertyChangingHandler handler);
        void RegisterOnCanChanging(CanChangingHandler handler);
        void UnregisterOnCanChanging(CanChangingHandler handler);
        ScriptVar ValueScript { get; set; }

        void SendSystemEvents();

        /// <summary>
        /// SetValueFromClient carries a client id string, like FromViewerId and RemoveEvents.
        /// SetValueFromRedundantServer takes only the value.
        /// </summary>
        void SetValueFromClient(object value, string clientId);
        void SetValueFromRedundantServer(object value);

        Engine.EngineInfo EngineInfo { get; set; }

        bool HasEventsSubscribedByClients();
        void RemoveEvents(string viewerId);

        /// <summary>The name of the tag the property belongs to (the generated logic sorts its tags by it).</summary>
        string _N => (Tag as ITag)?.Name.ValueString;
    }
}
