/*
 * Base class for kernel engines: other threads queue events with SetEvent, and the engine drains
 * and handles them on a timer tick together with ProcessTasks. Run chooses one of three modes:
 * Passive only calls Starting, Timed drives ticks from a 1000 ms timer, and Threaded starts a
 * dedicated thread that runs Starting, ticks every 100 ms and calls Stopping once Stop sets
 * _signal. A reload (Stopping then Starting) is only flagged from other places (a file watcher,
 * the static RestartEngine delegate, unpausing) and is carried out later on a tick inside
 * ProcessTasks. Pausing is static and shared by every engine: Pause fills a list of engine names,
 * and listed engines skip their events and tasks until Unpause lets each one remove itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Timers;
using System.Threading;
using System.IO;
using Kernel.Tag;
using System.ServiceModel;
using Kernel.Messages;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using System.Globalization;
using ConfigSuite.Internationalization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.Engine
{
    /// <summary>
    /// Base class for all kernel engines
    /// </summary>
    public abstract class AbstractEngine : IEngine
    {
        #region Definitions

        public delegate void UpdateEventsDelegate(UpdateEventsEnum type, string docName, string alias, int position);

        #endregion
        #region Fields

        /// <summary>
        /// Queue filled by SetEvent from any thread; every access locks the list itself, and
        /// ProcessEvents empties it in one step.
        /// </summary>
        protected LinkedList<IEvent> _receivedEvents = new LinkedList<IEvent>();
        protected System.Threading.Thread _thread;
        /// <summary>
        /// The Threaded engine thread that Stop signalled; the next Threaded Run joins it so the
        /// old Stopping finishes before the new Starting runs.
        /// </summary>
        private System.Threading.Thread _stoppingThread;
        protected EngType _type;
        /// <summary>
        /// Shared by two modes: Timed mode creates it in Run with a 1000 ms interval, Threaded mode
        /// creates it in ThreadFunc with 100 ms.
        /// </summary>
        private System.Timers.Timer _timer;
        /// <summary>
        /// System.Timers.Timer can raise Elapsed again while an earlier tick is still running; the
        /// TryEnter on this lock makes the overlapping tick return instead of processing
        /// concurrently.
        /// </summary>
        private readonly object _tickLock = new object();
        protected bool _started;
        /// <summary>
        /// Stopping sets this to null and Starting creates a new one when it is null, so each
        /// reload starts with a fresh watcher.
        /// </summary>
        private FileSystemWatcher _configurationWatcher = new FileSystemWatcher();

        /// <summary>
        /// Set from the watcher, restart and unpause paths; ProcessTasks reads it on the next tick,
        /// reloads and clears it.
        /// </summary>
        protected bool _reloadPending;
        protected bool _tagListChanged;
        private bool _STAThreadedActivation;
        protected bool m_bIsRunning;
        protected bool m_bStarted;
        public bool IsStartingOPCDA;
        public bool IsStartingOPCUA;
        /// <summary>
        /// ThreadFunc blocks on this after starting its timer; Stop sets it to let the thread tear
        /// down and exit.
        /// </summary>
        protected readonly AutoResetEvent _signal = new AutoResetEvent(false);
        /// <summary>
        /// Filter pattern handed to the watcher; derived engines may narrow it before Starting
        /// runs.
        /// </summary>
        protected string m_sWatchedExtension = "*.*";
        /// <summary>
        /// Snapshot of TagManager.SavedVersion, taken in Starting and refreshed by ProcessTasks to
        /// notice new tag saves.
        /// </summary>
        private int m_nSavedTagVersion;

        /// <summary>
        /// Host-assigned callbacks; the static On* methods call them only when they are assigned.
        /// </summary>
        public static StartEngineDelegate StartEngine;
        public static StopEngineDelegate StopEngine;
        public static RestartEngineDelegate RestartEngine;
        public static StopAppDelegate StopApp;

        public static bool AllEnginesStarted;
        /// <summary>
        /// True from construction and every Run; the first unpause that finds this engine paused
        /// clears it instead of reloading.
        /// </summary>
        protected bool m_bIsStarting;
        private IListenerRule _listenerRule;
        public static UpdateEventsDelegate UpdateEventsEvent;
        private bool _loadDataTypesFiles;

        #endregion

        #region Static constructor
        
        /// <summary>
        /// The list must exist before any Pause, Unpause or instance touches it, since those lock
        /// on it and a lock on null throws.
        /// </summary>
        static AbstractEngine()
        {
            s_pausedEngines = new List<string>();
            AllEnginesStarted = false;
        }

        #endregion

        #region Constructors

        public AbstractEngine() : this(false, true)
        {
            m_bIsRunning = false;
        }

        /// <summary>
        /// TagManager is initialised here only for remote engines. Every instance adds its handler
        /// to the static RestartEngine delegate, so OnRestartEngine reaches each constructed engine
        /// and each one filters by name.
        /// </summary>
        public AbstractEngine(bool remote, bool loadDataTypesFiles)
        {
            _loadDataTypesFiles = loadDataTypesFiles;
            _STAThreadedActivation = false;
            m_bIsRunning = false;
            m_bIsStarting = true;
            if (remote)
            {
                TagManager.Init(remote, _loadDataTypesFiles);
            }

            RestartEngine += new RestartEngineDelegate(RestartEngineHandler);
        }

        #endregion

        #region Private methods

        protected void Log(string msg)
        {
        }

        #endregion

        #region IEngine Members

        /// <summary>
        /// Gets the current pause state shared by all engines
        /// </summary>
        public EnginePauseState EnginePauseState
        {
            // Static value, so every engine reports the same state.
            get { return s_ePause; }
        }

        /// <summary>
        /// Sets an event for processing. 
        /// The event processing will be made into the thread of the engine
        /// </summary>
        /// <param name="ev">The triggered event</param>
        /// <returns>Always true</returns>
        public virtual bool SetEvent(IEvent ev)
        {
            // Only enqueues; handling happens on a later tick. Exceptions are swallowed and true
            // is returned on every path.
            try
            {
                lock (_receivedEvents)
                {
                    _receivedEvents.AddLast(ev);
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Process all set events. This function will be called into the engine thread.
        /// </summary>
        public virtual void ProcessEvents()
        {
            LinkedList<IEvent> el;

            List<IEvent> l;
            // While the shared state is not Running, an engine named in the paused list returns
            // without touching its queue, so its events stay queued until it leaves the list.
            if (s_ePause != EnginePauseState.Running)
                if (s_pausedEngines.Contains(EngineName))
                    return;
            el = _receivedEvents;
            lock (el)
            {
                // Copying and clearing under the lock keeps producers blocked only for the copy;
                // events added while handlers run wait for the next tick, and order is kept first
                // in, first out.
                l = new List<IEvent>(_receivedEvents);
                _receivedEvents.Clear();
            }
            IEvent ev = default(IEvent);
            for (int i = 0; i < l.Count; i++)
            {
                try
                {
                    ev = l[i];
                    // Each event runs in its own try block, so one failing handler is logged under
                    // TrueEngineName and the remaining events are still handled.
                    OnEvent(ev);
                }
                catch (System.Exception e)
                {
                    RuntimeLogger.Log(MessageSeverity.CriticalError, new MessageData(e, TrueEngineName));
                }
                finally
                {
                    // Runs whether the handler returned or threw, so every dequeued event is
                    // cleared after its turn.
                    ev?.Clear();
                }
            }
            l.Clear();
            l = null;
        }

        /// <summary>
        /// The function of the thread of the whole engine. This function calls "ProcessEvents" 
        /// and "ProcessTasks" repeatedly on a timer until the engine is stopped.
        /// This function starts when the engine is started.
        /// </summary>
        protected virtual void ThreadFunc(object param)
        {
            CultureInfo ci = default(CultureInfo);
            // AppClient always formats as en-US; other engines use the configured culture.
            // Non-empty project date and time settings then override parts of it, for example a
            // DateFormat of "dd.MM.yyyy" becomes the ShortDatePattern.
            if (EngineName == "AppClient")
            {
                ci = new CultureInfo("en-US");
            }
            else
            {
                ci = InternationalizationHelper.GetCulture();
            }

            if (ci != null && ProjectSettingsHandler.CurrentProjectSetting != null)
            {
                if (!string.IsNullOrEmpty(ProjectSettingsHandler.DateFormat))
                    ci.DateTimeFormat.ShortDatePattern = ProjectSettingsHandler.DateFormat;
                if (!string.IsNullOrEmpty(ProjectSettingsHandler.DateSeparator))
                    ci.DateTimeFormat.DateSeparator = ProjectSettingsHandler.DateSeparator;
                if (!string.IsNullOrEmpty(ProjectSettingsHandler.TimeFormat))
                    ci.DateTimeFormat.LongTimePattern = ProjectSettingsHandler.TimeFormat;

                // Only this thread's cultures change; other threads keep their own.
                System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
                System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            }

            // Starting completes before _started becomes true, and Run polls _started, so a
            // Threaded Run returns only after Starting has finished.
            m_bIsRunning = true;
            m_bIsStarting = true;
            
            Starting();
            _started = true;
            // Without a SynchronizingObject the timer raises Elapsed on thread-pool threads; this
            // thread only waits on _signal afterwards.
            _timer = new System.Timers.Timer();
            _timer.Interval = 100;
            _timer.Elapsed += ThreadTimerElapsed;
            _timer.Enabled = true;                  

            _signal.WaitOne();

            // The timer is disabled and detached before Stopping, so no new tick begins during
            // teardown.
            if (_timer != null)
            {
                _timer.Enabled = false;
                _timer.Elapsed -= ThreadTimerElapsed;
                _timer = null;
            }

            Stopping();
        }

        private void ThreadTimerElapsed(object c, ElapsedEventArgs d)
        {
            // A busy tick makes the next one skip rather than queue up.
            if (!Monitor.TryEnter(_tickLock))
                return;
            try
            {
                ProcessEvents();
                ProcessTasks();
            }
            finally
            {
                Monitor.Exit(_tickLock);
            }
        }

        /// <summary>
        /// Initialization function. Executed when an engine is started.
        /// No events may being processed until all engines are properly initialized.
        /// Only engines that listen of the configuration file or tags cares of overwrite this method as well.
        /// </summary>
        protected virtual void Starting()
        {
            m_bIsRunning = true;
            m_nSavedTagVersion = TagManager.SavedVersion;

            // No watcher is set up when the derived engine returns an empty WatchedDirectory or
            // while ViewerTagManager is running.
            if (WatchedDirectory.Length != 0 && !ViewerTagManager.IsRunning)
            {
                #region Watch the configured folder
                string watchedpath = Paths.AppendProjectPath(WatchedDirectory);
                // FileSystemWatcher.Path rejects a directory that does not exist, so the folder is
                // created first.
                if (!Directory.Exists(watchedpath))
                {
                    Directory.CreateDirectory(watchedpath);
                }

                if (_configurationWatcher == null)
                    _configurationWatcher = new FileSystemWatcher();

                _configurationWatcher.Path = watchedpath;            
                // Only Changed is subscribed, covering size and last-write changes in the folder
                // and all its subfolders.
                _configurationWatcher.NotifyFilter = NotifyFilters.Size | NotifyFilters.LastWrite;
                _configurationWatcher.IncludeSubdirectories = true;
                _configurationWatcher.Filter = m_sWatchedExtension;
                _configurationWatcher.Changed += new FileSystemEventHandler(ConfigChanged);
                // The watcher raises events on its own threads; ConfigChanged only sets a flag,
                // and the reload runs later on a tick.
                _configurationWatcher.EnableRaisingEvents = true;
                #endregion
            }

            m_bStarted = true;
        }

        protected virtual void ConfigChanged(object sender, FileSystemEventArgs e)
        {
            // A change sets _reloadPending only when the shared state is not Running, this engine
            // is not in the paused list, and it is not an OPC client engine whose matching
            // starting flag is set.
            if (s_ePause == EnginePauseState.Running)
                return;
            if (s_pausedEngines.Contains(EngineName))
                return;
            if (EngineName.Equals("OPC Client") && IsStartingOPCDA || EngineName.Equals("OPC UA Client") && IsStartingOPCUA)
                return;
            _reloadPending = true;
        }

        /// <summary>
        /// A full teardown and setup: Stopping drops the watcher and listener rule, Starting
        /// rebuilds the watcher and retakes the tag version snapshot.
        /// </summary>
        protected virtual void Reloading()
        {
            Stopping();
            Starting();
        }

        /// <summary>
        /// Close function. Executed when an engine is terminated.
        /// Only engines that listen of the configuration file or tags cares of overwrite this method as well.
        /// </summary>
        protected virtual void Stopping()
        {
            try
            {
                // Any exception during teardown is swallowed, so Reloading always goes on to
                // Starting.
                if (WatchedDirectory != null && WatchedDirectory.Length != default && _configurationWatcher != null)
                {
                    _configurationWatcher.EnableRaisingEvents = false;
                    _configurationWatcher.Changed -= ConfigChanged;
                    _configurationWatcher = null;
                }

                _listenerRule = null;
                m_bIsRunning = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Function that enables the processing tasks for the engine. The user engines
        /// using this interface will overwrite this function.
        /// </summary>
        public virtual void ProcessTasks()
        {
            // Pause handling runs first, so a paused engine returns before any reload check.
            EnginePauseState ePause;
            if (s_pausedEngines != null)
            {
                ePause = s_ePause;
                if (ePause == default(EnginePauseState))
                {
                    if (s_pausedEngines.Contains(EngineName))
                        return;
                }
                else if (ePause == EnginePauseState.Unpausing)
                {
                    // Each listed engine removes itself on its own tick. Example: the list holds
                    // Trigger and History; after Unpause, Trigger's tick leaves a count of 1,
                    // History's tick leaves 0 and switches the shared state to Running.
                    if (s_pausedEngines.Contains(EngineName))
                    {
                        // The first unpause after Run only clears the starting flag; later
                        // unpauses schedule a reload while TagManager reports its save manager
                        // running.
                        if (m_bIsStarting)
                            m_bIsStarting = false;
                        else if (TagManager.IsSaveManagerRunning)
                            _reloadPending = true;

                        lock (s_pausedEngines)
                        {
                            s_pausedEngines.Remove(EngineName);
                        }
                    }
                    if (s_pausedEngines.Count == 0)
                        s_ePause = EnginePauseState.Running;
                }
            }

            // && binds tighter than ||. A new saved version alone only refreshes the snapshot:
            // with SavedVersion 5, a snapshot of 4 and no pending reload, Reloading is skipped and
            // the snapshot becomes 5.
            if (_reloadPending || TagManager.SavedVersion != m_nSavedTagVersion && EnableReloadOnTagChange)
            {
                if (_reloadPending)
                    Reloading();
                _reloadPending = false;
                m_nSavedTagVersion = TagManager.SavedVersion;
            }

            // Derived engines set this flag; the reload runs here on the tick and the flag is then
            // cleared.
            if (_tagListChanged)
            {
                Reloading();
                _tagListChanged = false;
            }

            if (_reloadPending && _STAThreadedActivation)
            {
                TagManager.Reset();
                TagManager.Init(true, _loadDataTypesFiles);
            }
        } 
        
        /// <summary>
        /// The empty default disables the watcher; derived engines return a folder relative to the
        /// project path.
        /// </summary>
        protected virtual string WatchedDirectory { get { return ""; } }

        #endregion

        #region IEngine Members

        /// <summary>
        /// Flag indicating whether to reload the engine when the saved tag version changes.
        /// </summary>
        protected virtual bool EnableReloadOnTagChange
        {
            // Derived engines return false to make new tag saves not count toward the reload
            // check.
            get { return true; }
        }

        /// <summary>
        /// Gets the name of the engine
        /// </summary>
        public abstract string EngineName { get; }

        /// <summary>
        /// Used for error logging and restart matching; defaults to EngineName.
        /// </summary>
        public  virtual string TrueEngineName {
            get { return EngineName; }
        }
        /// <summary>
        /// Runs the engine. The run may create a thread for the engine or it can act as a passive component
        /// of the system.
        /// </summary>
        /// <param name="type">The type of the engine</param>
        public virtual bool Run(EngType type)
        {
            // Every path returns true, including after a logged failure.
            if (IsRunning)
                return true;
            try
            {
                switch(type)
                {
                    // Passive mode creates no thread or timer, so nothing in this class drains its
                    // queue.
                    case EngType.Passive:
                        m_bIsStarting = true;
                        Starting();
                        break;
                    case EngType.Timed:
                        m_bIsRunning = true;
                        _timer = new System.Timers.Timer();
                        _timer.Interval = 1000;
                        _timer.Elapsed += ThreadTimerElapsed;
                        _timer.Enabled = true;
                        m_bIsStarting = true;
                        Starting();
                        break;
                    case EngType.Threaded:
                        // The thread of a stop just before ends (its Stopping() run) before a new
                        // one runs Starting(), unless that thread is the one restarting its own
                        // engine (a script's RestartEngine), which would wait on itself.
                        if (_stoppingThread != System.Threading.Thread.CurrentThread)
                            _stoppingThread?.Join();
                        // Set before the thread starts, so a second Run during startup returns at
                        // once.
                        m_bIsRunning = true;
                        _thread = new System.Threading.Thread(new ParameterizedThreadStart(ThreadFunc));
                        _thread.Name = EngineName;
                        // STA is requested only on Windows; SetApartmentState to STA is not
                        // supported on other platforms.
                        if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                            _thread.SetApartmentState(System.Threading.ApartmentState.STA);
                        // A background thread does not keep the process alive at exit.
                        _thread.IsBackground = true;
                        _thread.Start();
                        System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                        sw.Start();
                        // Polls every 100 ms for up to 120000 ms; if _started is still false it
                        // throws, and the catch below logs it.
                        while (!_started)
                        {
                            if (sw.ElapsedMilliseconds >= 120000)
                            {
                                sw.Stop();
                                if (_started)
                                    break;
                                // ElapsedMilliseconds / 1000 is integer division, so about 120000
                                // ms shows as "120.00".
                                string s = $"The runtime tried to start the {EngineName} engine within {sw.ElapsedMilliseconds / 1000:F2} seconds but failed due to an unexpected error.";
                                throw new Exception(s);
                            }
                            System.Threading.Thread.Sleep(100);
                        }
                        
                        break;
                    default:
                        break;
                }
                // Stop switches on this value, so it is recorded only after the chosen mode
                // started without throwing.
                _type = type;
                return true;

            }
            catch (System.Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.CriticalError, RuntimeSource.System, e);
            }
            return true;
        }

        /// <summary>
        /// Stops the engine. This method stops all internal thread and processing of the engine.
        /// </summary>
        public virtual void Stop()
        {
            // Passive and Timed modes run Stopping here synchronously; Threaded mode only signals
            // and returns without waiting.
            if (!IsRunning)
                return;
            switch (_type)
            {
                case EngType.Timed:
                    if (_timer != null)
                        _timer.Elapsed -= ThreadTimerElapsed;
                    _timer = null;
                    Stopping();
                    break;
                case EngType.Threaded:
                    if (_thread != null)
                    {
                        // The engine thread wakes, drops its timer and runs Stopping itself; the
                        // handle is kept so the next Run can join it.
                        _signal.Set();
                        _stoppingThread = _thread;
                        _thread = null;
                        // Reset so the next Threaded Run waits for the new thread's Starting
                        // rather than this one's.
                        _started = false;
                    }
                    break;
                case EngType.Passive:
                    Stopping();
                    break;
                default:
                    break;
            }
            // Cleared right away, even while a Threaded Stopping may still be running on the old
            // thread.
            m_bIsRunning = false;
        }

        /// <summary>
        /// Process an event. The function will be executed into the thread context.
        /// </summary>
        /// <param name="ev"></param>
        public virtual void OnEvent(IEvent ev)
        {
            // An event without a handler does nothing here; ProcessEvents still clears it.
            if (ev.Handler != null)
                ev.Handler.ProcessEvent(ev);
        }

        /// <summary>
        /// The default type and Accumulated both give a SimpleTagEvent bound to this engine; any
        /// other type returns null.
        /// </summary>
        public virtual IEvent CreateEvent(EngEventType type, TagEventType tagEventType = TagEventType.Asynchronous)
        {
            if (type == default(EngEventType))
                return new SimpleTagEvent(this, tagEventType);
            else if (type == EngEventType.Accumulated)
                return new SimpleTagEvent(this, tagEventType);
            return null;
        }

        public bool IsRunning
        {
            get
            {
                return m_bIsRunning;
            }
        }

        public bool Started
        {
            get
            {
                return m_bStarted;
            }
        }
        public bool ReloadPending
        {
            get { return _reloadPending; }
        }

        public bool IsCommEngine()
        {
            // Matches against these four fixed engine names.
            return EngineName == "Database" || EngineName == "Driver" || EngineName == "OPC UA Client" || EngineName == "OPC Client";
        }

        public virtual bool IsSyncUpdate
        {
            get { return false; }
        }

        public virtual bool ListensTagManagerChanges
        {
            get { return false; }
        }

        public virtual IListenerRule ListenerRule
        {
            get
            {
                // Created lazily from EngineName; Stopping resets it, so the first access after a
                // stop or reload builds a new one.
                if (_listenerRule == null)
                    _listenerRule = new AbstractListenerRule(EngineName, "");
                return _listenerRule;
            }
        }
        #endregion

        #region Static methods 

        public static void OnStartEngine(string engine)
        {
            if (StartEngine != null)
                StartEngine(engine);
        }

        public static void OnStopEngine(string engine)
        {
            if (StopEngine != null)
                StopEngine(engine);
        }

        /// <summary>
        /// Reaches every engine constructed so far, since each constructor subscribes its handler.
        /// </summary>
        public static void OnRestartEngine(string engine)
        {
                if (RestartEngine != null)
                    RestartEngine(engine);
        }

        public static void OnStopApp(string message)
        {
            if (StopApp != null)
                StopApp(message);
        }

        protected virtual void RestartEngineHandler(string engine)
        {
            // Matches either name and only sets the flag; the reload happens on this engine's next
            // ProcessTasks tick.
            if (engine == EngineName || engine == TrueEngineName)
                _reloadPending = true;
        }

        /// <summary>
        /// Names of paused engines, shared by all instances; Pause, Unpause and removals lock on
        /// the list.
        /// </summary>
        protected static List<string> s_pausedEngines;
        protected static EnginePauseState s_ePause = EnginePauseState.Running;

        /// <summary>
        /// A viewer process pauses AppClient and Graphics; otherwise a fixed set of seven server
        /// engines is listed, and names already present are not added twice.
        /// </summary>
        public static void Pause()
        {
            lock (s_pausedEngines)
            {
                s_ePause = EnginePauseState.Paused;
                if (ViewerTagManager.IsRunning)
                {
                    if (!s_pausedEngines.Contains("AppClient"))
                        s_pausedEngines.Add("AppClient");
                    if (!s_pausedEngines.Contains("Graphics"))
                        s_pausedEngines.Add("Graphics");
                }
                else
                {
                    if (!s_pausedEngines.Contains("Service"))
                        s_pausedEngines.Add("Service");
                    if (!s_pausedEngines.Contains("Tunneling"))
                        s_pausedEngines.Add("Tunneling");
                    if (!s_pausedEngines.Contains("Trigger"))
                        s_pausedEngines.Add("Trigger");
                    if (!s_pausedEngines.Contains("OPC Client"))
                        s_pausedEngines.Add("OPC Client");
                    if (!s_pausedEngines.Contains("History"))
                        s_pausedEngines.Add("History");
                    if (!s_pausedEngines.Contains("Simulation"))
                        s_pausedEngines.Add("Simulation");
                    if (!s_pausedEngines.Contains("Database"))
                        s_pausedEngines.Add("Database");
                }
            }
        }

        /// <summary>
        /// Sets the shared state to Paused, but only engines named in the list actually skip work.
        /// </summary>
        public static void Pause(string engineName)
        {
            List<string> l;
            lock (l = s_pausedEngines)
            {
                s_ePause = EnginePauseState.Paused;
                if (!s_pausedEngines.Contains(engineName))
                    s_pausedEngines.Add(engineName);
            }
        }

        /// <summary>
        /// Leaves the list in place except AppClient in a viewer; the other listed engines remove
        /// themselves on their next ProcessTasks tick, and AppClient, removed here, skips that
        /// path.
        /// </summary>
        public static void Unpause()
        {
            List<string> l;
            lock (l = s_pausedEngines)
            {
                s_ePause = EnginePauseState.Unpausing;
                if (ViewerTagManager.IsRunning && s_pausedEngines.Contains("AppClient"))
                    s_pausedEngines.Remove("AppClient");
            }
        }

        #endregion
    }
}
