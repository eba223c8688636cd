/*
 * Turns an alarm event into one pipe-separated text line (UTC ticks, message, priority, group) and
 * parses such a line back into a new item.
 */
using System;
using System.Resources;
using Kernel.Helpers;



namespace Kernel.Alarm

{
    [Serializable]
    public class EventEngItem : EventItem
    {
        public EventEngItem(IUserEvent eventItem)
            : base(eventItem)
        {
        }

        public EventEngItem()
        {
        }

        public string Serialize()
        {
            // A null group is written as an empty field.
            return string.Format("{0}|{1}|{2}|{3}", EventTime.ToUniversalTime().Ticks, MessageString,PriorityInt, GroupString ?? "");
        }

        public static EventEngItem Deserialize(string sLine)
        {
            if (string.IsNullOrEmpty(sLine)) return null;
            var fields = sLine.Split('|');
            // Any line without exactly four fields yields null.
            if (fields?.Length != 4) return null;
            // Non-numeric ticks make long.Parse throw.
            var res = new EventEngItem{EventTime = new DateTime(long.Parse(fields[0])).ToLocalTime() , MessageString = fields[1]};
	        // An unparsable priority leaves i at 0.
	        int.TryParse(fields[2], out var i);
	        res.PriorityInt = i;
	        res.GroupString = fields[3];
            return res;
        }
    }
}
