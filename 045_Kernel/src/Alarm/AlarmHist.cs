/*
 * Defines data-contract holders that pair a tag name with a list of integer field/index sets, plus
 * an alarm history item that can be copied from an AlarmHistItem and converted to and from one
 * pipe-delimited text line. Serialize writes thirteen fields with the state enums as integers and
 * the times as UTC ticks. Deserialize splits that line back and fills only as many fields as are
 * present. Null acknowledge and return times travel as 0 both ways.
 */
using ConfigSuite;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Kernel.Alarm
{
    /// <summary>
    /// The explicit Name and Order values fix the element names and order in the serialized
    /// contract, so renaming the private fields does not change the wire form.
    /// </summary>
    [DataContract(Name = "AlarmSyviTixem", Namespace = "Kernel.Alarm")]
    [Serializable]
    public class AlarmSyviTixem
    {
        [DataMember(Name = "TagName", Order = 1)]
        string _tagName;

        [DataMember(Name = "Fields", Order = 2)]
        List<AlarmFieldsSyviTixem> _fields;

        /// <summary>
        /// Only instances built with new start with an empty list; DataContractSerializer does not
        /// run constructors, so a deserialized instance without a Fields element keeps a null list.
        /// </summary>
        public AlarmSyviTixem()
        {
            _fields = new List<AlarmFieldsSyviTixem>();
        }

        public string TagName { get => _tagName; set => _tagName = value; }

        public List<AlarmFieldsSyviTixem> Fields { get => _fields; set => _fields = value; }
    }

    [DataContract(Name = "AlarmFieldsSyviTixem", Namespace = "Kernel.Alarm")]
    [Serializable]
    public class AlarmFieldsSyviTixem
    {
        [DataMember(Name = "Fields", Order = 1)]
        int _fields;

        [DataMember(Name = "Indexes", Order = 2)]
        int[] _indexes;

        public int Fields { get => _fields; set => _fields = value; }
        public int[] Indexes { get => _indexes; set => _indexes = value; }
    }

    [Serializable]
    public class AlarmEngItem : AlarmHistItem
    {
        public AlarmEngItem(IAlarm alarm)
        : base(alarm)
        {  }

        public AlarmEngItem() : base() { }

        /// <summary>
        /// Copies every shown property from an existing history item, so a base item can be written
        /// with Serialize.
        /// </summary>
        public AlarmEngItem(AlarmHistItem item)
        {
            this.TagName = item.TagName;
            this.AlarmStateEnum = item.AlarmStateEnum;
            this.LastAlarmStateEnum = item.LastAlarmStateEnum;
            this.Type = item.Type;
            this.PriorityInt = item.PriorityInt;
            this.MessageString = item.MessageString;
            this.GroupString = item.GroupString;
            this.StartTimeDate = item.StartTimeDate;
            this.AckTimeDate = item.AckTimeDate;
            // A source time equal to DateTime.MinValue counts as unset and becomes null, so
            // Serialize writes it as 0 rather than MinValue's UTC ticks.
            if (item.AckTimeDate == DateTime.MinValue)
                this.AckTimeDate = null;
            this.ReturnTimeDate = item.ReturnTimeDate;
            if (item.ReturnTimeDate == DateTime.MinValue)
                this.ReturnTimeDate = null;
            this.TagDescription = item.TagDescription;
            this.TagValue = item.TagValue;
            this.Commentary = item.Commentary;
        }

        /// <summary>
        /// Field order is tag, state, last state, type, priority, message, group, start, ack,
        /// return, description, value, commentary; Deserialize reads by these positions.
        /// </summary>
        public string Serialize()
        {
            var line = "{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}";
            return String.Format(line,
                this.TagName,
                (int)this.AlarmStateEnum,
                (int)this.LastAlarmStateEnum,
                this.Type,
                this.PriorityInt,
                this.MessageString,
                this.GroupString,
                this.StartTimeDate.ToUniversalTime().Ticks,
                this.AckTimeDate.HasValue ? this.AckTimeDate.Value.ToUniversalTime().Ticks : 0,
                this.ReturnTimeDate.HasValue ? this.ReturnTimeDate.Value.ToUniversalTime().Ticks : 0,
                this.TagDescription,
                this.TagValue,
                this.Commentary);
        }

        /// <summary>
        /// Returns null for a null or empty line and for fewer than six fields; non-numeric text in
        /// a numeric field makes Parse throw.
        /// </summary>
        public static AlarmEngItem Deserialize(string sLine)
        {
            string[] Line;
            if (string.IsNullOrEmpty(sLine))
                return null;
            Line = sLine.Split('|');
            if (Line.Length < 6)
                return null;

            AlarmEngItem item = new AlarmEngItem();

            item.TagName = Line[0];

            if (Line.Length > 1)
                item.AlarmStateEnum = (EnumAlarmState)Enum.ToObject(typeof(EnumAlarmState), Int32.Parse(Line[1]));

            if (Line.Length > 2)
                item.LastAlarmStateEnum = (EnumAlarmState)Enum.ToObject(typeof(EnumAlarmState), Int32.Parse(Line[2]));

            item.Type = Line[3];

            AlarmFields fields;
            // Matching ignores case; a type text that names no AlarmFields member falls back to
            // Enumeration.
            if (Enum.TryParse(item.Type, true, out fields))
                item.AlarmType = fields;
            else
                item.AlarmType = AlarmFields.Enumeration;

            // An empty priority field leaves PriorityInt at its default instead of throwing.
            if (!string.IsNullOrEmpty(Line[4]))
                item.PriorityInt = Int32.Parse(Line[4]);

            item.MessageString = Line[5];

            if (Line.Length > 6)
                item.GroupString = Line[6];

            // The ticks give a DateTime of unspecified kind, which ToLocalTime treats as UTC,
            // undoing the UTC conversion in Serialize.
            if (Line.Length > 7)
                item.StartTimeDate = new DateTime(Int64.Parse(Line[7])).ToLocalTime();

            if (Line.Length > 8)
            {
                item.AckTimeDate = new DateTime(Int64.Parse(Line[8])).ToLocalTime();
                // A stored 0 marks a missing time, as written by Serialize for null.
                if (Int64.Parse(Line[8]) == 0)
                    item.AckTimeDate = null;
            }

            if (Line.Length > 9)
            {
                item.ReturnTimeDate = new DateTime(Int64.Parse(Line[9])).ToLocalTime();
                if (Int64.Parse(Line[9]) == 0)
                    item.ReturnTimeDate = null;
            }

            if (Line.Length > 10)
                item.TagDescription = Line[10];

            if (Line.Length > 11)
                item.TagValue = Line[11];

            // A six-field line such as "T|1|0|Digital|5|msg" leaves group, times, description,
            // value and commentary at their defaults.
            if (Line.Length > 12)
                item.Commentary = Line[12];

            return item;
        }
    }
}
