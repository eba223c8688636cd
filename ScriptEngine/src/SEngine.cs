using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using ScriptEditor;

namespace ScriptEngine
{
    /// <summary>
    /// The runtime engine of the services (.script documents of ScriptEditor). The services are
    /// compiled together into ValroVo.CustomLogic.Service.dll (SDocument.BuildDll); this engine
    /// loads them and runs a service's logic: Startup once when the engine first starts, a
    /// Condition service every Interval ms while its condition is true, a Trigger service when
    /// the value of its tag changes, and any service by name through RunService (the gRPC rpc
    /// RunService of the clients, and the events' "execute service" action, which the web API's
    /// service call raises too). Only enabled services run, except Startup, which has no enable.
    /// </summary>
    public class SEngine : AbstractEngine
    {
        private readonly object _sync = new object();
        private readonly Dictionary<string, SDocument> _services = new Dictionary<string, SDocument>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, ILogicalUnit> _logics = new Dictionary<string, ILogicalUnit>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, ILogicalUnit> _conditions = new Dictionary<string, ILogicalUnit>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, DateTime> _nextRun = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        private readonly List<KeyValuePair<ITagProperty, IEvent>> _triggers = new List<KeyValuePair<ITagProperty, IEvent>>();
        private readonly ConcurrentQueue<string> _requested = new ConcurrentQueue<string>();
        private ILogicalCompiler _compiler;
        private bool _startupRun;

        public SEngine()
        {
            m_sWatchedExtension = "*.script";
        }

        public override string EngineName
        {
            get { return "Service"; }
        }

        protected override string WatchedDirectory
        {
            get { return Paths.DOC_DIRECTORY_SERVICE; }
        }

        /// <summary>
        /// Asks for the service of that name to run on the engine's thread (handler of the gRPC
        /// RunService and of the events engine's RunService). An unknown name is ignored.
        /// </summary>
        public void RunService(string serviceName)
        {
            if (!string.IsNullOrEmpty(serviceName))
                _requested.Enqueue(serviceName);
        }

        protected override void Starting()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Service, StringTable.SEngine_StartExecution);
            base.Starting();
            lock (_sync)
            {
                LoadServices();
            }
            GrpcService.Services.ServicesService.RunServiceEvent += RunService;
            EventsEngine.AbstractEventEngine.RunService += RunService;

            // Startup runs once, when the engine starts first; a reload does not run it again.
            if (!_startupRun)
            {
                _startupRun = true;
                lock (_sync)
                {
                    SDocument startup;
                    if (_services.TryGetValue("Startup", out startup))
                        Execute(startup);
                }
            }
        }

        /// <summary>
        /// Loads every service document; the first BuildDll(true) compiles the service library
        /// when it is missing (a service whose logic does not compile gets, in its place, a log
        /// line that reports the compile error when it runs), and each loads its enable
        /// expression. The services' logic and condition units are then bound to the library.
        /// </summary>
        private void LoadServices()
        {
            LogicalFactory factory = new LogicalFactory();
            _compiler = factory.CreateCompiler(true);
            _compiler.Path = Paths.ServicePath;
            _compiler.Name = "Service";
            _compiler.EditorType = "Service";
            // The library may have been rebuilt since it was last loaded (a reload after a save).
            LogicalCompiler.RemoveAssemblyFromCache(_compiler.CompilerFile);

            foreach (IDocument document in new SEditor().LoadAllDocuments())
            {
                SDocument service = document as SDocument;
                if (service == null)
                    continue;
                if (!service.BuildDll(true))
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Service, StringTable.ScriptEngine_Starting_Load_Error + " " + service.Name);
                _services[service.Name] = service;

                ILogicalUnit logic = factory.CreateUnit(service.Name, false);
                logic.IsServiceLogic = true;
                logic.SourceCode = service.Logic;
                _compiler.Units.Add(logic);
                _logics[service.Name] = logic;

                if (service.SType == SDocument.ExprType.Condition && !service.isStartupService)
                {
                    ILogicalExpr condition = factory.CreateExpr(service.Name + "_Condition", false);
                    condition.IsServiceLogic = true;
                    condition.SourceCode = service.Expression;
                    // Parsing gives the condition its tags, as compiling does (the library is only
                    // loaded here); subscribed below, it reads them.
                    string parsedCode = condition.ParsedCode;
                    _compiler.Units.Add(condition);
                    _conditions[service.Name] = condition;
                    _nextRun[service.Name] = DateTime.Now;
                }
            }

            if (_services.Count > 0 && !_compiler.Load())
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Service, StringTable.SEngine_LoadError);

            foreach (SDocument service in _services.Values)
            {
                if (service.isStartupService)
                    continue;
                service.Subscribe(this, true);
                service.EnableChanged();
                if (service.SType == SDocument.ExprType.Trigger)
                    SubscribeTrigger(service);
                // Subscribed as the events engine subscribes its conditions, so that the condition
                // reads its tags; their changes are no event here: it is tested on its interval.
                ILogicalUnit condition;
                if (_conditions.TryGetValue(service.Name, out condition))
                    condition.Subscribe(this, service, (int)EngineEventTypes.ValueChanged, true);
            }
        }

        private void SubscribeTrigger(SDocument service)
        {
            if (string.IsNullOrEmpty(service.Tag))
                return;
            ITagProperty tag = TagManager.GetRuntimeTagPropertyFromTagName(service.Tag.TrimStart('@'));
            if (tag == null)
                return;
            IEvent ev = CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
            ev.Id = (int)EngineEventTypes.TriggerChanged;
            ev.Info = service;
            _triggers.Add(new KeyValuePair<ITagProperty, IEvent>(tag, ev));
            tag.Subscribe(ev, true, false);
        }

        protected override void Stopping()
        {
            GrpcService.Services.ServicesService.RunServiceEvent -= RunService;
            EventsEngine.AbstractEventEngine.RunService -= RunService;
            lock (_sync)
            {
                foreach (KeyValuePair<ITagProperty, IEvent> trigger in _triggers)
                    trigger.Key.Subscribe(trigger.Value, false, false);
                _triggers.Clear();
                foreach (SDocument service in _services.Values)
                {
                    if (!service.isStartupService)
                        service.Subscribe(this, false);
                }
                foreach (ILogicalUnit condition in _conditions.Values)
                    condition.Subscribe(this, null, (int)EngineEventTypes.ValueChanged, false);
                _services.Clear();
                _logics.Clear();
                _conditions.Clear();
                _nextRun.Clear();
                if (_compiler != null)
                {
                    _compiler.Dispose();
                    _compiler = null;
                }
            }
            base.Stopping();
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Service, StringTable.SEngine_EndExecution);
        }

        protected override void Reloading()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Service, string.Format(StringTable.ReloadingEngine, EngineName));
            base.Reloading();
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Service, string.Format(StringTable.ReloadedEngine, EngineName));
        }

        public override void OnEvent(IEvent ev)
        {
            lock (_sync)
            {
                switch ((EngineEventTypes)ev.Id)
                {
                    case EngineEventTypes.EnableChanged:
                        // SDocument.Subscribe gives its enable expression the info { null, document }.
                        object[] info = ev.Info as object[];
                        SDocument document = info != null && info.Length > 1 ? info[1] as SDocument : null;
                        if (document != null)
                            document.EnableChanged();
                        break;
                    case EngineEventTypes.TriggerChanged:
                        SDocument service = ev.Info as SDocument;
                        if (service != null && IsEnabled(service))
                            Execute(service);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs the services asked for by name, then each Condition service whose interval has
        /// passed and whose condition holds.
        /// </summary>
        public override void ProcessTasks()
        {
            lock (_sync)
            {
                base.ProcessTasks();
                if (s_ePause != EnginePauseState.Running && s_pausedEngines.Contains(EngineName))
                    return;

                string name;
                while (_requested.TryDequeue(out name))
                {
                    SDocument requested;
                    if (_services.TryGetValue(name, out requested) && (requested.isStartupService || IsEnabled(requested)))
                        Execute(requested);
                }

                DateTime now = DateTime.Now;
                foreach (KeyValuePair<string, ILogicalUnit> condition in _conditions)
                {
                    if (now < _nextRun[condition.Key])
                        continue;
                    SDocument service = _services[condition.Key];
                    _nextRun[condition.Key] = now.AddMilliseconds(service.Interval);
                    if (IsEnabled(service) && condition.Value.Execute<bool>(null))
                        Execute(service);
                }
            }
        }

        private static bool IsEnabled(SDocument service)
        {
            bool enabled;
            return bool.TryParse(service.Enable, out enabled) && enabled;
        }

        private void Execute(SDocument service)
        {
            ILogicalUnit logic;
            if (_logics.TryGetValue(service.Name, out logic))
                logic.Execute(null);
        }
    }
}
