/*
 * Wraps an EventCalendar in an event engine whose execution and shutdown are left to the base
 * engine, adding only the calendar event type and a reason text built from the trigger time.
 */
using System;
using EventsEditor;
using EventsEditor.EventKernel;
using EventsEngine;

namespace CalendarEngines;

internal class CalendarEngine : AbstractEventEngine
{
    // ReSharper disable once UnusedMember.Local
    private void OnTimerElapsed(object e)
    {
        Execute();
    }
    
    public CalendarEngine(EventCalendar e, EventsDocument o, int s)
        : base(e, o, s)
    {
        _ = ((EventCalendar)_ev).CalendarTrigger < DateTime.Now;
    }

    public EnumEventType GetCalendarEventType()
    {
        return EnumEventType.Calendar;
    }

    public override void StopEngine()
    {
        base.StopEngine();
    }

    /// <summary>
    /// The trigger time is appended with DateTime's default ToString, so its format follows the
    /// current culture.
    /// </summary>
    public override string ReasonExecuted => ConfigSuite.Internationalization.StringTable.Trigger_Reason_Calendar +
                                             ((EventCalendar)CurrentEvent).CalendarTrigger.ToString();
}
