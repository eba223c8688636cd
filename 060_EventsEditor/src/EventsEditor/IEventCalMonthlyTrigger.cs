/*
 * Exposes a monthly calendar trigger's selected months, held in one string.
 */
namespace EventsEditor
{
    public interface IEventCalMonthlyTrigger
    {
        string SelectedMonths { get; set; }
    }
}
