/*
 * Extends IEvent with a TimeSpan value, IntervalTrigger, for interval events.
 */
using System;

namespace EventsEditor
{
    public interface IEventIntervalTrigger : IEvent
    {
        TimeSpan IntervalTrigger { get; set; }
    }
}
