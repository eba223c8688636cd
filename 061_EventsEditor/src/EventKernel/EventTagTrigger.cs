/*
 * Models a serializable trigger-type event that fires on a tag: it stores the raw tag name and a
 * logical expression, and exposes the tag name with an enforced '@' prefix. The constructor
 * registers each instance with BasicXmlSerializer and gives it a fresh Guid. Dispose releases the
 * expression before the base class disposes itself.
 */
using System;
using System.Runtime.Serialization;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Messages;
using ConfigSuite.Internationalization;

namespace EventsEditor.EventKernel
{
    [DataContract(Name = "EventTagTrigger", Namespace = "EventsEditor.EventKernel")]
    public class EventTagTrigger : AbstractEvent, IEventTagTrigger
    {
        [DataMember(Name = "TagTrigger")]
        private string m_TagTrigger;
        [DataMember(Name = "TagTriggerExpression")]
        private ILogicalExpr m_eTagTriggerExpression;

        private bool m_disposed = false;

        public EventTagTrigger()
        {
            BasicXmlSerializer.Instance.Add(this);
            // A new Guid per construction means every instance gets its own Id, and
            // GetEditorReference is built from that Id.
            Id = Guid.NewGuid();

            InitLocal();
        }

        protected void InitLocal()
        {
        }

        public override EnumEventType Type
        {
            get { return EnumEventType.Trigger; }
        }

        public override string StringType
        {
            get
            {
                return StringTable.ListEvent_ComboTrigger;
            }
        }

        /// <summary>
        /// Returns the stored text unchanged, with no '@' added, unlike TagTrigger.
        /// </summary>
        public string TagTriggerInput
        {
            get
            {
                return m_TagTrigger;
            }
        }
        
        public string TagTrigger
        {
            get
            {
                // Null yields an empty string. Otherwise the value gains an '@' only when it lacks
                // one: "Pump1" becomes "@Pump1", "@Pump1" stays as it is, and "" becomes "@".
                if (m_TagTrigger != null)
                {
                    if (!m_TagTrigger.StartsWith('@'))
                    {
                        return "@" + m_TagTrigger;
                    }
                    return m_TagTrigger;
                }
                return "";
            }
            set
            {
                m_TagTrigger = value;
            }
        }

        public ILogicalExpr TagTriggerExpression
        {
            get
            {
                return m_eTagTriggerExpression;
            }
            set
            {
                m_eTagTriggerExpression = value;
            }
        }

        public override EditorReference GetEditorReference()
        {
            return new EventsEditorReference(Id, Type.ToString());
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops, so the expression and the base class
            // are each disposed at most once.
            if (m_disposed)
            {
                return;
            }
            if (disposing)
            {
                m_TagTrigger = null;

                if (m_eTagTriggerExpression != null)
                {
                    m_eTagTriggerExpression.Dispose();
                    m_eTagTriggerExpression = null;
                }
            }

            // The base class is disposed after the local fields are cleared, and on both the
            // disposing and the finalizer path.
            base.Dispose(disposing);

            m_disposed = true;
        }
    }
}
