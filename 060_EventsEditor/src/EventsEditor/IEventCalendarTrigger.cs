/*
 * Extends IEvent with a DateTime value, CalendarTrigger, for calendar events.
 */
using System;

namespace EventsEditor
{
    public interface IEventCalendarTrigger : IEvent
    {
        DateTime CalendarTrigger { get; set; }
    }
}
