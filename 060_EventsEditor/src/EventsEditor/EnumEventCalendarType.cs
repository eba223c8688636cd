
/*
 * Lists daily, weekly and monthly calendar recurrences, each tagged with a TypeAttribute string.
 */
namespace EventsEditor
{
    public enum EnumEventCalendarType
    {
        [TypeAttribute("Daily")]
        Daily,
        [TypeAttribute("Weekly")]
        Weekly,
        [TypeAttribute("Monthly")]
        Monthly
    }
}
