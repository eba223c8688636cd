/*
 * Declares what an event engine exposes: its current event, an optional document, condition
 * checking, execution, subscription to a kernel engine, logic attachment and stopping.
 */
using Editors;
using EventsEditor;

namespace EventsEngine {
    public interface IEventEngine {
        IEvent CurrentEvent { get; }
        /// <summary>
        /// Nullable, so callers must handle an engine that has no document.
        /// </summary>
        IDocument? Document { get; }
        EnumEventType GetType { get; }
        string ReasonExecuted { get; }
        void EnableChanged();
        bool CheckCondition();
        void Execute();
        void Subscribe(Kernel.Engine.IEngine eng, object? data, int id, bool activate);
        void AddLogics();
        void RemoveLogics();
        void StopEngine();
        void LogDebug();
    }
}
