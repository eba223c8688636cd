using System.Xml.Serialization;
using Kernel.Tag;

namespace Kernel.Engine
{
    /// <summary>
    /// How an engine is scheduled when started with Run.
    /// </summary>
    public enum EngType
    {
        Timed,              // O tempo em q o motor dispara é fixo
        Threaded,           // O motor será sincronizado por thread
        Passive,            // O motor dispara por eventos.
        LnxThreaded,        // O motor será sincronizado por thread no linux

        // Names the runtime, the viewer and the graphics engine start engines with.
        Runtime = Threaded,
        History = Threaded,
        _PostRun = Threaded,
        Driver = Threaded,
        EngType_Software_Simulator = Threaded,
        SyncInvoke = Threaded,
        Thread = Timed,
        AsynInvoke = Passive,
        Static = Passive,
    }

    /// <summary>
    /// Whether a created event fires on its own or is gathered through the TagManager.
    /// </summary>
    public enum EngEventType
    {
        Simple,             // Um dispara sem passar o TagManager 
        Accumulated,        // Não dispara passa o TagManager

        // Names the engines create their tag value events with.
        TagEvent = Simple,
        ModifyTagMessage = Simple,
        PERIODIC = Simple,
        Local = Simple,
        Interval = Simple,
        TagEventReceived = Simple,
        TAG_CHANGED = Simple,
        Write = Simple,
        ENG_EVENT_UNDEFINED = Simple,
        TAG_CHANGE = Simple,
        Gui = Simple,
        // The names the screens (Graphics) create their events with.
        ASYNC_EVENT = Simple, CHANGE_VALUE = Simple, Change = Simple, CymezaTags = Simple, ET_SINGLETAG = Simple, EngEventTagEvent = Simple, Event = Simple, INTERNAL = Simple, Main = Simple, None = Simple, Normal = Simple, OnOperation = Simple, OneTime = Simple, Publish = Simple, RepaintGraphics = Simple, Tag = Simple, Undefined = Simple, VIEW = Simple, Variable = Simple,
    }

    /// <summary>
    /// Processing engine started with Run and halted with Stop; events are queued with SetEvent and
    /// handled in ProcessEvents.
    /// </summary>
    public interface IEngine
    {
        bool Run(EngType type);
        void Stop();
        bool SetEvent(IEvent ev);

        void ProcessEvents();
        void ProcessTasks();

        void OnEvent(IEvent ev);
        /// <summary>
        /// tagEventType defaults to Asynchronous when not given.
        /// </summary>
        IEvent CreateEvent(EngEventType type, TagEventType tagEventType = TagEventType.Asynchronous);

        // Properties
        bool IsRunning { get; }
        bool Started { get; }
        string EngineName { get; }
        string TrueEngineName { get; }
        bool ListensTagManagerChanges { get; }
        /// <summary>
        /// Paused, then Unpausing, then Running when the engine resumes.
        /// </summary>
        EnginePauseState EnginePauseState { get; }
        IListenerRule ListenerRule { get; }
        bool IsCommEngine();
        bool IsSyncUpdate { get; }
    }

    public interface IGraphicsEngine
    {
        void OpenGraphicInScreen(object oGroupScreen, string sGraphic);
        void CloseGraphicInScreen(object oGroupScreen);
    }

    public enum EnginePauseState
    {
        Paused,                 // O motor está pausado.
        Unpausing,              // O motor está iniciando depois de sair do pause.
        Running,                // O motor está executando o que deve fazer.

    }
}
