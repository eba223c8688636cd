/*
 * Declares the fixed value sets that driver, recipe, alarm-subscription and PI settings choose
 * from, plus the interface a driver item implements. Most enums number their members by position
 * from 0. Inserting, removing or reordering a member therefore changes the integer of every later
 * member in any value already stored as a number. Only eSubscribeAlarm, ePIArchiveMode,
 * ePISummaryType and the BACnet object-type aliases give explicit numbers. Each BACnet property
 * enum numbers its own members, so the same property name has different integers in different
 * enums and has to be matched by name.
 */
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Timers;

namespace Kernel.Helpers
{
    /// <summary>
    /// Four members numbered by position: CoilStatus 0, InputStatus 1, InputRegister 2,
    /// HoldingRegister 3.
    /// </summary>
    public enum eDriverIO
    {
        CoilStatus,
        InputStatus,
        InputRegister,
        HoldingRegister
    }
    /// <summary>
    /// Eleven types numbered 0 to 10; INT is 0, so an unset field of this type reads as INT, and
    /// UINT is 10.
    /// </summary>
    public enum eDriverSnmpType
    {
        INT,
        OCTETSTRING,
        OCTETSTRINGHEX,
        OID,
        IPADDRESS,
        COUNTER32,
        GAUGE,
        TIMETICKS,
        OPAQUE,
        COUNTER64,
        UINT
    }
    /// <summary>
    /// The integer is one below the version digit: v1 is 0, v2 is 1 and v3 is 2, so the stored
    /// number and the version digit differ by one.
    /// </summary>
    public enum eDriverSnmpVersion
    {
        v1,
        v2,
        v3
    }
    /// <summary>
    /// Five trap types numbered 0 to 4 in declaration order, with COLDSTART first.
    /// </summary>
    public enum eDriverSnmpTrapType
    {
        COLDSTART,
        WARMSTART,
        LINKDOWN,
        LINKUP,
        AUTHFAIL
    }

    /// <summary>
    /// Synchronous is 0, so a default eSync is Synchronous.
    /// </summary>
    public enum eSync
    {
        Synchronous,
        Asynchronous
    }

    /// <summary>
    /// Both members are set to negative numbers, -1 and -2, and no member has the value 0. So
    /// default(eSubscribeAlarm) has no name: ToString on it gives "0" and Enum.IsDefined returns
    /// false for it.
    /// </summary>
    public enum eSubscribeAlarm
    {
        IsEnabled = -1,
        TagValue = -2
    }

    /// <summary>
    /// Default is 0, so an unset value reads as Default; Smart is 1.
    /// </summary>
    public enum eRecipeType
    {
        Default,
        Smart
    }

    public enum eSmartItemType
    {
        Value,
        Line,
        Column,
        Matrix
    }

    /// <summary>
    /// DATATYPES DRIVER
    /// </summary>
    public enum eDriverType
    {
        /// <summary>
        /// Numbered by position: bit 0, Word 1, DWord 2, String 3, Float 4. Only bit is lowercase,
        /// so a case-sensitive Enum.Parse of "Bit" finds no member.
        /// </summary>
        bit,
        Word,
        DWord,
        String,
        Float
    }


    /// <summary>
    /// DATATYPES SIEMENS
    /// </summary>
    public enum eDriverSiemensModel
    {
        /// <summary>
        /// Numbered 0 to 4 by position, with S7_200 first.
        /// </summary>
        S7_200,
        S7_300,
        S7_400,
        S7_1200,
        S7_1500
    }

    /// <summary>
    /// Seven area kinds, from Flags at 0 to DataBlocks at 6.
    /// </summary>
    public enum eDriverSiemensDataTypes
    {
        Flags,
        SpecialFlags,
        Timers,
        Counters,
        Inputs,
        Outputs,
        DataBlocks
    }

    /// <summary>
    /// Ten formats numbered 0 to 9. Names that also appear in eDriverType carry other numbers here
    /// because Byte sits at 1: Word is 2 here but 1 there, and String is 5 here but 3 there.
    /// Convert between the two enums by name, not by integer.
    /// </summary>
    public enum eDriverSiemensFormat
    {
        Bit,
        Byte,
        Word,
        DWord,
        Float,
        String,
        S7StringFormat,
        TimerFormat,
        TimeInStringFormat,
        CouterFormat
    }

    /// <summary>
    /// DATATYPES BACNET
    /// </summary>
    public enum eDriverBacnetTypes
    {
        /// <summary>
        /// The 25 object types are numbered by position from Accumulator 0 to Trend_Log 24, for
        /// example Analog_Input 1, Binary_Input 5 and Device 10.
        /// </summary>
        Accumulator,
        Analog_Input,
        Analog_Output,
        Analog_Value,
        Averaging,
        Binary_Input,
        Binary_Output,
        Binary_Value,
        Calendar,
        Command,
        Device,
        Event_Enrollment,
        File,
        Group,
        Life_Safety_Point,
        Life_Safety_Zone,
        Loop,
        Multi_State_Input,
        Multi_State_Output,
        Multi_State_Value,
        Notification_Class,
        Program,
        Pulse_Converter,
        Schedule,
        Trend_Log,

        // Names the BACnet tag grid uses.
        AnalogInput = Analog_Input,
        /// <summary>
        /// Each alias takes the number of its underscored twin, so AnalogOutput is 2, like
        /// Analog_Output. Enum.GetNames lists 40 names for 25 values. Parsing either spelling gives
        /// the same value, but ToString on a shared value may return either name, so code that
        /// compares names has to accept both.
        /// </summary>
        AnalogOutput = Analog_Output,
        AnalogValue = Analog_Value,
        BinaryInput = Binary_Input,
        BinaryOutput = Binary_Output,
        BinaryValue = Binary_Value,
        EventEnrollment = Event_Enrollment,
        LifeSafetyPoint = Life_Safety_Point,
        LifeSafetyZone = Life_Safety_Zone,
        MultiStateInput = Multi_State_Input,
        MultiStateOutput = Multi_State_Output,
        MultiStateValue = Multi_State_Value,
        NotificationClass = Notification_Class,
        PulseConverter = Pulse_Converter,
        /// <summary>
        /// A member added after this one without an explicit value would take TrendLog plus one,
        /// that is 25, the next number after Trend_Log.
        /// </summary>
        TrendLog = Trend_Log
    }

    public enum eDriverBacnetBinaryInputProperties
    {
        /// <summary>
        /// Numbered by position within this enum only. Present_Value is 21 here, 23 in
        /// eDriverBacnetBinaryOutputProperties and 19 in eDriverBacnetBinaryValueProperties.
        /// </summary>
        Acked_Transitions,
        Active_Text,
        Alarm_Value,
        Change_Of_State_Count,
        Change_Of_State_Time,
        Description,
        Device_Type,
        Elapsed_Active_Time,
        Event_Enable,
        Event_Detection_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Inactive_Text,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Polarity,
        Profile_Name,
        Reliability,
        Status_Flags,
        Time_Delay,
        Time_Delay_Normal,
        Time_Of_Active_Time_Reset,
        Time_Of_State_Count_Reset
    }

    public enum eDriverBacnetBinaryOutputProperties
    {
        /// <summary>
        /// Output-only members such as Feedback_Value, Minimum_Off_Time and Minimum_On_Time shift
        /// later positions against the input enum: Object_Identifier is 19 here but 17 there.
        /// </summary>
        Acked_Transitions,
        Active_Text,
        Change_Of_State_Count,
        Change_Of_State_Time,
        Description,
        Device_Type,
        Elapsed_Active_Time,
        Event_Enable,
        Event_Detection_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Feedback_Value,
        Inactive_Text,
        Minimum_Off_Time,
        Minimum_On_Time,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Polarity,
        Profile_Name,
        Reliability,
        Relinquish_Default,
        Status_Flags,
        Time_Delay,
        Time_Delay_Normal,
        Time_Of_Active_Time_Reset,
        Time_Of_State_Count_Reset
    }

    public enum eDriverBacnetBinaryValueProperties
    {
        /// <summary>
        /// Lacks Device_Type, Event_Detection_Enable and the message-text members, so it has 27
        /// members, 0 to 26, and Present_Value is 19.
        /// </summary>
        Acked_Transitions,
        Active_Text,
        Alarm_Value,
        Change_Of_State_Count,
        Change_Of_State_Time,
        Description,
        Elapsed_Active_Time,
        Event_Enable,
        Event_State,
        Event_Time_Stamps,
        Inactive_Text,
        Minimum_Off_Time,
        Minimum_On_Time,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Profile_Name,
        Reliability,
        Relinquish_Default,
        Status_Flags,
        Time_Delay,
        Time_Of_Active_Time_Reset,
        Time_Of_State_Count_Reset
    }

    public enum eDriverBacnetCalendarProperties
    {
        /// <summary>
        /// Seven members; Present_Value is 5.
        /// </summary>
        Date_List,
        Description,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Present_Value,
        Profile_Name
    }

    public enum eDriverBacnetCommandProperties
    {
        /// <summary>
        /// Ten members, Action 0 to Profile_Name 9.
        /// </summary>
        Action,
        Action_Text,
        All_Writes_Successful,
        Description,
        In_Process,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Present_Value,
        Profile_Name
    }

    public enum eDriverBacnetDeviceProperties
    {
        /// <summary>
        /// 37 members with no Present_Value; Object_List is 21 and Object_Identifier is 20.
        /// </summary>
        Align_Intervals,
        Apdu_Segment_Timeout,
        Apdu_Timeout,
        Application_Software_Version,
        Backup_Failure_Timeout,
        Database_Revision,
        Daylight_Savings_Status,
        Description,
        Device_Address_Binding,
        Firmware_Revision,
        Interval_Offset,
        Last_Restart_Reason,
        Last_Restore_Time,
        Local_Date,
        Local_Time,
        Location,
        Max_APDU_Length_Accepted,
        Max_Segments_Accepted,
        Model_Name,
        Number_Of_APDU_Retries,
        Object_Identifier,
        Object_List,
        Object_Name,
        Object_Type,
        Profile_Name,
        Protocol_Object_Types_Supported,
        Protocol_Revision,
        Protocol_Services_Supported,
        Protocol_Version,
        Restart_Notification_Supported,
        Segmentation_Supported,
        System_Status,
        Time_Of_Device_Restart,
        Time_Synchronization_Interval,
        Utc_Offset,
        Vendor_Identifier,
        Vendor_Name
    }

    public enum eDriverBacnetEventEnrollmentProperties
    {
        /// <summary>
        /// Twenty members with no Present_Value; Event_Type is 8.
        /// </summary>
        Acked_Transitions,
        Description,
        Event_Detection_Enable,
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Event_Type,
        Fault_Type,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Property_Reference,
        Object_Type,
        Profile_Name,
        Reliability,
        Status_Flags,
        Time_Delay_Normal
    }

    public enum eDriverBacnetFileProperties
    {
        /// <summary>
        /// Nine members, ending with Read_Only at 8.
        /// </summary>
        Archive,
        Description,
        File_Access_Method,
        File_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Profile_Name,
        Read_Only
    }

    public enum eDriverBacnetGroupProperties
    {
        /// <summary>
        /// Six members; Present_Value is 4.
        /// </summary>
        Description,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Present_Value,
        Profile_Name
    }

    public enum eDriverBacnetLifeSafetyPointProperties
    {
        /// <summary>
        /// 29 members; Present_Value is 20 here but 22 in the zone enum that follows.
        /// </summary>
        Accepted_Modes,
        Acked_Transitions,
        Alarm_Values,
        Description,
        Device_Type,
        Direct_Reading,
        Event_Enable,
        Event_State,
        Event_Time_Stamps,
        Fault_Values,
        Life_Safety_Alarm_Values,
        Maintenance_Required,
        Mode,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Operation_Expected,
        Out_Of_Services,
        Present_Value,
        Profile_Name,
        Reliability,
        Setting,
        Silenced,
        Status_Flags,
        Time_Delay,
        Tracking_Value,
        Units
    }

    public enum eDriverBacnetLifeSafetyZoneProperties
    {
        /// <summary>
        /// 30 members; Present_Value is 22.
        /// </summary>
        Accepted_Modes,
        Acked_Transitions,
        Alarm_Values,
        Description,
        Device_Type,
        Event_Detection_Enable,
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Fault_Values,
        Life_Safety_Alarm_Values,
        Maintenance_Required,
        Mode,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Operation_Expected,
        Out_Of_Service,
        Present_Value,
        Profile_Name,
        Reliability,
        Silenced,
        Status_Flags,
        Time_Delay,
        Time_Delay_Normal,
        Tracking_Value
    }

    public enum eDriverBacnetLoopProperties
    {
        /// <summary>
        /// 41 members; Present_Value is 30 and Setpoint is 36.
        /// </summary>
        Acked_Transitions,
        Action,
        Bias,
        Controlled_Variable_Reference,
        Controlled_Variable_Units,
        Controlled_Variable_Value,
        Cov_Increment,
        Deadband,
        Derivate_Constant,
        Derivate_Constant_Units,
        Description,
        Error_Limit,
        Event_Detection_Enable,
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Integral_Constant,
        Integral_Constant_Units,
        Manipulated_Variable_Reference,
        Maximum_Output,
        Minimum_Output,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Output_Units,
        Out_Of_Service,
        Present_Value,
        Priority_For_Writing,
        Profile_Name,
        Proportional_Constant,
        Proportional_Constant_Units,
        Reliability,
        Setpoint,
        Status_Flags,
        Time_Delay,
        Time_Delay_Normal,
        Update_Interval
    }

    public enum eDriverBacnetMultiStateInputProperties
    {
        /// <summary>
        /// 25 members; Present_Value is 18.
        /// </summary>
        Acked_Transitions,
        Alarm_Values,
        Description,
        Device_Type,
        Event_Detection_Enable,
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Fault_Values,
        Notification_Class,
        Notify_Type,
        Number_Of_States,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Profile_Name,
        Reliability,
        State_Text,
        Status_Flags,
        Time_Delay,
        Time_Delay_Normal
    }

    public enum eDriverBacnetMultiStateOutputProperties
    {
        /// <summary>
        /// 26 members; Present_Value is also 18 here, although Relinquish_Default, at 21, has no
        /// counterpart in the input enum.
        /// </summary>
        Acked_Transitions,
        Current_Command_Priority,
        Description,
        Device_Type,
        Event_Detection_Enable,
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Feedback_Value,
        Notification_Class,
        Notify_Type,
        Number_Of_States,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Profile_Name,
        Reliability,
        Relinquish_Default,
        State_Text,
        Status_Flags,
        Time_Delay,
        Time_Delay_Normal
    }

    public enum eDriverBacnetMultiStateValueProperties
    {
        /// <summary>
        /// 21 members; Present_Value is 14.
        /// </summary>
        Acked_Transitions,
        Alarm_Values,
        Description,
        Event_Enable,
        Event_State,
        Event_Time_Stamps,
        Fault_Values,
        Notification_Class,
        Notify_Type,
        Number_Of_States,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Profile_Name,
        Reliability,
        Relinquish_Default,
        State_Text,
        Status_Flags,
        Time_Delay
    }

    public enum eDriverBacnetNotificationClassProperties
    {
        /// <summary>
        /// Nine members with no Present_Value; Priority is 6.
        /// </summary>
        Ack_Required,
        Description,
        Notification_Class,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Priority,
        Profile_Name,
        Recipient_List
    }

    public enum eDriverBacnetProgramProperties
    {
        /// <summary>
        /// Fifteen members; Present_Value is 7.
        /// </summary>
        Description,
        Description_Of_Halt,
        Instance_Of,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Profile_Name,
        Program_Change,
        Program_Location,
        Program_State,
        Reason_For_Halt,
        Reliability,
        Status_Flags
    }

    public enum eDriverBacnetPulseConverterProperties
    {
        /// <summary>
        /// 33 members; Present_Value is 24.
        /// </summary>
        Acked_Transitions,
        Adjust_Value,
        Count,
        Count_Before_Change,
        Count_Change_Time,
        Cov_Increment,
        Deadband,
        Description,
        Event_Detection_Enable,
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        High_Limit,
        Input_Reference,
        Limit_Enable,
        Low_Limit,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Profile_Name,
        Reliability,
        Scale_Factor,
        Status_Flags,
        Time_Delay,
        Time_Delay_Normal,
        Units,
        Update_Time
    }

    public enum eDriverBacnetScheduleProperties
    {
        /// <summary>
        /// Eleven members; Present_Value is 5.
        /// </summary>
        Description,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Priority_For_Writing,
        Profile_Name,
        Reliability,
        Schedule_Default,
        Status_Flags
    }

    public enum eDriverBacnetTrendLogProperties
    {
        /// <summary>
        /// 34 members with no Present_Value; Log_Interval is 17.
        /// </summary>
        Acked_Transitions,
        Align_Intervals,
        Buffer_Size,
        Client_Cov_Increment,
        Cov_Resubscription_Interval,
        Description,
        Enable,
        Event_Detection_Enable,
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Interval_Offset,
        Last_Notify_Record,
        Log_Device_Object_Property,
        Logging_Type,
        Log_Interval,
        Notification_Class,
        Notification_Threshold,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Profile_Name,
        Record_Count,
        Records_Since_Notification,
        Reliability,
        Start_Time,
        Status_Flags,
        Stop_Time,
        Stop_When_Full,
        Total_Record_Count,
        Trigger
    }

    #region PI PROPERTIES
    /// <summary>
    /// Snapshot 0, Archive 1, Summary 2, so the default is Snapshot.
    /// </summary>
    public enum ePIType { Snapshot, Archive, Summary };

    /// <summary>
    /// Action for PI
    /// Values:
    /// Read
    /// ReadWrite
    /// </summary>
    public enum ePIAction { Read, ReadWrite };

    /// <summary>
    /// Archive Mode
    /// Values: 
    ///         AtOrBefore = 1,
    ///         AtOrAfter = 2, 
    ///         Interpolated = 3,
    ///         Auto = 4,
    ///         Before = 5,
    ///         After = 6,
    ///         Compressed = 7
    /// </summary>
    public enum ePIArchiveModeCombo { AtOrBefore, AtOrAfter, Interpolated, Auto, Before, After, Compressed }
    /// <summary>
    /// Explicit numbers start at 1, so no member is 0 and default(ePIArchiveMode) has no name.
    /// ePIArchiveModeCombo above declares the same names without numbers, giving 0 to 6. Converting
    /// by integer needs plus one: the Combo value Interpolated, 2, becomes
    /// ePIArchiveMode.Interpolated, 3. Converting by name needs no change.
    /// </summary>
    public enum ePIArchiveMode
    {
        AtOrBefore = 1,
        AtOrAfter = 2,
        Interpolated = 3,
        Auto = 4,
        Before = 5,
        After = 6,
        Compressed = 7
    };

    /// <summary>
    /// Numbered 0 to 3 by position, with ReplaceDuplicates first.
    /// </summary>
    public enum ePIMergeType
    {
        ReplaceDuplicates,
        InsertDuplicates,
        ErrorDuplicates,
        dmReplaceOnlyDuplicates
    }

    /// <summary>
    /// Summary Type for a PI Archive
    /// Values:
    ///         Total = 0,
    ///         Minimum = 1,
    ///         Maximum = 2,
    ///         StdDev = 3,
    ///         Range = 4,
    ///         Average = 5,
    ///         Mean = 6,
    ///         PStdDev = 7,
    ///         Count = 8
    /// </summary>
    public enum ePISummaryType
    {
        /// <summary>
        /// The explicit numbers 0 to 8 equal the current positions, and because they are written
        /// out, reordering the lines keeps each name's number.
        /// </summary>
        Total = 0,
        Minimum = 1,
        Maximum = 2,
        StdDev = 3,
        Range = 4,
        Average = 5,
        Mean = 6,
        PStdDev = 7,
        Count = 8
    };

    /// <summary>
    /// Summary Type Calculation Basis
    /// values:
    /// TimeWeighted = 0,
    /// EventWeighted = 1,
    /// TimeWeightedContinuous = 2,
    /// TimeWeightedDiscrete = 3,
    /// EventWeightedExcluedeMostRecentEvent = 4,
    /// EventWeightedExcludeEarliestEvent = 5,
    /// EventWeightedIncludeBothEnds = 6
    /// </summary>
    public enum ePISumaryCalculationBasis
    {
        /// <summary>
        /// No explicit numbers, unlike ePISummaryType: values come from position, TimeWeighted 0 to
        /// EventWeightedIncludeBothEnds 6, so they move if members are reordered.
        /// </summary>
        TimeWeighted,
        EventWeighted,
        TimeWeightedContinuous,
        TimeWeightedDiscrete,
        EventWeightedExcluedeMostRecentEvent,
        EventWeightedExcludeEarliestEvent,
        EventWeightedIncludeBothEnds
    };
    #endregion
}

namespace Kernel.Helpers.Drivers
{
    /// <summary>
    /// Combines change and changing notification, cloning and disposal. Besides the events from
    /// INotifyPropertyChanged and INotifyPropertyChanging, it declares separate Register and
    /// Unregister methods that take the same handler types.
    /// </summary>
    public interface IDriverItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable
    {
        string Tag { get; set; }
        string Item { get; set; }
        /// <summary>
        /// A separate settable string next to Tag; the interface does not tie the two together, so
        /// each implementation decides when OldTag changes.
        /// </summary>
        string OldTag { get; set; }
        bool InUndoRedo { get; set; }
        /// <summary>
        /// Takes an ITag and answers with a bool; the comparison it makes is left to each
        /// implementation.
        /// </summary>
        bool hasChangeConfig(ITag tag);
        void RegisterOnPropertyChanging(PropertyChangingEventHandler handler);
        void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler);
        void RegisterOnPropertyChanged(PropertyChangedEventHandler handler);
        void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler);
    }
}
