
/*
 * Lists the two monthly calendar modes, each tagged with a TypeAttribute string.
 */
namespace EventsEditor
{
    public enum EnumEventCalendarMonthType
    {
        [TypeAttribute("On")]
        On,
        [TypeAttribute("Day(s)")]
        Days
    }
}
