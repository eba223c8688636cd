/*
 * Exposes a monthly trigger's week-day and On selections, each as a string.
 */
namespace EventsEditor
{
    public interface IEventCalMonthlyOnTrigger
    {
        string SelectedWeekDays { get; set; }

        string SelectedOn { get; set; }
    }
}
