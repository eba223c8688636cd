/*
 * Wraps an event object for UI binding. It exposes the event's condition trigger as a string that
 * falls back to "true" and raises PropertyChanging before and PropertyChanged after each real
 * change. Listeners are added and removed through lock-free compare-and-swap loops. It also builds
 * a per-row automation id from the inherited ItemIndex.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace EventsEditor.Controls
{
    class EventConditionWrapper : WrapperAutomationModel, INotifyPropertyChanged, INotifyPropertyChanging
    {
        #region Properties

        private Object mView;
        /// <summary>
        /// Stored as Object and cast on each use, so the constructor's event must also implement
        /// IEventConditionTrigger, or ConditionTrigger throws InvalidCastException.
        /// </summary>
        private Object m_Event;

        #endregion

        #region Ctor

        public IEvent Event
        {
            get { return (IEvent) m_Event; }
        }

        public EventConditionWrapper(IEvent evt, EventsView view)
        {
            mView = view;

            m_Event = evt;
        }

        #endregion

        /// <summary>
        /// To get or set event conditions trigger 
        /// </summary>
        public string ConditionTrigger
        {
            // A null stored trigger reads as "true", so bindings never receive null.
            get
            {
                if (((IEventConditionTrigger) m_Event).ConditionTrigger != null)
                {
                    return ((IEventConditionTrigger) m_Event).ConditionTrigger;
                }

                return "true";
            }
            set
            {
                // Null is ignored rather than stored, so this setter can never clear the trigger
                // back to null.
                if (value == null)
                {
                    return;
                }

                // The compare uses the getter's fallback: with a null stored trigger, setting
                // "true" matches and writes nothing, so the stored value stays null.
                if (value != ConditionTrigger)
                {
                    // Changing is raised before the write, and TriggerValue is then copied from
                    // the getter, which now returns the new non-null value. Both changed
                    // notifications follow, including one for the EventTrgTxtBlck name.
                    SetChanging("ConditionTrigger");
                    ((IEventConditionTrigger) m_Event).ConditionTrigger = value;
                    ((IEvent) m_Event).TriggerValue = ConditionTrigger;
                    SetChanged("EventTrgTxtBlck");
                    SetChanged("ConditionTrigger");
                }
            }
        }
        #region INotifyPropertyChanged Members

        private PropertyChangedEventHandler mPropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler origHandler;
                PropertyChangedEventHandler reg;

                // Snapshot the field, build the combined list, and swap it in only if the field
                // still equals the snapshot. Otherwise another thread changed it in between, so
                // the loop retries with the fresh value.
                while (true)
                {
                    origHandler = mPropertyChanged;
                    reg = (PropertyChangedEventHandler)Delegate.Combine(origHandler, value);

                    if (origHandler == Interlocked.CompareExchange(ref mPropertyChanged, reg, origHandler))
                        break;

                }
            }
            remove
            {
                PropertyChangedEventHandler origHandler;
                PropertyChangedEventHandler unReg;

                while (true)
                {
                    origHandler = mPropertyChanged;
                    // Delegate.Remove returns null once the last handler is removed, and it leaves
                    // the list unchanged if the handler was never added.
                    unReg = (PropertyChangedEventHandler)Delegate.Remove(origHandler, value);

                    if (origHandler == Interlocked.CompareExchange(ref mPropertyChanged, unReg, origHandler))
                        break;

                }
            }
        }

        /// <summary>
        /// Raises the event only when a handler is registered, passing the changed property's name.
        /// </summary>
        private void SetChanged(string name)
        {
            if (mPropertyChanged != null)
            {
                PropertyChangedEventArgs args
                    = new PropertyChangedEventArgs(name);
                mPropertyChanged(this, args);
            }
        }

        #region INotifyPropertyChanging Members

        private PropertyChangingEventHandler mPropertyChanging;
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler origHandler;
                PropertyChangingEventHandler reg;
                while (true)
                {
                    origHandler = mPropertyChanging;
                    reg = (PropertyChangingEventHandler)Delegate.Combine(origHandler, value);

                    if (origHandler == Interlocked.CompareExchange(ref mPropertyChanging, reg, origHandler))
                        break;
                }
            }
            remove
            {
                PropertyChangingEventHandler origHandler;
                PropertyChangingEventHandler unReg;
                while (true)
                {
                    origHandler = mPropertyChanging;
                    unReg = (PropertyChangingEventHandler)Delegate.Remove(origHandler,value);

                    if (origHandler == Interlocked.CompareExchange(ref mPropertyChanging, unReg, origHandler))
                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Mirrors SetChanged for the changing event, and is called before the value is written.
        /// </summary>
        private void SetChanging(string name)
        {
            if (mPropertyChanging != null)
            {
                mPropertyChanging(this,
                    new PropertyChangingEventArgs(name));
            }
        }
        #endregion
        #region Automation Id
        /// <summary>
        /// Automation Id of ConditionTriggerTextBox
        /// </summary>
        public string TxtBoxConditionTrgAutomationId
        {
            get
            {
                // ItemIndex comes from the base class. For example, index 3 gives
                // "3TxtBoxConditionTrg", so each row's text box gets a distinct id.
                int count = ItemIndex;
                return count.ToString() + "TxtBoxConditionTrg";
            }
        }
        #endregion
    }

}
