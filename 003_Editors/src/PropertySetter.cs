/*
 * Exposes a PropertyWrapper's ContentValue as a bindable Content property. Every PropertyChanged
 * event from the wrapper is raised again as a "Content" change, whatever property name it carried.
 * Disposing the setter also disposes the wrapper, so the wrapper must not be used after that.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace Editors
{
    public class PropertySetter : INotifyPropertyChanged
    {
        PropertyWrapper wrapper;

        public PropertySetter(PropertyWrapper wrapper)
        {
            this.wrapper = wrapper;
            wrapper.PropertyChanged += _setter_PropertyChanged;
        }

        public object Content
        {
            get
            {
                return wrapper.ContentValue;
            }
            set
            {
                try
                {
                    wrapper.ContentValue = value;
                }
                catch (Exception)
                {
                    // The exception is swallowed and a Content change is raised, so bound targets
                    // read the wrapper's current value again instead of keeping the rejected
                    // input.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Content"));
                }
            }
        }

        private void _setter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Content"));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // The wrapper is disposed and then set to null, so later reads of Content through
                // it are no longer possible.
                if (wrapper != null)
                {
                    wrapper.Dispose();
                    wrapper = null;
                }
            }

            _disposed = true;
        }
    }
}
