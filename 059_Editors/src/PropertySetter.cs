/*
 * Exposes a wrapper's value as a single Content property and reports changes to it. Writes go
 * through to the wrapper's ContentValue, and any PropertyChanged the wrapper raises is forwarded
 * as a Content change; a failed write also raises one. The setter owns the wrapper: Dispose
 * disposes it and stops further writes and forwarded notifications.
 */
using System;
using System.ComponentModel;

namespace Editors
{
    public class PropertySetter : INotifyPropertyChanged
    {
        private PropertyWrapper _wrapper;
        private PropertyChangedEventHandler _propertyChanged;
        protected bool _disposed = false;

        /// <summary>
        /// Subscribes to the wrapper at once, so wrapper must be non-null.
        /// </summary>
        public PropertySetter(PropertyWrapper wrapper)
        {
            _wrapper = wrapper;
            _wrapper.PropertyChanged += new PropertyChangedEventHandler( wrapper_PropertyChanged );
        }

        public object Content
        {
            get
            {
                return _wrapper.ContentValue;
            }
            // Writes are dropped silently once disposed or when no wrapper is held.
            set
            {
                if (_disposed)
                {
                    return;
                }

                if (_wrapper == null)
                {
                    return;
                }

                // If the wrapper rejects the value, the exception is swallowed and a Content
                // change is raised, so listeners can read back the value the wrapper still holds
                // instead of keeping the rejected one.
                try
                {
                    _wrapper.ContentValue = value;
                }
                catch (Exception)
                {
                    if (_propertyChanged != null)
                    {
                        _propertyChanged(this, new PropertyChangedEventArgs("Content"));
                    }
                }
            }
        }

        /// <summary>
        /// Every wrapper property name is mapped to Content, the one property this class exposes.
        /// </summary>
        private void wrapper_PropertyChanged( object o, PropertyChangedEventArgs e )
        {
            if (_disposed)
            {
                return;
            }

            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs("Content"));
            }
        }

        /// <summary>
        /// Same lock-free compare-and-swap subscription as in DocumentTitle: each add or remove
        /// retries until the field is swapped without interference.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler original = _propertyChanged;
                PropertyChangedEventHandler priorHandler;
                PropertyChangedEventHandler newHandler;

                do
                {
                    priorHandler = original;
                    newHandler = System.Delegate.Combine(priorHandler, value) as PropertyChangedEventHandler;
                    original = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, newHandler, priorHandler);

                } while (original != priorHandler);
            }
            remove
            {
                PropertyChangedEventHandler original = _propertyChanged;
                PropertyChangedEventHandler priorHandler;
                PropertyChangedEventHandler newHandler;

                do
                {
                    priorHandler = original;
                    newHandler = System.Delegate.Remove(priorHandler, value) as PropertyChangedEventHandler;
                    original = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, newHandler, priorHandler);

                } while (original != priorHandler);
            }
        }

        public virtual void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls after the first do nothing. The wrapper is disposed and released only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_wrapper != null)
                    {
                        _wrapper.Dispose();
                        _wrapper = null;
                    }
                }
                _disposed = true;
            }
        }
    }
}
