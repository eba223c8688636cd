/*
 * Picks the engine class from the runtime type of the event object, testing tag trigger, interval,
 * condition and calendar in that order. The owner is cast to EventsDocument in each case.
 */
using EventsEditor;
using EventsEditor.EventKernel;
using EventsEngine;
using CalendarEngines;
using ConditionEngines;
using IntervalEngines;
using TagEngines;

namespace EventEngineFactories
{
    abstract class EngineFactory
    {
        public static IEventEngine CreateEngine(object t_ev, object t_owner, int t_evID, bool isInterval = false)
        {
            if (t_ev is EventTagTrigger)
                return new TagTriggerEngine(t_ev as EventTagTrigger, (EventsDocument)t_owner, t_evID);
            if (t_ev is EventInterval)
                return new IntervalEventEngine(t_ev as EventInterval, (EventsDocument)t_owner, t_evID, isInterval);
            if (t_ev is EventCondition)
                return new ConditionEventEngine(t_ev as EventCondition, (EventsDocument)t_owner, t_evID);
            if (t_ev is EventCalendar)
                return new CalendarEventEngine(t_ev as EventCalendar, (EventsDocument)t_owner, t_evID);
            // Any other event type returns null, so callers must handle a missing engine.
            return null;
        }
    }
}
