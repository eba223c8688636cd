/*
 * Abstract base for events whose settings are marked for data-contract serialization, with each
 * subclass supplying its own Type and StringType. TriggerValue and TriggerAction are held in
 * private fields without DataMember, so they sit outside the serialized data. Dispose clears the
 * string fields and resets Id, and a flag makes any later call do nothing.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Kernel;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;

namespace EventsEditor
{
    [DataContract(Name = "AbstractEvent", Namespace = "EventsEditor")]
    public abstract class AbstractEvent : IEvent, ITypeString, IReferencedObject, IDisposable
    {
        public abstract EnumEventType Type { get; }
        public abstract string StringType { get; }

        [DataMember(Name = "Alias")]
        public string Alias { set; get; }

        [DataMember(Name = "Enable")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Enable { set; get; }

        /// <summary>
        /// Backing field for TriggerValue; it can hold null, which the getter hides.
        /// </summary>
        private string _triggerValue;

        /// <summary>
        /// Set by the first Dispose(bool) call so that a later call does nothing.
        /// </summary>
        private bool _disposed;

        [DataMember(Name = "ActionTypeIndex")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int ActionTypeIndex { get; set; }

        [DataMember(Name = "ActionType")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string ActionType { get; set; }

        [DataMember(Name = "DeadBand")]
        public double DeadBand { get; set; }

        [DataMember(Name = "OldTriggerValue")]
        public double OldTriggerValue { get; set; }

        [DataMember(Name = "Expression")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Expression { get; set; }

        [DataMember(Name = "LogicalExpression")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ILogicalUnit LogicalExpression { get; set; }

        [DataMember(Name = "ErrorMessageExpression")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string ErrorMessageExpression { get; set; }

        [DataMember(Name = "HasErrorExpression")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool HasErrorExpression { get; set; }

        [DataMember(Name = "Service")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Service { set; get; }

        [DataMember(Name = "Guid")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Guid Id { set; get; }

        protected AbstractEvent()
        {
            // Starts at -1 rather than 0, so a new event does not point at the first list
            // position.
            ActionTypeIndex = -1;
        }

        public string TriggerValue
        {
            set { _triggerValue = value; }
            // Returns "" in place of null, so a new or disposed event still yields a usable
            // string.
            get { return _triggerValue ?? (""); }
        }

        private string _triggerAction;

        public string TriggerAction
        {
            set { _triggerAction = value; }
            get { return _triggerAction; }
        }

        public virtual EditorReference GetEditorReference()
        {
            // The base returns null; a subclass overrides this to supply an editor reference.
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer call is suppressed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Only a call with true clears fields; a false call just sets the flag.
                if (disposing)
                {
                    _triggerAction = null;
                    _triggerValue = null;
                    Service = null;
                    ActionType = null;
                    Enable = null;
                    Expression = null;
                    // DeadBand, OldTriggerValue, LogicalExpression, HasErrorExpression and
                    // ActionTypeIndex keep their values after Dispose.
                    Id = Guid.Empty;
                    ErrorMessageExpression = null;
                    Alias = null;
                }

                _disposed = true;
            }
        }
    }
}
