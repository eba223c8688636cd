/*
 * Holds a weekly recurrence for a calendar trigger, a selected-days string and a week interval,
 * stored in DataContract fields behind plain properties.
 */
using System.Runtime.Serialization;

namespace EventsEditor.EventKernel
{
    [DataContract(Name = "EventWeeklyCalendar")]
    public class EventWeeklyCalendar : IEventCalWeeklyTrigger
    {
        #region Proprietes 

        [DataMember(Name = "SelectedDays")] string m_SelectedDays;
        /// <summary>
        /// Starts at 0, and the setter stores any value, zero or negative included, without checks.
        /// </summary>
        [DataMember(Name = "RecurEvery_Weeks")] int m_RecurEvery_Weeks = 0;

       
        public int RecurEvery_Weeks
        {
            get
            {
                return m_RecurEvery_Weeks;
            }
            set
            {
                m_RecurEvery_Weeks = value;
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

        #endregion
    }
}
