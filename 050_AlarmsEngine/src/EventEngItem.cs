/*
 * Turns an alarm event into one pipe-separated text line and back, storing the time as UTC ticks
 * and restoring it as local time.
 */
using System;
using Kernel.Alarm;

namespace AlarmsEngine
{
    [Serializable]
    public class EventEngItem : EventItem
    {
        public EventEngItem(IUserEvent eventItem) :
            base(eventItem) { }

        public EventEngItem() { }

        public string Serialize() => $"{EventTime.ToUniversalTime().Ticks}|{MessageString}|{PriorityInt}|{(GroupString == null ? "" : GroupString)}";

        public static EventEngItem Deserialize(string sLine)
        {
            if (string.IsNullOrEmpty(sLine)) return null;
            var sData = sLine.Split('|');
            // Exactly four fields are required, so a message containing '|' splits into more and
            // the line is rejected.
            if (sData == null || sData.Length != 4) return null;
            var item = new EventEngItem
            {
                EventTime = new DateTime(long.Parse(sData[0])).ToLocalTime(),
                MessageString = sData[1]
            };
            int val;
            // If the priority text fails to parse, val stays 0, so the item gets priority 0
            // instead of an error.
            int.TryParse(sData[2], out val);
            item.PriorityInt = val;
            item.GroupString = sData[3];
            return item;
        }
    }
}
