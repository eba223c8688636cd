/*
 * Defines a condition-type event that carries its trigger twice: as source text and as a
 * logical-expression object. Both are persisted through DataContract serialization. Setting one
 * does not change the other, so callers must keep them in step. Disposal releases the expression
 * and then hands off to the base class.
 */
using ConfigSuite.Internationalization;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace EventsEditor.EventKernel
{
    [DataContract(Name = "EventCondition", Namespace = "EventsEditor.EventKernel")]
    public class EventCondition : AbstractEvent, IEventConditionTrigger
    {
        /// <summary>
        /// The "true" start value applies only to instances made with new. DataContractSerializer
        /// skips field initializers, so a loaded event holds whatever the ConditionTrigger element
        /// supplies.
        /// </summary>
        [DataMember(Name = "ConditionTrigger")]
        private string _conditionTrigger = "true";
        [DataMember(Name = "ConditionTriggerExpression")]
        private ILogicalExpr _conditionTriggerExpression;
        private bool disposed;

        public override EnumEventType Type { get { return EnumEventType.Condition; } }

        public override string StringType { get { return StringTable.ListEvent_ComboCondition; } }

        public string ConditionTrigger
        {
            get
            {
                return this._conditionTrigger;
            }
            set
            {
                this._conditionTrigger = value;
            }
        }

        public ILogicalExpr ConditionTriggerExpression
        {
            get
            {
                return this._conditionTriggerExpression;
            }
            set
            {
                _conditionTriggerExpression = value;
            }
        }
        public override EditorReference GetEditorReference()
        {
            return new EventsEditorReference(this.Id, this.Type.ToString());
        }

        protected override void Dispose(bool disposing)
        {
            // Repeat calls return here, so the expression is disposed at most once and the base
            // Dispose runs only on the first call.
            if (this.disposed)
                return;
            if (disposing)
                this._conditionTrigger = null;
            if (this._conditionTriggerExpression != null)
                this._conditionTriggerExpression.Dispose();
            this._conditionTriggerExpression = null;
            this.disposed = true;
            base.Dispose(disposing);
        }
    }
}
