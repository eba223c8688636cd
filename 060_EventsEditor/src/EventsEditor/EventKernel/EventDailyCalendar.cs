/*
 * Holds a daily calendar recurrence: the number of days between triggers, default 1, persisted
 * under the RecurEvery name. The integer list is not a data member, so serialization skips it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace EventsEditor.EventKernel
{
    [DataContract(Name = "EventDailyCalendar")]
    public class EventDailyCalendar : IEventCalDailyTrigger
    {
        [DataMember(Name = "RecurEvery")]
        int _recurEvery = 1;

        List<int> _exceptionday = new List<int>();

        //IEventCalDailyTrigger
        //Recur every
        /// how many days between event triggers
        public int RecurEvery_Days
        {
            get { return this._recurEvery; }
            set { this._recurEvery = value; }
        }

    }
}
