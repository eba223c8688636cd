/*
 * Describes one alarm or event history record for data contract serialization, with every
 * timestamp kept as text, and computes a sort time from those strings. A record with a tag name
 * counts as an alarm and takes the latest of its start, acknowledge and return times; a record
 * without one takes its event time. Each string has one leading and one trailing quote removed and
 * is then parsed with the project's date-time format. A value that fails to parse counts as
 * DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;
using ConfigSuite.ProjectSettings;
using System.Globalization;

namespace WebAppServerApi.Classes
{
    [DataContract(Name = "AlarmEventHistItem", Namespace = "WebAppServer")]
    public class AlarmEventHistItem
    {
        [DataMember(Name = "TagName", Order = 1)]
        public string TagName;

        [DataMember(Name = "State", Order = 2)]
        public int AlarmState;

        [DataMember(Name = "LastState", Order = 3)]
        public int LastAlarmState;

        [DataMember(Name = "Type", Order = 4)]
        public string Type;

        [DataMember(Name = "Priority", Order = 5)]
        public int Priority;

        [DataMember(Name = "Message", Order = 6)]
        public string Message;

        [DataMember(Name = "Group", Order = 7)]
        public string Group;

        [DataMember(Name = "StartTime", Order = 8)]
        public string StartTime;

        [DataMember(Name = "AckTime", Order = 9)]
        public string AckTime;

        [DataMember(Name = "ReturnTime", Order = 10)]
        public string ReturnTime;

        [DataMember(Name = "EventTime", Order = 11)]
        public string EventTime;

        [DataMember(Name = "ObjectType", Order = 12)]
        public string ObjectType;

        [DataMember(Name = "TagValue", Order = 13)]
        public string TagValue;

        [DataMember(Name = "Commentary", Order = 13)]
        public string Commentary;

        [DataMember(Name = "Description", Order = 14)]
        public string Description;

        /// <summary>
        /// For an alarm the newest of start, acknowledge and return time; for an event (no tag name) the event time.
        /// </summary>
        public DateTime OrderTime
        {
            get
            {
                var returnVal = DateTime.MinValue;
                // A null or empty TagName selects the event branch. On the alarm branch,
                // StartTime, AckTime and ReturnTime must all be non-null, since StartsWith is
                // called on each.
                if (!string.IsNullOrEmpty(TagName))
                {
                    var output = new DateTime();
                    var hold = StartTime;
                    //Timestamps may be wrapped in quotes
                    if (hold.StartsWith("\""))
                        hold = hold.Remove(0, 1);

                    // The end check runs on the already trimmed string, so a lone quote character
                    // becomes an empty string, which then fails to parse.
                    if (hold.EndsWith("\""))
                        hold = hold.Remove(hold.Length - 1, 1);

                    // When parsing fails, TryParseExact sets output to default(DateTime), which
                    // equals DateTime.MinValue, so a bad start time makes the base MinValue
                    // instead of throwing.
                    DateTime.TryParseExact(hold, ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture, DateTimeStyles.None, out output);
                    returnVal = output;

                    var secondOutput = new DateTime();
                    var second = AckTime;
                    if (second.StartsWith("\""))
                        second = second.Remove(0, 1);

                    if (second.EndsWith("\""))
                        second = second.Remove(second.Length - 1, 1);

                    DateTime.TryParseExact(second, ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture, DateTimeStyles.None, out secondOutput);
                    // Keeps the later of the two values, and an unparsed ack time is MinValue so
                    // it never wins. Example: start 10:00 and ack 10:03 give 10:03, and a return
                    // time of 10:05 then lifts the result to 10:05.
                    if (secondOutput > returnVal)
                        returnVal = secondOutput;

                    var third = ReturnTime;
                    if (third.StartsWith("\""))
                        third = third.Remove(0, 1);

                    if (third.EndsWith("\""))
                        third = third.Remove(third.Length - 1, 1);

                    var thirdOutput = new DateTime();
                    DateTime.TryParseExact(third, ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture, DateTimeStyles.None, out thirdOutput);
                    if (thirdOutput > returnVal)
                        returnVal = thirdOutput;
                }
                else
                {
                    // EventTime must be non-null here, and an unparsable value yields MinValue.
                    var fourth = EventTime;
                    if (fourth.StartsWith("\""))
                        fourth = fourth.Remove(0, 1);

                    if (fourth.EndsWith("\""))
                        fourth = fourth.Remove(fourth.Length - 1, 1);

                    var fourthOutput = new DateTime();
                    DateTime.TryParseExact(fourth, ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture, DateTimeStyles.None, out fourthOutput);
                    returnVal = fourthOutput;
                }

                return returnVal;
            }
        }
    }
}
