/*
 * Wraps an IEvent so a view can bind to its service trigger and to the list of service scripts.
 * Setting the trigger writes both Service and TriggerAction on the event, then raises change
 * notifications for the trigger and the action text. UpdateServices reacts to a service rename: it
 * refreshes the list and moves this event to the new name when it used the old one.
 * PropertyChanged and PropertyChanging are kept in private delegate fields that are updated with
 * compare-and-swap loops and raised through SetChanged and SetChanging.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Kernel.Helpers;

namespace EventsEditor.Controls
{
    class EventServiceWrapper : WrapperAutomationModel, INotifyPropertyChanged, INotifyPropertyChanging
    {
        private object mView;
        /// <summary>
        /// Held as object, and every access casts it to IEvent, so those casts rely on the
        /// constructor's IEvent argument.
        /// </summary>
        private object m_Event;

        public IEvent Event
        {
            get { return (IEvent)m_Event; }
        }

        public EventServiceWrapper(IEvent evt, EventsView view)
        {
            mView = view;
            m_Event = evt;
        }
        public bool cantDirty;
        public string EventServiceTrigger
        {
            get
            {
                // A null Service reads as an empty string, so bindings and the setter's comparison
                // never see null.
                if (((IEvent)m_Event).Service == null)
                    return ((string.Empty));

                return ((IEvent)m_Event).Service;
            }
            set
            {
                // Null input counts as empty, so if the current trigger is "" and the value is
                // null, nothing changes and no events fire.
                if (string.Compare(value ?? string.Empty, EventServiceTrigger) == 0)
                    return;
                // PropertyChanging is raised before the event is changed. TriggerAction is then
                // copied through the getter, so a null Service stores "" as the action.
                SetChanging("ServiceTrigger");
                (((IEvent)m_Event)).Service = value;(((IEvent)m_Event)).TriggerAction = (EventServiceTrigger);SetChanged("EventActionTxtBlck");SetChanged("EventServiceTrigger");
            }
        }

        public IList<string> AvailableServices
        {
            get
            {
                IList<string> serviceList = new List<string>();
                // A new list is built and the script files are rescanned on every read, so raising
                // AvailableServices makes bindings fetch a fresh list.
                Paths.GetDocuments(Paths.ServicePath, serviceList, "*.script");
                return serviceList;
            }
        }
        public void UpdateServices(string newName, string oldName)
        {
            if (EventServiceTrigger == oldName)
            {
                // The list is refreshed first, so bound selectors already hold newName when the
                // trigger switches to it.
                SetChanged("AvailableServices");
                EventServiceTrigger = newName;
                // Raised again here because the setter returns without notifying when newName
                // already matches the current trigger.
                SetChanged("EventServiceTrigger");
            }
            else
            {
                // cantDirty is true only while this notification runs, so listeners can tell a
                // refresh on an event that was not using the renamed service.
                cantDirty = true;
                SetChanged("AvailableServices");
                cantDirty = false;
            }
        }
        private PropertyChangedEventHandler mPropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Lock-free subscribe: the combined delegate is stored only if the field still
                // holds the value that was read. Otherwise the loop retries with the value
                // CompareExchange returned.
                PropertyChangedEventHandler expected;
                PropertyChangedEventHandler current = mPropertyChanged;
                do
                {
                    expected = current;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)System.Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref mPropertyChanged, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                PropertyChangedEventHandler expected;
                PropertyChangedEventHandler current = mPropertyChanged;
                do
                {
                    expected = current;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref mPropertyChanged, updated, expected);
                }
                while (current != expected);
            }
        }
        private void SetChanged(string name)
        {
            // With no subscribers, nothing is raised.
            if (mPropertyChanged != null)
                mPropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        private PropertyChangingEventHandler mPropertyChanging;
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler expected;
                PropertyChangingEventHandler current = mPropertyChanging;
                do
                {
                    expected = current;
                    PropertyChangingEventHandler updated = (PropertyChangingEventHandler)System.Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref mPropertyChanging, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                PropertyChangingEventHandler expected;
                PropertyChangingEventHandler current = mPropertyChanging;
                do
                {
                    expected = current;
                    PropertyChangingEventHandler updated = (PropertyChangingEventHandler)System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref mPropertyChanging, updated, expected);
                }
                while (current != expected);
            }
        }
        private void SetChanging(string name)
        {
            if (mPropertyChanging != null)
                mPropertyChanging(this, new PropertyChangingEventArgs(name));
        }
        public string ComboServiceAutomationId
        {
            get
            {
                // The ID is built from the inherited ItemIndex, e.g. 3 gives "3ServicesCombo".
                return ItemIndex.ToString() + "ServicesCombo";
            }
        }
    }
}
