using ConfigSuite.AttributeHelper;

namespace Kernel.Helpers
{
    /// <summary>
    /// What fires an event: a trigger, calendar, interval or condition.
    /// </summary>
    public enum EventTypes
    {
        Trigger,
        Calendar,
        Interval,
        Condition
    }
 }
