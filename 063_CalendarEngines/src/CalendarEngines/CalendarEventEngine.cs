/*
 * Wraps an EventCalendar in an event engine whose type is Calendar. OnCatchDate passes straight to
 * the inherited Execute, and the reason text is a localized prefix followed by the calendar
 * trigger.
 */
using EventsEditor;
using EventsEditor.EventKernel;
using EventsEngine;

namespace CalendarEngines
{
    class CalendarEventEngine : AbstractEventEngine
    {
        public CalendarEventEngine(EventCalendar t_calendarEv, EventsDocument t_owner, int t_evID)
                                : base(t_calendarEv, t_owner, t_evID)
        {
        }
        void OnCatchDate(object e)
        {
            Execute();
        }

        public EnumEventType EngineType
        {
            get { return EnumEventType.Calendar; }
        }
        public override void StopEngine()
        {
            base.StopEngine();
        }

        public override string ReasonExecuted
        {
            // The trigger's ToString text is appended directly after the localized prefix, with no
            // separator added here.
            get { return ConfigSuite.Internationalization.StringTable.Trigger_Reason_Calendar + (Ev as EventCalendar).CalendarTrigger.ToString(); }
        }

    }
}
