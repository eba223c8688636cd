using System;
using System.Collections.Generic;
using System.Threading;
using ConfigSuite.Internationalization;
using Editors;
using EventEngineFactories;
using EventsEditor;
using EventsEditor.EventKernel;
using CalendarScheduling;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;

namespace EventsEngine;

/// <summary>
/// The runtime engine of the triggers (.events documents of EventsEditor), created by the
/// runtime (SharedRunTimeLibrary.RunTimeManager). It loads every events document, makes one
/// event engine per event (EventEngineFactory) and binds their logic to the project's trigger
/// library (ValroVo.CustomLogic.Triggers.dll, built by EventsDocument.BuildDll). A tag trigger
/// runs its action on each change of its tag, a condition when it turns true, an interval on
/// its own timer, a calendar at its time on the days it is due. Only events of an enabled
/// document run (AbstractEventEngine.Execute). Events saved or removed at run time (EventsUtil,
/// the gRPC EventsService) reload the engine.
/// </summary>
public class EvEngine : AbstractEngine
{
    /// <summary>
    /// The logic units of all loaded events, bound to the trigger library; the event engines
    /// add and remove theirs (AddLogics/RemoveLogics).
    /// </summary>
    public static ILogicalCompiler Logics = new LogicalFactory().CreateCompiler(true);

    /// <summary>
    /// The condition engines whose condition is true now (ConditionEngine.CheckCondition).
    /// </summary>
    public static List<IEventEngine> ConditionTrue = new List<IEventEngine>();

    /// <summary>
    /// When the engine first started: interval events loaded later keep their ticks in phase
    /// with it (IntervalEngine catch-up).
    /// </summary>
    public static DateTime RuntimeDate = DateTime.Now;

    private readonly object _sync = new object();
    private readonly List<IEventEngine> _engines = new List<IEventEngine>();
    private readonly List<EventsDocument> _documents = new List<EventsDocument>();
    private readonly CalendarTriggerScheduler _scheduler = new CalendarTriggerScheduler();
    private DateTime _scheduledDay;
    private bool _loadedOnce;

    public EvEngine()
    {
        m_sWatchedExtension = "*.events";
    }

    public override string EngineName
    {
        get { return "Trigger"; }
    }

    protected override string WatchedDirectory
    {
        get { return Paths.DOC_DIRECTORY_EVENTS; }
    }

    protected override void Starting()
    {
        base.Starting();
        lock (_sync)
        {
            if (!_loadedOnce)
                RuntimeDate = DateTime.Now;
            LoadEvents(_loadedOnce);
            _loadedOnce = true;
        }
        UpdateEventsEvent += OnUpdateEvents;
    }

    /// <summary>
    /// Loads every events document (its first BuildDll(true) compiles the trigger library when it
    /// is missing), makes the engines of its events and binds their logic to the library.
    /// </summary>
    private void LoadEvents(bool alignIntervals)
    {
        Logics = new LogicalFactory().CreateCompiler(true);
        Logics.Path = Paths.EventsPath;
        Logics.Name = "Triggers";
        Logics.EditorType = "Trigger";
        // The library may have been rebuilt since it was last loaded (a reload after a save).
        LogicalCompiler.RemoveAssemblyFromCache(Logics.CompilerFile);
        ConditionTrue.Clear();

        foreach (IDocument document in new Events_Editor().LoadAllDocuments())
        {
            EventsDocument events = document as EventsDocument;
            if (events == null || events.eventsList == null)
                continue;
            if (!events.BuildDll(true))
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Trigger, string.Format(StringTable.AssemblyLoadError, Logics.CompilerFile, events.Name));
            _documents.Add(events);
            Logics.Units.Add(events.EnableLogic);

            List<IEvent> list = events.eventsList.EventsSerialization;
            for (int i = 0; i < list.Count; i++)
            {
                IEventEngine engine = EventEngineFactory.CreateEngine(list[i], events, i, alignIntervals);
                if (engine == null)
                    continue;
                engine.AddLogics();
                _engines.Add(engine);
            }
        }

        if (_documents.Count > 0 && !Logics.Load())
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Trigger, string.Format(StringTable.AssemblyLoadError, Logics.CompilerFile, ""));

        foreach (EventsDocument events in _documents)
        {
            events.Subscribe(this, true);
            events.EnableChanged();
        }
        foreach (IEventEngine engine in _engines)
        {
            engine.Subscribe(this, engine, (int)EngineEventTypes.TriggerChanged, true);
            // A condition already true when the engine starts counts as turning true.
            if (engine.CurrentEvent is EventCondition)
                Check(engine);
        }
        ScheduleCalendars();
    }

    /// <summary>
    /// Runs the engine's action when its condition turns true; a tag trigger's condition is
    /// always true, so it runs on every change of its tag.
    /// </summary>
    private static void Check(IEventEngine engine)
    {
        bool wasTrue = ConditionTrue.Contains(engine);
        if (engine.CheckCondition() && !wasTrue)
            engine.Execute();
    }

    /// <summary>
    /// Sets a timer for each calendar event due today whose time has not passed yet.
    /// </summary>
    private void ScheduleCalendars()
    {
        _scheduler.DisposeTimers();
        _scheduledDay = DateTime.Today;
        foreach (IEventEngine engine in _engines)
        {
            if (!(engine.CurrentEvent is EventCalendar))
                continue;
            TimeSpan time = CalendarTriggerScheduler.GetNextTriggerTime(engine.CurrentEvent);
            if (time < TimeSpan.Zero)
                continue;
            TimeSpan due = DateTime.Today.Add(time) - DateTime.Now;
            if (due < TimeSpan.Zero)
                continue;
            IEventEngine calendar = engine;
            _scheduler.TrackTimer(new Timer(_ => calendar.Execute(), null, due, Timeout.InfiniteTimeSpan));
        }
    }

    private void OnUpdateEvents(UpdateEventsEnum type, string docName, string alias, int position)
    {
        // Saving an event rebuilt the trigger library; the engine reloads on its own thread.
        _reloadPending = true;
    }

    protected override void Stopping()
    {
        UpdateEventsEvent -= OnUpdateEvents;
        lock (_sync)
        {
            _scheduler.DisposeTimers();
            foreach (IEventEngine engine in _engines)
            {
                engine.Subscribe(this, engine, (int)EngineEventTypes.TriggerChanged, false);
                engine.RemoveLogics();
                engine.StopEngine();
            }
            _engines.Clear();
            foreach (EventsDocument events in _documents)
                events.Subscribe(this, false);
            _documents.Clear();
            ConditionTrue.Clear();
            Logics.Dispose();
        }
        base.Stopping();
    }

    protected override void Reloading()
    {
        RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Trigger, string.Format(StringTable.ReloadingEngine, EngineName));
        base.Reloading();
        RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Trigger, string.Format(StringTable.ReloadedEngine, EngineName));
    }

    public override void OnEvent(Kernel.Tag.IEvent ev)
    {
        lock (_sync)
        {
            switch ((EngineEventTypes)ev.Id)
            {
                case EngineEventTypes.EnableChanged:
                    EventsDocument events = ev.Info as EventsDocument;
                    if (events != null)
                        events.EnableChanged();
                    break;
                case EngineEventTypes.TriggerChanged:
                    IEventEngine engine = ev.Info as IEventEngine;
                    if (engine != null)
                        Check(engine);
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the calendar timers again when the day changes.
    /// </summary>
    public override void ProcessTasks()
    {
        lock (_sync)
        {
            base.ProcessTasks();
            if (_scheduledDay != DateTime.Today)
                ScheduleCalendars();
        }
    }
}
