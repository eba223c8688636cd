/*
 * Holds one named property and its value for a row in the tag viewer, and lets a subscriber veto
 * new values. A caller first passes a candidate to ValidateValue, which records the
 * AcceptValueEvent verdict, or true when nobody subscribes. The Value setter then stores the value
 * and raises PropertyChanged only if that recorded verdict is true. The IDataErrorInfo indexer
 * reads the same verdict to report a message for the Value column.
 */
using ConfigSuite.Internationalization;
using Kernel;
using System;
using System.ComponentModel;

namespace Editors.Controls
{
    /// <summary>
    /// Asked before a value typed in the tag viewer is taken; false rejects it.
    /// </summary>
    public delegate bool AcceptValueHandler(TagViewerItem item, object value);

    public class TagViewerItem : INotifyPropertyChanged, IDataErrorInfo
    {
        private string property;
        private object value;
        private bool hasChanged;
        /// <summary>
        /// Verdict of the latest ValidateValue call; it starts true, so values are taken before any
        /// validation runs.
        /// </summary>
        private bool acceptValue;
        private string errorMessage;

        public bool AcceptValue
        {
            get { return acceptValue; }
        }

        public TagViewerItem()
        {
            property = "";
            // A fresh object rather than null, so a new item's Value is non-null.
            value = new object();
            acceptValue = true;
            errorMessage = "";
        }

        public TagViewerItem(string property) : this()
        {
            this.property = property;
        }
        
        public TagViewerItem(string property, Kernel.Tag.ScriptVar value) : this()
        {
            this.property = property;
            this.value = value;
        }
        
        public string Property
        {
            get { return property; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public object Value
        {
            get { return value; }
            set 
            {
                // Relies on ValidateValue having run first. A rejected value is dropped without
                // notice and the previous one stays, while the indexer reports the error.
                if (AcceptValue == true)
                {
                    this.value = value;
                    SetChanged("Value");
                }
            }
        }

        public bool HasChanged
        {
            get { return hasChanged; }
            // The Value setter does not touch this flag; callers set and clear it themselves.
            set { hasChanged = value; } 
        }

        public void ValidateValue(object value)
        {
            if (AcceptValueEvent == null)
            {
                acceptValue = true;
                return;
            }
            acceptValue = AcceptValueEvent(this, value);
        }

        public void SetChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event AcceptValueHandler AcceptValueEvent;

        public string Error
        {
            // Null means no item-level error; only the Value column is checked, in the indexer
            // below.
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                string result = null;

                // Other columns never report an error, and Value reports none when no handler is
                // subscribed.
                if (columnName == "Value")
                {
                    if (AcceptValueEvent != null)
                    {
                        try
                        {
                            if (AcceptValue == false)
                            {
                                result = StringTable.InvalidTagRagerException_Number;
                            }
                        }
                        catch (Exception ex)
                        {
                            result = ex.Message;
                        }
                    }
                }
                return result;
            }
        }
    }
}
