/*
 * Exposes a monthly trigger's selected days, all held in one string.
 */
namespace EventsEditor
{
    public interface IEventCalMonthlyDaysTrigger
    {
        string SelectedDays { get; set; }
    }
}
