/*
 * Holds one image/value pair with an index and reports changes through property-changing and
 * property-changed events. The Image and Value setters raise PropertyChanging before a real change
 * and PropertyChanged after it. WriteValue sends an edit through CanAddValue handlers that may
 * veto it, and a veto shows up as an error through the IDataErrorInfo indexer. Handlers live in
 * delegate fields updated without locks. The Register methods replace any handler with the same
 * method, so repeated registration does not stack.
 */
using ConfigSuite.Internationalization;
using Kernel.Logic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.Serialization;
namespace WPFHelpers.Controls
{
    [DataContract(Name = "DynamicImagesColumns", Namespace = "Graphics.Dialogs")]
    public partial class DynamicImagesColumns : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDataErrorInfo, IDisposable
    {
        public const string DefaultImageValue = "_default_";
        /// <summary>
        /// Only Image, Value and Index are serialized. DataContractSerializer does not run the
        /// constructor, so after deserialization _writevalue is null and the flags are false rather
        /// than the constructor's values.
        /// </summary>
        [DataMember(Name = "Image")]
        private string _image;
        [DataMember(Name = "Value")]
        private string _value;
        private string _writevalue;
        /// <summary>
        /// Set when the last CanAddValue check rejected a WriteValue, and read by the indexer to
        /// report an error; with no handler registered it keeps whatever value it last had.
        /// </summary>
        private bool byncolumnvalue;
        /// <summary>
        /// When true, Image and Value changes skip PropertyChanging but still raise
        /// PropertyChanged, so PropertyChanging listeners see nothing applied in this mode.
        /// </summary>
        private bool _inundoredo;
        private int _index;

        private PropertyChangedEventHandler PropertyChangedEvent;
        private PropertyChangingEventHandler PropertyChangingEvent;
        public delegate bool CanAddValueHandler(DynamicImagesColumns column);

        private CanAddValueHandler _canAddValueEvent;

        public DynamicImagesColumns()
        {
            _image = "";
            _value = "";
            _writevalue = "";
            // -1 marks a column that has no index assigned yet.
            _index = -1;
        }

        public bool InUndoRedo
        {
            get
            { return _inundoredo; }
            set
            { _inundoredo = value; }
        }

        public string Image
        {
            set
            {
                // Assigning an equal string returns without any event, so writing the same text
                // twice notifies only once.
                if (_image != value)
                {
                    // PropertyChanging fires before the field is overwritten so its handlers can
                    // still read the old value.
                    if (!InUndoRedo)
                        SetChanging("Image");
                    _image = value;
                    OnPropertyChanged("Image");
                }
            }
            get
            {
                return _image;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    if (!InUndoRedo)
                        SetChanging("Value");
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public string WriteValue
        {
            get
            {
                return _writevalue;
            }
            set
            {
                _writevalue = value;
                // A multicast delegate returns only the last handler's result, so that handler
                // alone decides the veto. Example: it returns false, the flag becomes true, the
                // setter returns, and Value keeps its old text while _writevalue holds the
                // rejected one.
                if (_canAddValueEvent != null)
                {
                    byncolumnvalue = !_canAddValueEvent(this);
                }
                if (byncolumnvalue)
                {
                    return;
                }

                // An accepted write goes through the Value setter, so events fire only if the text
                // actually differs.
                Value = _writevalue;
            }
        }

        [DataMember(Name = "Index")]
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        /// <summary>
        /// True only when both Image and Value are null or empty; an image with an empty value
        /// counts as not empty.
        /// </summary>
        public bool IsEmpty()
        {
            if (!string.IsNullOrEmpty(Image))
            {
                return false;
            }
            return string.IsNullOrEmpty(Value);
        }

        /// <summary>
        /// Raises PropertyChanging with the class name instead of a property name to signal a
        /// change to the whole object; unlike the setters it ignores InUndoRedo.
        /// </summary>
        public void SetChangingHelper()
        {
            SetChanging("DynamicImagesColumns");
        }


        private void OnPropertyChanged(string info)
        {
            if (PropertyChangedEvent == null)
                return;

            PropertyChangedEvent(this, new PropertyChangedEventArgs(info));
        }
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While LogicalCompiler.ValidatingApplication is set nothing is attached, so the
            // handler receives no change notices.
            if (LogicalCompiler.ValidatingApplication)
                return;
            // Removing first keeps at most one subscription per handler method. The match is on
            // Method only, so the same method bound to another target is removed too.
            UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChangedEvent == null)
                return;

            // GetInvocationList returns a snapshot array, so removing entries inside the loop does
            // not disturb the iteration.
            foreach (Delegate h in PropertyChangedEvent.GetInvocationList())
            {
                if (h.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)h;
                }
            }
        }

        #region IINPC Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = PropertyChangedEvent;
                PropertyChangedEventHandler assumedHandler;
                // Combine against the current list, then publish with CompareExchange; if another
                // thread changed the field in between, retry with the value it left.
                do
                {
                    assumedHandler = handler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(assumedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedEvent, newHandler, assumedHandler);
                } while (handler != assumedHandler);
            }
            remove
            {
                // Copy to a temporary variable to be thread-safe
                PropertyChangedEventHandler handler = PropertyChangedEvent;
                PropertyChangedEventHandler assumedHandler;
                do
                {
                    assumedHandler = handler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(assumedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedEvent, newHandler, assumedHandler);
                } while (handler != assumedHandler);
            }
        }

        /// <summary>
        /// Same lock-free retry pattern as PropertyChanged.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler handler = PropertyChangingEvent;
                PropertyChangingEventHandler assumedHandler;
                do
                {
                    assumedHandler = handler;
                    PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)Delegate.Combine(assumedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref PropertyChangingEvent, newHandler, assumedHandler);
                } while (handler != assumedHandler);
            }
            remove
            {
                PropertyChangingEventHandler handler = PropertyChangingEvent;
                PropertyChangingEventHandler assumedHandler;
                do
                {
                    assumedHandler = handler;
                    PropertyChangingEventHandler newHandler = (PropertyChangingEventHandler)Delegate.Remove(assumedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref PropertyChangingEvent, newHandler, assumedHandler);
                } while (handler != assumedHandler);
            }
        }

        /// <summary>
        /// The Image and Value setters call this before a change, and callers may raise it
        /// directly; it does not check InUndoRedo itself.
        /// </summary>
        public void SetChanging(string propertyName)
        {
            if (PropertyChangingEvent != null)
                PropertyChangingEvent(this, new PropertyChangingEventArgs(propertyName));
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same rules as RegisterOnPropertyChanged, written inline: skipped during validation,
            // and it replaces any handler with the same method.
            if (LogicalCompiler.ValidatingApplication)
                return;
            if (PropertyChangingEvent != null)
                foreach (Delegate d in PropertyChangingEvent.GetInvocationList())
                {
                    if (d.Method == handler.Method)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)d;
                    }
                }
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChangingEvent != null)
                foreach (Delegate d in PropertyChangingEvent.GetInvocationList())
                {
                    if (d.Method == handler.Method)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)d;
                    }
                }
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The copy has no CanAddValue handlers, so its WriteValue cannot be vetoed and just
            // sets the source's Value again. The source's _writevalue, veto flag, InUndoRedo and
            // handlers are not carried over.
            return new DynamicImagesColumns { Image = this.Image, Value = this.Value, WriteValue = this.Value, Index = this.Index };
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Works as an equality test rather than an ordering: it returns 0 only when Index, Value
        /// and Image all match and 1 otherwise, never a negative number. Example: equal Value and
        /// Image but Index 2 against 3 gives 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            DynamicImagesColumns other = obj as DynamicImagesColumns;
            if (other == null)
                return 1;

            if (other.Index != Index)
                return 1;

            if (!(other.Value.Equals(Value)))
                return 1;

            if (!(other.Image.Equals(Image)))
                return 1;

            return 0;
        }

        /// <summary>
        /// Same lock-free retry pattern as the property events; handler results feed the veto in
        /// WriteValue.
        /// </summary>
        public event CanAddValueHandler CanAddValueEvent
        {
            add
            {
                CanAddValueHandler handler = _canAddValueEvent;
                CanAddValueHandler assumedHandler;
                do
                {
                    assumedHandler = handler;
                    CanAddValueHandler newHandler = (CanAddValueHandler)Delegate.Combine(assumedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _canAddValueEvent, newHandler, assumedHandler);
                } while (handler != assumedHandler);
            }
            remove
            {
                CanAddValueHandler handler = _canAddValueEvent;
                CanAddValueHandler assumedHandler;
                do
                {
                    assumedHandler = handler;
                    CanAddValueHandler newHandler = (CanAddValueHandler)Delegate.Remove(assumedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _canAddValueEvent, newHandler, assumedHandler);
                } while (handler != assumedHandler);
            }
        }
        /// <summary>
        /// Unlike the property-event registrations, this one is not skipped during application
        /// validation.
        /// </summary>
        public void RegisterCanAddValue(CanAddValueHandler handler)
        {
            UnregisterCanAddValue(handler);
            CanAddValueEvent += handler;
        }


        public void UnregisterCanAddValue(CanAddValueHandler handler)
        {
            if (_canAddValueEvent == null)
                return;
            foreach (Delegate d in _canAddValueEvent.GetInvocationList())
            {
                if (d.Method == handler.Method)
                {
                    CanAddValueEvent -= (CanAddValueHandler)d;
                }
            }
        }
        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// No object-level error is ever reported; validation is per column through the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                // Only the WriteValue column can report an error, and only while the last write
                // was vetoed. Every other name gets an empty string, which WPF binding treats as
                // no error.
                if (columnName == "WriteValue")
                {
                    if (byncolumnvalue)
                    {
                        return StringTable.DynamicColError;
                    }
                    return "";
                }
                return "";
            }
        }

        #endregion

        /// <summary>
        /// Clears only the string contents, so IsEmpty then returns true. Registered handlers,
        /// Index and the flags stay as they were.
        /// </summary>
        public void Dispose()
        {
            _image = null;
            _value = null;

            _writevalue = null;
        }
    }
}
