using System;
using System.Runtime.Serialization;

using Kernel.Logic;
using Kernel.Tag;
using Kernel.Messages;
using ConfigSuite.Internationalization;

namespace EventsEditor.EventKernel
{
    /// <summary>
    /// Contract name and namespace are fixed here so stored events keep deserializing even if the
    /// CLR type or namespace is renamed.
    /// </summary>
    [DataContract(Name = "EventTagTrigger", Namespace = "EventsEditor.EventKernel")]
    public class EventTagTrigger : AbstractEvent, IEventTagTrigger
    {
        #region Constructor

        public EventTagTrigger() : base()
        {
            // The GUID is assigned in the constructor, so a deserialized instance keeps whatever
            // Id its base class restores.
            InitLocal();
            Id = Guid.NewGuid();
        }

        #endregion
        #region Proprietes IEvent Implementé

        public override EnumEventType Type
        {
            get { return EnumEventType.Trigger; }
        }

        public override string StringType
        {
            get { return StringTable.ListEvent_ComboTrigger; }
        }

        #endregion
        #region Constructor IDisposable

        private bool m_Disposed = false;

        protected override void Dispose(bool disposing)
        {
            // Guards against a second Dispose call disposing the expression twice or calling the
            // base class again.
            if (m_Disposed == true)
            {
                return;
            }

            if (disposing)
            {
                // Member Delete
                m_TagTrigger = null;

                if (m_TagTriggerExpression != null)
                {
                    m_TagTriggerExpression.Dispose();
                    m_TagTriggerExpression = null;
                }
            }

            // The base class is disposed after the local members, and the flag is only set once
            // that call returns.
            base.Dispose(disposing);

            m_Disposed = true;
        }
        #endregion

        #region Serialisation Functions


        protected void InitLocal()
        {
        }

        #endregion

        #region Proprietes IEventTagTriggerInput Implementé

        // Trigger quand un tag est affecté sur une image n'importe laquelle
        [DataMember(Name = "TagTrigger")]
        private string m_TagTrigger = null;

        // Trigger quand un tag est affecté sur une image n'importe laquelle
        [IgnoreDataMember]
        public string TagTriggerInput
        {
            get
            {
                return m_TagTrigger;
            }
        }

        // Retourne le tag input séparé d'un @ si necessaires.
        [IgnoreDataMember]
        public string TagTrigger
        {
            get
            {
                // A null stored tag yields an empty string rather than null, so callers can
                // compare or concatenate without a null check.
                if(m_TagTrigger != null)
                {
                    // Si le tag commence par @ on retourne le tag complet
                    // Le tag est de type TagDescr et fait reférence a un descripteur.
                    if (m_TagTrigger.StartsWith('@'))
                    {
                        return m_TagTrigger;
                    }
                    
                    // Si le tag ne commence pas par @ alors 
                    // on considère que le tag est TagClass et non pas TagDescr
                    return "@" + m_TagTrigger;
                }
                return "";
            }
            // The setter stores the raw value, so TagTriggerInput returns exactly what was set,
            // without the '@' prefix that the getter adds.
            set
            {
                m_TagTrigger = value;
            }
        }

        // Expression logique a réaliser sur les tags se trouvant dans l'image.
        // Si les tags ne match pas alors l'action n'est pas réalisé même si
        // le "tag trigger" est présent
        [DataMember(Name = "TagTriggerExpression")]
        ILogicalExpr m_TagTriggerExpression = null;

        // Expression logique a réaliser sur les tags se trouvant dans l'image.
        // Si les tags ne match pas alors l'action n'est pas réalisé même si
        // le "tag trigger" est présent
        public ILogicalExpr TagTriggerExpression
        {
            get
            {
                return m_TagTriggerExpression;
            }
            set
            {
                m_TagTriggerExpression = value;
            }
        }

        #endregion

        #region Function public


        // retours l'editeur task associé au mot clé qui est demandé
        public override EditorReference GetEditorReference()
        {
            // The reference pairs this event's Id with the enum name "Trigger" taken from Type.
            return new EventsEditorReference(Id, Type.ToString());
        }


        #endregion
    }
}
