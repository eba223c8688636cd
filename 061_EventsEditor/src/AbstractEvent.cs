/*
 * Holds the state shared by every editor event: serialized settings, plus two runtime-only strings
 * for the trigger value and the action. Concrete subclasses supply the event type and its text
 * form. Fields marked as data members are the ones the data contract serializer writes and reads;
 * the trigger value and action text are not among them. Dispose clears most reference fields once
 * and ignores later calls.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;

namespace EventsEditor
{
    [DataContract(Name = "AbstractEvent", Namespace = "EventsEditor")]
    public abstract class AbstractEvent : IEvent, ITypeString, IReferencedObject, IDisposable
    {
        /// <summary>
        /// Not a data member, so it is lost on serialization; it is read through TriggerValue,
        /// which turns null into an empty string.
        /// </summary>
        private string InterpreterTag;
        /// <summary>
        /// Also runtime-only; it is exposed as TriggerAction with no null substitution.
        /// </summary>
        private string action_To_Perform;

        /// <summary>
        /// Hiding the backing fields in the debugger leaves only the matching public properties
        /// visible there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "ActionTypeIndex")]
        private int ActionTypeIndex_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "ActionType")]
        private string ActionType_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "Enable")]
        private string Enable_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "Expression")]
        private string Expression_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "LogicalExpression")]
        private ILogicalUnit LogicalExpression_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "ErrorMessageExpression")]
        private string ErrorMessageExpression_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "HasErrorExpression")]
        private bool HasErrorExpression_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "Service")]
        private string Service_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "Guid")]
        private Guid Id_;

        [DataMember(Name = "Alias")]
        private string Alias_;

        [DataMember(Name = "DeadBand")]
        private double dead_band_;

        [DataMember(Name = "OldTriggerValue")]
        private double old_trigger_value_;

        /// <summary>
        /// Guards Dispose(bool) so that the clearing runs at most once.
        /// </summary>
        private bool disposed_ = false;

        /// <summary>
        /// Static, so it is shared by all events; here it is read only through IsInstanceUnset and
        /// GetInstance.
        /// </summary>
        private static AbstractEvent relateEvent_;

        protected AbstractEvent()
        {
            // The data contract serializer does not run constructors when it rebuilds an object,
            // so -1 applies only to events created in code. Deserialized events keep their stored
            // index.
            ActionTypeIndex_ = -1;
        }

        public string Alias
        {
            get => Alias_;
            set => Alias_ = value;
        }

        public string Enable
        {
            get => Enable_;
            set => Enable_ = value;
        }

        public int ActionTypeIndex
        {
            get => ActionTypeIndex_;
            set => ActionTypeIndex_ = value;
        }

        public string ActionType
        {
            get => ActionType_;
            set => ActionType_ = value;
        }

        public double DeadBand
        {
            get => dead_band_;
            set => dead_band_ = value;
        }

        public double OldTriggerValue
        {
            get => old_trigger_value_;
            set => old_trigger_value_ = value;
        }

        public string Expression
        {
            get => Expression_;
            set => Expression_ = value;
        }

        public ILogicalUnit LogicalExpression
        {
            get => LogicalExpression_;
            set => LogicalExpression_ = value;
        }

        public string ErrorMessageExpression
        {
            get => ErrorMessageExpression_;
            set => ErrorMessageExpression_ = value;
        }

        public bool HasErrorExpression
        {
            get => HasErrorExpression_;
            set => HasErrorExpression_ = value;
        }

        public string Service
        {
            get => Service_;
            set => Service_ = value;
        }

        public Guid Id
        {
            get => Id_;
            set => Id_ = value;
        }

        public string TriggerValue
        {
            // Returns "" rather than null, including after Dispose has cleared the field.
            get => InterpreterTag ?? "";
            set => InterpreterTag = value;
        }

        public string TriggerAction
        {
            get => action_To_Perform;
            set => action_To_Perform = value;
        }

        public abstract EnumEventType Type
        {
            get;
        }

        public abstract string StringType
        {
            get;
        }

        /// <summary>
        /// Base events have no editor reference; a subclass may override this to return one.
        /// </summary>
        public virtual EditorReference GetEditorReference() => null;

        public void Dispose()
        {
            Dispose(true);
            // Keeps any finalizer that a subclass declares from running after explicit disposal.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed_)
                return;

            // Fields are cleared only on the Dispose() path. LogicalExpression, the index, the
            // error flag, the dead band and the old trigger value keep their values.
            if (disposing)
            {
                action_To_Perform = null;
                InterpreterTag = null;
                Service_ = null;
                ActionType_ = null;
                Enable_ = null;
                Expression_ = null;
                Id_ = Guid.Empty;
                ErrorMessageExpression_ = null;
                Alias_ = null;
            }

            disposed_ = true;
        }

        /// <summary>
        /// True while the shared static event field is null.
        /// </summary>
        internal static bool IsInstanceUnset() => relateEvent_ == null;

        internal static AbstractEvent GetInstance() => relateEvent_;
    }
}
