/*
 * Wraps an EventsHeaderProperties object so that a change to its Enable value raises
 * PropertyChanging before the update and PropertyChanged after it, with the logic refresh in
 * between. Subscribers are kept in delegate fields that are updated by lock-free compare-and-swap
 * loops. The Register helpers first drop any handler with the same method, so a repeated
 * registration leaves a single copy. View must be assigned before Enable is set, because the
 * setter reads the view's document to compute the group name. Disposal releases the header
 * properties and clears the view.
 */
using System;
using System.ComponentModel;
using System.Threading;
using EventsEditor.EventKernel;
using Kernel.Logic;

namespace EventsEditor.Controls
{
    public class EventsHeaderWrapper : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        private EventsView _view;
        /// <summary>
        /// Owned by this wrapper: Dispose disposes it and sets it to null, after which
        /// HeaderProperties returns null.
        /// </summary>
        private EventsHeaderProperties _headerProperties = new EventsHeaderProperties();
        public EventsHeaderProperties HeaderProperties => _headerProperties;

        private bool disposed = false;

        #region Properties
        /// <summary>
        /// Gets or sets the Enable string.
        /// After the value has changed, UpdateEnableLogic is called with the compiled group name of the view's document.
        /// </summary>
        public string Enable
        {
            get {return _headerProperties.Enable;}
            set
            {
                // An equal value returns before any event, so assigning the same string twice
                // raises nothing and does not recompute the logic.
                if (_headerProperties.Enable == value) return;
                SetChanging("Enable");
                _headerProperties.Enable = value;
                // Runs after the new value is stored and before PropertyChanged, so
                // PropertyChanged handlers see the refreshed logic; View, its Document and the
                // Document's Editor must be non-null here.
                _headerProperties.UpdateEnableLogic(Kernel.Helpers.Paths.ReturnCompiledGroupName(View.Document.FullName, View.Document.Editor.DocDirectory));
                NotifyChanged("Enable");
            }
        }

        public EventsView View
        {
            get { return _view; }
            set
            {
                _view = value;
            }
        }
        #endregion

        #region Public Constructor
        public EventsHeaderWrapper()
        {
            if (_headerProperties == null) _headerProperties = new EventsHeaderProperties();
        }
        #endregion

        #region Implementation of INotifyPropertyChanged

        private PropertyChangingEventHandler propertyChangingEvent;
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler origHandler, newHandler;
                // Compare-and-swap loop: if another thread replaced the handler field between the
                // read and CompareExchange, the returned value differs from origHandler, and the
                // combine is retried on the fresh list, so no concurrent subscription is lost.
                do
                {
                    origHandler = propertyChangingEvent;
                    newHandler = (PropertyChangingEventHandler)Delegate.Combine(origHandler, value);
                }
                while (origHandler != Interlocked.CompareExchange(ref propertyChangingEvent, newHandler, origHandler));
            }
            remove
            {
                PropertyChangingEventHandler origHandler, newHandler;
                // Same retry loop as add; Delegate.Remove drops the last matching occurrence, and
                // removing the only remaining handler leaves the field null.
                do
                {
                    origHandler = propertyChangingEvent;
                    newHandler = (PropertyChangingEventHandler)Delegate.Remove(origHandler, value);
                }
                while (origHandler != Interlocked.CompareExchange(ref propertyChangingEvent, newHandler, origHandler));
            }
        }
        
        /// <summary>
        /// Raise the PropertyChanging event
        /// </summary>
        /// <param name="name">property name</param>
        protected void SetChanging(string name)
        {
            if(propertyChangingEvent != null)
            {
                propertyChangingEvent(this, new PropertyChangingEventArgs(name));
            }
        }

        private PropertyChangedEventHandler propertyChangedEvent;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler origHandler, newHandler;
                do
                {
                    origHandler = propertyChangedEvent;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(origHandler, value);
                }
                while (origHandler != Interlocked.CompareExchange(ref propertyChangedEvent, newHandler, origHandler));
            }
            remove
            {
                PropertyChangedEventHandler origHandler, newHandler;
                do
                {
                    origHandler = propertyChangedEvent;
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(origHandler, value);
                }
                while (origHandler != Interlocked.CompareExchange(ref propertyChangedEvent, newHandler, origHandler));
            }
        }

        private void NotifyChanged(string e)
        {
            if (propertyChangedEvent != null)
            {
                propertyChangedEvent(this, new PropertyChangedEventArgs(e));
            }
        }

        /// <summary>
        /// Register a handler for the PropertyChanging event.  This ensures that only one copy of a handler gets registered,
        /// in order to prevent multiple event firings on change.
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // While this flag is set, the handler is not attached at all, and existing copies are
            // left in place.
            if (LogicalCompiler.ValidatingApplication) return;
            if (propertyChangingEvent != null)
            {
                // Clearing matching entries first means that calling this twice with the same
                // method still leaves exactly one subscription.
                UnregisterOnPropertyChanging(handler);
            }
            PropertyChanging += handler;
        }

        /// <summary>
        /// Unregister handler(s) for the PropertyChanging event. Iterate through the list and remove all copies of the event
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if(propertyChangingEvent == null) return;
            var invocationList = propertyChangingEvent.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                var oldHandler = invocationList[i];
                // Matching uses only Method, not Target, so a handler for the same method bound to
                // another object is removed too. Example: if the list holds two entries of the
                // same method, both are removed, because the array from GetInvocationList is a
                // snapshot that the removals do not change.
                if (oldHandler.Method != handler.Method) continue;
                PropertyChanging -= (PropertyChangingEventHandler) oldHandler;
            }
        }

        /// <summary>
        /// Register a handler for the PropertyChanged event, avoiding duplicate registrations of the handler.
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;
            if (propertyChangedEvent != null)
            {
                UnregisterOnPropertyChanged(handler);
            }
            PropertyChanged += handler;
        }

        /// <summary>
        /// Mirrors UnregisterOnPropertyChanging for PropertyChanged, removing every entry whose
        /// Method equals the given handler's, whatever its target.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (propertyChangedEvent == null) return;
            var invocationList = propertyChangedEvent.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                var oldHandler = invocationList[i];
                if (oldHandler.Method != handler.Method) continue;
                PropertyChanged -= (PropertyChangedEventHandler)oldHandler;
            }
        }
        #endregion

        #region Implementation of IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the header properties are disposed at most once.
            if (disposed) return;
            // Managed members are released only on the explicit Dispose path, where disposing is
            // true.
            if (disposing)
            {
                if (_headerProperties != null)
                {
                    _headerProperties.Dispose();
                    _headerProperties = null;
                }
                _view = null;
            }
            disposed = true;
        }

        #endregion
    }
}
