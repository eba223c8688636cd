/*
 * Wraps an event for data binding and keeps its tag trigger text in sync. The constructor checks
 * any existing trigger value, and the TagTrigger setter writes new text to the event, raising
 * changing and changed notifications around the write. A per-item automation id is built from
 * ItemIndex.
 */
using Editors.Controls.Validation;
using EventsEditor.EventKernel;
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace EventsEditor.Controls
{
    internal class EventTagWrapper : WrapperAutomationModel, INotifyPropertyChanged, INotifyPropertyChanging
    {
        public IEvent Event { get { return (IEvent)m_Event; } }
        private object mView = null;
        private Object m_Event;

        public EventTagWrapper(IEvent evt, EventsView view)
        {
            m_Event = evt;
            // Validation runs only when a trigger value is already present.
            if (((IEvent)m_Event).TriggerValue != null)
                this.ValidateTag();
            mView = view;
        }

        public void ValidateTag()
        {
            // If the static check passes, the fuller ValidateScript pass is skipped.
            if (TagsValidationRules.ValidateTag(((IEvent)m_Event).TriggerValue, true))
            {
                return;
            }
            TagsValidationRules TagRuleValidate = new TagsValidationRules();
            TagRuleValidate.ValidateScript(((IEvent)m_Event).TriggerValue, false, true, true);
        }

        public string TagTrigger
        {
            // The getter requires the wrapped event to be an EventTagTrigger; any other event type
            // throws InvalidCastException here.
            get { return ((EventTagTrigger)m_Event).TagTriggerInput; }
            set
            {
                // Null or unchanged text is ignored, so no notification is raised.
                if (value != null && TagTrigger != value)
                {
                    SetChanging("TagTrigger");
                    ((IEventTagTrigger)m_Event).TagTrigger = value;
                    ((IEvent)m_Event).TriggerValue = value;
                    // The dependent EventTrgTxtBlck display is notified before TagTrigger itself.
                    SetChanged("EventTrgTxtBlck");
                    SetChanged("TagTrigger");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void SetChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        private void SetChanging(string name)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(name));
            }
        }

        public string TxtBoxTagTrgAutomationId
        {
            get
            {                
                int Indx;
                Indx = ItemIndex;
                // For example, ItemIndex 3 gives "3TxtBoxTagTrg".
                return Indx.ToString() + "TxtBoxTagTrg";
            }
        }

    }
}
