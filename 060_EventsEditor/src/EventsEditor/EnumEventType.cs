
/*
 * Names the event trigger kinds, with None as the last member, and tags each with a TypeAttribute
 * string equal to its name.
 */
namespace EventsEditor
{
    public enum EnumEventType
    {
        [TypeAttribute("Trigger")]
        Trigger,
        [TypeAttribute("Condition")]
        Condition,
        [TypeAttribute("Calendar")]
        Calendar,
        [TypeAttribute("Interval")]
        Interval,
        [TypeAttribute("None")]
        None
    }
}
