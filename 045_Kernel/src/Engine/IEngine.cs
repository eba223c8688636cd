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
    }

    /// <summary>
    /// Whether a created event fires on its own or is gathered through the TagManager.
    /// </summary>
    public enum EngEventType
    {
        Simple,             // Um dispara sem passar o TagManager 
        Accumulated,        // Não dispara passa o TagManager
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
