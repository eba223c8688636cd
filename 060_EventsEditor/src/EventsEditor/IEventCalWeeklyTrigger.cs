/*
 * Exposes a weekly trigger's week recurrence count and its selected days string.
 */
namespace EventsEditor
{
    public interface IEventCalWeeklyTrigger
    {
        int RecurEvery_Weeks { get; set; }

        string SelectedDays { get; set; }
    }
}
