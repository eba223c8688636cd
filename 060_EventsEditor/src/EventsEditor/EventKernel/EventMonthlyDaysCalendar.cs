/*
 * Holds a monthly recurrence as one string of selected days, persisted under SelectedDays and
 * exposed unchanged through a read-write property.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace EventsEditor.EventKernel
{
    [DataContract(Name = "EventMonthlyDaysCalendar")]
    public class EventMonthlyDaysCalendar : IEventCalMonthlyDaysTrigger
    {
        [DataMember(Name = "SelectedDays")]
        private string _selectedDays;

        public string SelectedDays
        {
            get { return this._selectedDays; }
            set { this._selectedDays = value; }
        }
    }
}
