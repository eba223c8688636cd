/*
 * Holds a monthly calendar recurrence as a months string and an untyped object, both serialized.
 * SelectedMonths is an explicit interface member, reachable only through an
 * IEventCalMonthlyTrigger reference.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace EventsEditor.EventKernel
{
    [DataContract(Name = "EventMonthlyCalendar")]
    public class EventMonthlyCalendar : IEventCalMonthlyTrigger
    {
        [DataMember(Name = "SelectedMonths")]
        public string _selectedMonths;

        [DataMember(Name = "MonthType")]
        public object evMthWrapper;

        string IEventCalMonthlyTrigger.SelectedMonths
        {
            get { return this._selectedMonths; }
            set { this._selectedMonths = value; }
        }
    }
}
