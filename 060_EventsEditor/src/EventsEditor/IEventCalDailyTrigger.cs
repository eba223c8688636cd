/*
 * Exposes the RecurEvery_Days setting, as an int, for daily calendar triggers.
 */
namespace EventsEditor
{
    public interface IEventCalDailyTrigger
    {
        int RecurEvery_Days { get; set; }
    }
}
