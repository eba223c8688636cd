/*
 * Holds weekly recurrence settings, a selected-days string and an interval in weeks, as
 * data-contract members registered with BasicXmlSerializer when constructed.
 */
using Kernel;

namespace EventsEditor.EventKernel
{
    [System.Runtime.Serialization.DataContract(Name = "EventWeeklyCalendar")]
    public class EventWeeklyCalendar : IEventCalWeeklyTrigger
    {
        [System.Runtime.Serialization.DataMember(Name = "SelectedDays")]
        private string m_SelectedDays;
        [System.Runtime.Serialization.DataMember(Name = "RecurEvery_Weeks")]
        private int m_iRecurEvery_Weeks;

        public EventWeeklyCalendar()
        {
            BasicXmlSerializer.Instance.Add(this);
        }

        /// <summary>
        /// Stored as given, so zero or negative values are not rejected here.
        /// </summary>
        public int RecurEvery_Weeks
        {
            get
            {
                return m_iRecurEvery_Weeks;
            }
            set
            {
                m_iRecurEvery_Weeks = value;
            }
        }
        public string SelectedDays
        {
            get
            {
                return m_SelectedDays;
            }
            set
            {
                m_SelectedDays = value;
            }
        }
    }
}
