using System;
using ConfigSuite;
using ConfigSuite.AttributeHelper;


namespace Kernel.Alarm
{
    /// <summary>
    /// Handler invoked when an alarm property changes; type names the property and newValue carries
    /// its new value.
    /// </summary>
    public delegate bool PropertyChangedAlarmHandler(AbstractAlarm alarm, string type, object newValue);

    /// <summary>
    /// Common contract for every alarm kind; each browsable ITagProperty is paired with a hidden
    /// typed field of the same data.
    /// </summary>
    public interface IAlarm : ICloneable, IDisposable
    {
        /// <summary>
        /// Data de início da ocorrência do alarme
        /// Data de geração do alarme
        /// </summary>
        [AttributeDisplayName("DisplayName_IAlarm_StartTime")]
        [AttributeDescription("Description_IAlarm_StartTime")]
        [System.ComponentModel.Browsable(true)]
        Kernel.Tag.ITagProperty StartTime
        {
            get;
        }

        /// <summary>
        /// Typed counterpart of StartTime, hidden from the property grid so only the tag property
        /// is edited there.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        DateTime StartTimeDate { get; set; }

        /// <summary>
        /// Date that the alarm returns to a normal state.
        /// </summary>
        [AttributeDisplayName("DisplayName_IAlarm_ReturnTime")]
        [AttributeDescription("Description_IAlarm_ReturnTime")]
        [System.ComponentModel.Browsable(true)]
        Kernel.Tag.ITagProperty ReturnTime { get; }

        /// <summary>
        /// Null while the alarm has not returned to normal.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        Nullable<DateTime> ReturnTimeDate { get; set; }

        /// <summary>
        /// Data da confirmação do alarme.
        /// </summary>
        [AttributeDescription("Description_IAlarm_AckTime")]
        [AttributeDisplayName("DisplayName_IAlarm_AckTime")]
        [System.ComponentModel.Browsable(true)]
        Kernel.Tag.ITagProperty AckTime { get; }

        /// <summary>
        /// Null while the alarm has not been acknowledged.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        Nullable<DateTime> AckTimeDate { get; set; }

        [AttributeDescription("Description_IAlarm_Type")]
        [System.ComponentModel.Browsable(true)]
        [AttributeDisplayName("DisplayName_IAlarm_Type")]
        string Type { get; }

        /// <summary>
        /// Prioridade de gravação do alarme no banco de dados.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [AttributeDisplayName("DisplayName_Priority")]
        [AttributeDescription("Description_Priority")]
        Kernel.Tag.ITagProperty Priority { get; }

        /// <summary>
        /// Typed counterpart of Priority, hidden from the property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        int PriorityInt { get; set; }

        /// <summary>
        /// Message to be recorded.
        /// </summary>
        [AttributeDisplayName("DisplayName_Message")]
        [AttributeDescription("Description_Message")]
        [System.ComponentModel.Browsable(true)]
        Kernel.Tag.ITagProperty Message { get; }

        /// <summary>
        /// Typed counterpart of Message, hidden from the property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        string MessageString { get; set; }

        /// <summary>
        /// Agrupamento de alarmes ou eventos. Ex.: Área 01, Descargas elétricas.
        /// </summary>
        [AttributeDisplayName("DisplayName_IAlarm_Group")]
        [AttributeDescription("Description_IAlarm_Group")]
        [System.ComponentModel.Browsable(true)]
        Kernel.Tag.ITagProperty Group { get; }

        /// <summary>
        /// Typed counterpart of Group, hidden from the property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        string GroupString { get; set; }

        [System.ComponentModel.Browsable(false)]
        Kernel.Tag.ITagProperty Ack { get; }

        /// <summary>
        /// Evaluates the alarm condition; hidden from the property grid because it is a runtime
        /// action.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        void Check();

        [System.ComponentModel.Browsable(false)]
        Kernel.Tag.ITagProperty AlarmState { get; }
        /// <summary>
        /// Typed counterpart of AlarmState.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        EnumAlarmState AlarmStateEnum { get; set; }
        [System.ComponentModel.Browsable(false)]
        Kernel.Tag.ITagProperty LastAlarmState { get; }
        /// <summary>
        /// Previous state, kept so a transition can be detected by comparing it with
        /// AlarmStateEnum.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        EnumAlarmState LastAlarmStateEnum { get; set; }

        /// <summary> 
        /// The General of Value Tag
        /// </summary>
        [AttributeDescription("Description_IAlarm_TagName")]
        [AttributeDisplayName("DisplayName_IAlarm_TagName")]
        [System.ComponentModel.Browsable(true)]
        string TagName { get; }

        /// <summary> 
        /// The Description of Value Tag
        /// </summary>
        [AttributeDisplayName("DisplayName_IAlarm_TagDescription")]
        [AttributeDescription("Description_IAlarm_TagDescription")]
        [System.ComponentModel.Browsable(true)]
        string TagDescription { get; }

        /// <summary>
        /// The Tag Value at higger momento.
        /// </summary>
        [AttributeDescription("Description_IAlarm_TagValue")]
        [AttributeDisplayName("DisplayName_IAlarm_TagValue")]
        [System.ComponentModel.Browsable(true)]
        string TagValue { get; set; }

        [System.ComponentModel.Browsable(false)]
        AlarmFields AlarmType { get; set; }

        [AttributeDisplayName("DisplayName_IAlarm_Commentary")]
        [System.ComponentModel.Browsable(true)]
        string Commentary { get; set; }

        /// <summary>
        /// Binds the alarm properties to the given tag; expected before the alarm is checked.
        /// </summary>
        void initProperties(Kernel.Tag.ITag tag);
        /// <summary>
        /// Handlers registered here receive PropertyChangedAlarmHandler calls.
        /// </summary>
        void RegisterOnChanged(PropertyChangedAlarmHandler handler);
        void UnregisterOnChanged(PropertyChangedAlarmHandler handler);
        /// <summary>
        /// Acknowledges the alarm, which moves it into one of the Ack states of EnumAlarmState.
        /// </summary>
        void doAck();
    }

    /// <summary>
    /// Alarm driven by elapsed time as well as by value, so it also takes part in TimeCheck.
    /// </summary>
    public interface IWatchDogAlarm : ITimeCheckedAlarm, IAlarm, ICloneable, IDisposable, IAlarmEnabled
    {
        Kernel.Tag.ITagProperty Time { get; }
        /// <summary>
        /// Same CanPush flag as the other enable-able alarm kinds.
        /// </summary>
        bool CanPush { get; set; }
    }

    /// <summary>
    /// Alarms that must also be re-evaluated periodically, not only on value change.
    /// </summary>
    public interface ITimeCheckedAlarm : IAlarm, ICloneable, IDisposable
    {
        void TimeCheck();
    }

    /// <summary>
    /// Alarm compared against a configured limit.
    /// </summary>
    public interface ILimitAlarm : IAlarm, ICloneable, IDisposable, IAlarmEnabled
    {
        Kernel.Tag.ITagProperty Limit { get; }
        bool CanPush { get; set; }
    }

    public interface IValueAlarm : IAlarm, ICloneable, IDisposable
    {
        object Value { get; set; }
    }

    /// <summary>
    /// Alarm raised on a named enumeration value.
    /// </summary>
    public interface IEnumerationAlarm : IAlarm, ICloneable, IDisposable, IAlarmEnabled
    {
        bool CanPush { get; set; }
        Kernel.Tag.ITagProperty Name { get; }
        string NameString { get; set; }
    }

    public interface IBooleanAlarm : IAlarm, ICloneable, IDisposable, IAlarmEnabled
    {
        bool CanPush { get; set; }
    }

    /// <summary>
    /// Deviation alarm; also time-checked, so TimeToLevelUp is evaluated in TimeCheck.
    /// </summary>
    public interface IDeviationAlarm : ITimeCheckedAlarm, IAlarm, ICloneable, IDisposable, IAlarmEnabled
    {
        Kernel.Tag.ITagProperty Variance { get; }
        Kernel.Tag.ITagProperty TimeToLevelUp { get; }
        Kernel.Tag.ITagProperty PropLastValidValue { get; }
        bool CanPush { get; set; }
    }

    /// <summary>
    /// Freeze alarm extends the watchdog; DeadBand sets how much change still counts as frozen.
    /// </summary>
    public interface IFreezeAlarm : IWatchDogAlarm, ITimeCheckedAlarm, IAlarm, ICloneable, IDisposable, IAlarmEnabled
    {
        Kernel.Tag.ITagProperty DeadBand { get; }
    }

    //Event
    public interface IOrderedAlarmEvent : IExportToCsv
    {
        /// <summary>
        /// Time used to order alarms and events in a merged list.
        /// </summary>
        DateTime OrderTime { get; }
        DateTime OnlineOrderTime { get; }
        int PriorityInt { get; }
        string MessageString { get; }
        string GroupString { get; }
    }
    /// <summary>
    /// User-generated event, carrying the same priority, message and group pairs as IAlarm.
    /// </summary>
    public interface IUserEvent : IDisposable
    {
        [AttributeDescription("Description_IUserEvent_EventTime")]
        [AttributeDisplayName("DisplayName_IUserEvent_EventTime")]
        [System.ComponentModel.Browsable(true)]
        DateTime EventTime { get; set; }

        /// <summary>
        /// Prioridade de gravação do alarme no banco de dados.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [AttributeDisplayName("DisplayName_Priority")]
        [AttributeDescription("Description_Priority")]
        Kernel.Tag.ITagProperty Priority { get; }

        [System.ComponentModel.Browsable(false)]
        int PriorityInt { get; set; }

        /// <summary>
        /// Message to be recorded.
        /// </summary>
        [AttributeDisplayName("DisplayName_Message")]
        [AttributeDescription("Description_Message")]
        [System.ComponentModel.Browsable(true)]
        Kernel.Tag.ITagProperty Message { get; }

        [System.ComponentModel.Browsable(false)]
        string MessageString { get; set; }

        /// <summary>
        /// Agrupamento de alarmes ou eventos. Ex.: Área 01, Descargas elétricas.
        /// </summary>
        [AttributeDisplayName("DisplayName_IAlarm_Group")]
        [AttributeDescription("Description_IAlarm_Group")]
        [System.ComponentModel.Browsable(true)]
        Kernel.Tag.ITagProperty Group { get; }

        [System.ComponentModel.Browsable(false)]
        string GroupString { get; set; }
    }
}
