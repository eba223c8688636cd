/*
 * Holds a monthly recurrence given as two strings, the On choice and the selected weekdays. Each
 * is persisted by DataContract serialization under its own element name and passed through its
 * property unchanged.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace EventsEditor.EventKernel
{
    [DataContract(Name = "EventMonthlyOnCalendar")]
    public class EventMonthlyOnCalendar : IEventCalMonthlyOnTrigger
    {
        /// special monthly on  works on weekdays
        [DataMember(Name = "On")]
        private string _selOn;

        [DataMember(Name = "WeekDays")]
        private string _selWeekDays;

        public string SelectedOn
        {
            get { return this._selOn; }
            set { this._selOn = value; }
        }

        public string SelectedWeekDays
        {
            get { return this._selWeekDays; }
            set { this._selWeekDays = value; }
        }
    }
}
