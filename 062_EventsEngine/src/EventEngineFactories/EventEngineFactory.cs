/*
 * Picks the engine class from the event object's runtime type and casts the owner to
 * EventsDocument. Only interval engines receive the catch-up flag. Any other event type yields
 * null, which callers must handle.
 */
using EventsEditor;
using EventsEditor.EventKernel;
using EventsEngine;

namespace EventEngineFactories;

internal abstract class EventEngineFactory
{
    public static IEventEngine CreateEngine(object e, object o, int s, bool t = false)
    {
        return e switch
        {
            EventCalendar => new CalendarEngines.CalendarEngine(e as EventCalendar, (EventsDocument)o, s),
            EventCondition => new ConditionEngines.ConditionEngine(e as EventCondition, (EventsDocument)o, s),
            EventTagTrigger => new EventTriggers.TagTriggerEngine(e as EventTagTrigger, (EventsDocument)o, s),
            EventInterval => new IntervalEngines.IntervalEngine(e as EventInterval, (EventsDocument)o, s, t),
            _ => null
        };
    }
}
