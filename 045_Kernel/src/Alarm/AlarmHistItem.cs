using Kernel.Helpers;
using Kernel.Tag;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Kernel.Alarm
{
    /// <summary>
    /// Implementation of IAlarm which contains all informations needed to save an alarm in database
    /// /!\ This class should remain unchanged. Its only for display purpose in the station in the status bar. Not complete with all public informations of an alarm
    /// </summary>
    [DataContract(Name = "AlarmHistItem", Namespace = "Kernel.Alarm")]
    [ProtoInclude(1020, typeof(AlarmEngItem))]
    [Serializable]
    public class AlarmHistItem : IOrderedAlarmEvent, IExportToCsv, IAlarm, ICloneable, IDisposable
    {
        #region Members

        /// <summary>
        /// The three fields hold the dates exactly as they were set. The time zone shift happens
        /// only in the getters, so a get followed by a set on the same instance stores the already
        /// shifted value.
        /// </summary>
        private DateTime _startTime;
        private DateTime? _returnTime;
        private DateTime? _ackTime;

        /// <summary>
        /// Return full name of the tag which fires the alarm
        /// </summary>
        [DataMember(Name = "TagName", Order = 1)]
        public string TagName { get; set; }

        /// <summary>
        /// Fields of the alarm such as Lolo, Low, Threshold, High, Hihi
        /// </summary>
        [DataMember(Name = "AlarmType", Order = 2)]
        public AlarmFields AlarmType { get; set; }

        /// <summary>
        /// Type of alarm fired such as PositionLimitSwitch, WWTP, InputOutput...
        /// </summary>
        [DataMember(Name = "Type", Order = 3)]
        public string Type { get; set; }

        /// <summary>
        /// Date at which the alarm has appeared. It is the date of the time zone of the current station
        /// </summary>
        [DataMember(Name = "StartTime", Order = 4)]
        public DateTime StartTimeDate
        {
            [DebuggerStepThrough]
            get => TimeZoneHelper.GetDateFromTimeZone(_startTime);
            [DebuggerStepThrough]
            set => _startTime = value;
        }

        /// <summary>
        /// Date at which the alarm has returned. It is the date of the time zone of the current station
        /// Returns null if not set
        /// </summary>
        [DataMember(Name = "ReturnTime", Order = 5)]
        public DateTime? ReturnTimeDate
        {
            [DebuggerStepThrough]
            get
            {
                if (_returnTime == null)
                    return null;
                // A stored DateTime.MinValue means the same as null here: the alarm has not
                // returned. The time zone conversion is never applied to it.
                if (_returnTime.HasValue && _returnTime.Value == DateTime.MinValue)
                    return null;
                return TimeZoneHelper.GetDateFromTimeZone(_returnTime.Value);
            }
            [DebuggerStepThrough]
            set => _returnTime = value;
        }

        /// <summary>
        /// Date at which the alarm has been acknowledged. It is the date of the time zone of the current station
        /// Returns null if not set
        /// </summary>
        [DataMember(Name = "AckTime", Order = 6)]
        public DateTime? AckTimeDate
        {
            [DebuggerStepThrough]
            get
            {
                if (_ackTime == null)
                    return null;
                // A stored DateTime.MinValue is read back as null, the same as an alarm that has
                // not been acknowledged. The time zone conversion is never applied to it.
                if (_ackTime.HasValue && _ackTime.Value == DateTime.MinValue)
                    return null;
                return TimeZoneHelper.GetDateFromTimeZone(_ackTime.Value);
            }
            [DebuggerStepThrough]
            set => _ackTime = value;
        }

        /// <summary>
        /// The state of the alarm. Please refers to EnumAlarmState
        /// </summary>
        [DataMember(Name = "State", Order = 7)]
        public EnumAlarmState AlarmStateEnum { get; set; }

        /// <summary>
        /// Last state of the alarm. Please refers to EnumAlarmState
        /// </summary>
        [DataMember(Name = "LastState", Order = 8)]
        public EnumAlarmState LastAlarmStateEnum { get; set; }

        /// <summary>
        /// Priority of the alarm
        /// </summary>
        [DataMember(Name = "PriorityInt", Order = 9)]
        public int PriorityInt { get; set; }

        /// <summary>
        /// Message of the alarm
        /// </summary>
        [DataMember(Name = "MessageString", Order = 10)]
        public string MessageString { get; set; }

        /// <summary>
        /// Value of the group of the alarm. As GroupInt is an Int, its a string to let the station display it.
        /// </summary>
        [DataMember(Name = "GroupString", Order = 11)]
        public string GroupString { get; set; }

        /// <summary>
        /// Data member orders 1 to 14 fix the serialised layout. A new member needs a new order
        /// number rather than reuse of an existing one.
        /// </summary>
        [DataMember(Name = "TagDescription", Order = 12)]
        public string TagDescription { get; set; }

        [DataMember(Name = "TagValue", Order = 13)]
        public string TagValue { get; set; }

        [DataMember(Name = "Commentary", Order = 14)]
        public string Commentary { get; set; }

        #endregion Members

        #region Functions

        /// <summary>
        /// Alarm is not bound to a tag
        /// </summary>
        /// <param name="tag"></param>
        public virtual void initProperties(ITag tag)
        {
        }

        /// <summary>
        /// Returns internal tag value "Priority"
        /// </summary>
        public ITagProperty Priority => null;

        /// <summary>
        /// Returns internal tag value "Message"
        /// </summary>
        public ITagProperty Message => null;

        /// <summary>
        /// Returns internal tag value "Group"
        /// </summary>
        public ITagProperty Group => null;

        /// <summary>
        /// Returns internal tag value "StartTime"
        /// </summary>
        public ITagProperty StartTime => null;

        /// <summary>
        /// Returns internal tag value "ReturnTime"
        /// </summary>
        public ITagProperty ReturnTime => null;

        /// <summary>
        /// Returns internal tag value "AckTime"
        /// </summary>
        public ITagProperty AckTime => null;

        /// <summary>
        /// Returns internal tag value "AlarmState"
        /// </summary>
        public ITagProperty AlarmState => null;

        /// <summary>
        /// Returns internal tag value "LastAlarmState"
        /// </summary>
        public ITagProperty LastAlarmState => null;

        /// <summary>
        /// Returns internal tag value "Active"
        /// </summary>
        public ITagProperty Active => null;

        /// <summary>
        /// Returns internal tag value "Ack"
        /// </summary>
        public ITagProperty Ack => null;

        /// <summary>
        /// Not used
        /// </summary>
        public void Check()
        {
        }

        /// <summary>
        /// ACK Behavior
        /// Not used
        /// </summary>
        public void doAck()
        {
        }

        /// <summary>
        /// Empty cstr
        /// </summary>
        public AlarmHistItem()
        {
            // These start empty rather than null, so CSV fields built from them are empty text.
            // TagName, Type and TagDescription are not set here and stay null.
            TagValue = "";
            MessageString = "";
            GroupString = "";
            Commentary = "";
        }

        /// <summary>
        /// cstr from standard alarm
        /// Update data of the alarm
        /// </summary>
        /// <param name="alarmItem"></param>
        public AlarmHistItem(IAlarm alarmItem)
        {
            TagName = alarmItem.TagName;

            // For an enumeration alarm, Type holds the enumeration type name instead of the
            // alarm's own Type.
            if (alarmItem is EnumerationAlarm enumAlarm)
                Type = enumAlarm.EnumerationType;
            else
                Type = alarmItem.Type;
            AlarmType = alarmItem.AlarmType;

            // Copying through the getters of the source and the setters here stores the source's
            // zoned dates, not its raw ones. The getters of this item pass them through
            // TimeZoneHelper again, which leaves a date it has already shifted as it is (its Kind
            // marks it), so they read the same times as the source.
            StartTimeDate = alarmItem.StartTimeDate;
            // A source that reports null for its return or ack time stores null here, so the
            // MinValue check in the getter is not reached through this copy.
            ReturnTimeDate = alarmItem.ReturnTimeDate;
            AckTimeDate = alarmItem.AckTimeDate;

            AlarmStateEnum = alarmItem.AlarmStateEnum;
            LastAlarmStateEnum = alarmItem.LastAlarmStateEnum;

            PriorityInt = alarmItem.PriorityInt;
            MessageString = alarmItem.MessageString;
            GroupString = alarmItem.GroupString;
            TagValue = alarmItem.TagValue;
            TagDescription = alarmItem.TagDescription;
            Commentary = alarmItem.Commentary;
        }

        /// <summary>
        /// cstr from engineering alarm
        /// Update data of the alarm. As input is AlarmItem, it may be an old alarm which was in query
        /// </summary>
        /// <param name="alarmItem"></param>
        public AlarmHistItem(AlarmEngItem alarmItem)
        {
            // The engineering source is copied field by field. Type is taken as given here, with
            // no enumeration special case.
            TagName = alarmItem.TagName;
            Type = alarmItem.Type;
            AlarmType = alarmItem.AlarmType;

            StartTimeDate = alarmItem.StartTimeDate;
            ReturnTimeDate = alarmItem.ReturnTimeDate;
            AckTimeDate = alarmItem.AckTimeDate;

            AlarmStateEnum = alarmItem.AlarmStateEnum;
            LastAlarmStateEnum = alarmItem.LastAlarmStateEnum;

            PriorityInt = alarmItem.PriorityInt;
            MessageString = alarmItem.MessageString;
            GroupString = alarmItem.GroupString;
            TagValue = alarmItem.TagValue;
            TagDescription = alarmItem.TagDescription;
            Commentary = alarmItem.Commentary;
        }

        #endregion Functions

        #region IAlarm

        string _originalName;

        /// <summary>
        /// Name of the tag which fires the alarm
        /// </summary>
        public string OriginalName
        {
            [DebuggerStepThrough]
            get
            {
                // An OriginalName that was never set, or set to an empty string, falls back to
                // TagName, so this getter gives null only when TagName is also null. The field is
                // not a data member, so it is not carried by the DataContract serialisation.
                if (string.IsNullOrEmpty(_originalName))
                    return TagName;

                return _originalName;
            }
            [DebuggerStepThrough]
            set { _originalName = value; }
        }

        /// <summary>
        /// Local clone of alarm
        /// /!\ Not implemented
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Callers receive null, not a copy.
            return null;
        }

        #endregion IAlarm

        #region IOrderedAlarmEvent

        /// <summary>
        /// Return the alarm time date used for csv export files. The more recent date between starttime, acktime and returntime
        /// </summary>
        public DateTime OrderTime
        {
            get
            {
                // Each date below is read through its getter, so all three are already in the
                // station time zone before they are compared. A null or MinValue return or ack
                // time is skipped, so the result is never earlier than the start time.
                var date = StartTimeDate;
                DateTime? otherDate = AckTimeDate;
                // Example: start 10:00, ack 10:05, return 10:03 gives 10:05. With the ack still
                // null, the same alarm gives 10:03.
                if (otherDate.HasValue && otherDate.Value > date)
                    date = otherDate.Value;
                otherDate = ReturnTimeDate;
                if (otherDate.HasValue && otherDate.Value > date)
                    date = otherDate.Value;
                return date;
            }
        }

        /// <summary>
        /// /!\ Not implemented
        /// Alarms have no online information
        /// </summary>
        public DateTime OnlineOrderTime => DateTime.MinValue;

        #endregion IOrderedAlarmEvent

        #region IExportToCsv

        /// <summary>
        /// Used to convert an alarm to a set of information in a string type
        /// This ease the export of multiple alarms to csv files
        /// </summary>
        /// <param name="lHeaders">List of fields</param>
        /// <returns></returns>
        public object[] ConvertToCsvLineFields(List<string> lHeaders)
        {
            // With no header list the result is a fixed eight-field line in this order: tag name,
            // alarm type, state, priority, tag value, start, return and ack time. Message, group,
            // description and commentary are left out of it.
            if (lHeaders == null)
            {
                // Dates use the project's historics format with the invariant culture, so the
                // exported text does not change with the culture of the station.
                var StartTimeHisto = StartTimeDate.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
                var ReturnTimeHisto = ReturnTimeDate != null
                                ? ReturnTimeDate.Value.ToString(
                                    ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture)
                                : "";
                var AckTimeHisto = AckTimeDate != null
                    ? AckTimeDate.Value.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture)
                    : "";

                return new object[] { TagName, AlarmType, AlarmStateEnum, PriorityInt, TagValue, StartTimeHisto, ReturnTimeHisto, AckTimeHisto };
            }
            var lLineFields = new object[lHeaders.Count];
            for (var i = 0; i < lHeaders.Count; i++)
            {
                // Header names are matched case-sensitively and exactly, so "TagName" or "
                // TAGNAME" falls to the last branch and yields an empty field. A header asked for
                // twice gets the same value twice, one per column.
                var sHeader = lHeaders[i];
                if (sHeader == "TAGNAME")
                    lLineFields[i] = TagName;
                else if (sHeader == "MESSAGE")
                    lLineFields[i] = MessageString;
                else if (sHeader == "PRIORITY")
                    lLineFields[i] = PriorityInt;
                else if (sHeader == "GROUP")
                    lLineFields[i] = GroupString;
                else if (sHeader == "STARTTIME")
                {
                    var StartTimeHisto = StartTimeDate.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
                    lLineFields[i] = StartTimeHisto;
                }
                else if (sHeader == "RETURNTIME")
                {
                    // A null return time, including one stored as MinValue, exports as an empty
                    // string and not as a formatted date.
                    var ReturnTimeHisto = ReturnTimeDate != null ? ReturnTimeDate.Value.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture) : "";
                    lLineFields[i] = ReturnTimeHisto;
                }
                else if (sHeader == "ACKTIME")
                {
                    // A null ack time, including one stored as MinValue, exports as an empty
                    // string.
                    var AckTimeHisto = AckTimeDate != null ? AckTimeDate.Value.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture) : "";
                    lLineFields[i] = AckTimeHisto;
                }
                else if (sHeader == "TYPE")
                    lLineFields[i] = AlarmType;
                else if (sHeader == "TAGVALUE")
                    lLineFields[i] = TagValue;
                else if (sHeader == "TAGDESCRIPTION")
                    lLineFields[i] = TagDescription;
                else if (sHeader == "COMMENTARY")
                    lLineFields[i] = Commentary;
                else if (sHeader == "STATE")
                    lLineFields[i] = AlarmStateEnum;
                else
                    lLineFields[i] = "";
            }
            return lLineFields;
        }

        #endregion IExportToCsv

        #region Not used

        public void RegisterOnChanged(PropertyChangedAlarmHandler handler)
        {
        }

        public void UnregisterOnChanged(PropertyChangedAlarmHandler handler)
        {
        }

        public void Dispose()
        {
        }

        #endregion Not used
    }
}
