/*
 * Keeps a tag name and a value, and keeps the code of a GLogic in step with them as a statement of
 * the form "Tag = value;". Setting Tag or Value raises PropertyChanging, unless InUndoRedo is set,
 * and then PropertyChanged. It then calls UpdateLogic, which rewrites the code and raises
 * PropertyChanged for Logic. GetCodeValue decides how the value is written into that statement.
 * The register methods subscribe each handler method at most once.
 */
using Kernel.Logic;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Only _tag, _value and _logic are data members, so ShowTagPicker and InUndoRedo are not
    /// serialized.
    /// </summary>
    [DataContract(Name = "TagToSet")]
    public class TagToSet : ICloneable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        [DataMember(Name = "Tag")]
        private string _tag;
        public string Tag
        {
            get => _tag;
            set
            {
                if (_tag != value)
                {
                    if (!InUndoRedo)
                        SetChanging("Tag");
                    _tag = value;
                    OnPropertyChanged("Tag");
                    UpdateLogic();
                }
            }
        }

        [DataMember(Name = "Value")]
        private string _value;
        public string Value
        {
            get => _value;
            set
            {
                if (_value != value)
                {
                    // A new value equal to the current Tag is ignored: Value keeps its old content
                    // and no event is raised.
                    if (value != Tag)
                    {
                        if (!InUndoRedo)
                            SetChanging("Value");
                        _value = value;
                        OnPropertyChanged("Value");
                        UpdateLogic();
                    }
                }
            }
        }

        [DataMember(Name = "Logic")]
        private GLogic _logic;
        public GLogic Logic
        {
            get => _logic;
            // Assigning Logic does not rebuild its code; the next change to Tag or Value, or a
            // call to UpdateLogic, overwrites Code.
            set
            {
                _logic = value;
                OnPropertyChanged("Logic");
            }
        }

        public void UpdateLogic()
        {
            // Creates the GLogic on demand, so a null _logic is never dereferenced here.
            if (_logic == null)
            {
                _logic = new GLogic();
            }
            // For example, Tag "Speed" with Value "5" gives the code "Speed = 5;". An empty or
            // null Tag clears the code.
            if (!string.IsNullOrEmpty(Tag))
                _logic.Code = $"{Tag} = {GetCodeValue()};";
            else
                _logic.Code = "";
            OnPropertyChanged("Logic");
        }

        public string GetCodeValue()
        {
            string value;
            // A single trimmed token starting with '@' or '#' is kept as is, for example " @x "
            // becomes "@x". "@a b" contains a space, so it skips this branch and falls through to
            // the checks below.
            if (!Value.Trim().Contains(" "))
            {
                if (Value.Trim().StartsWith("@"))
                {
                    value = Value.Trim();
                    return value;
                }
                if (Value.Trim().StartsWith("#"))
                {
                    value = Value.Trim();
                    return value;
                }
            }
            // Inner spaces are removed before parsing with the invariant culture, so "1 000.5"
            // becomes 1000.5 and is emitted unquoted. Commas are not accepted as group separators
            // here.
            if (double.TryParse(Value.Replace(" ", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out double _))
            {
                value = Value.Replace(" ", "");
                return value;
            }
            // Anything else becomes a quoted string. An empty Value also fails to parse and gives
            // "\"\"", so a new TagToSet("A") produces the code A = "";.
            value = "\"" + Value.Trim() + "\"";
            return value;
        }

        private Visibility _showTagPicker;
        public Visibility ShowTagPicker
        {
            get => _showTagPicker;
            set
            {
                _showTagPicker = value;
                OnPropertyChanged("ShowTagPicker");
            }
        }

        public bool InUndoRedo
        {
            get => _inUndoRedo;
            set
            {
                _inUndoRedo = value;
            }
        }
        private bool _inUndoRedo;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Does nothing while LogicalCompiler.ValidatingApplication is true.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication) { return; }
            if (PropertyChanged != null)
            {
                Delegate[] invocationList = PropertyChanged.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate @delegate = invocationList[i];
                    // Matches on Method only, not Target, so a handler with the same method on a
                    // different instance is also removed before the new one is added.
                    if (@delegate.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)@delegate;
                    }
                }
            }
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Removes every subscribed delegate whose method equals handler.Method, whatever its
            // target.
            if (PropertyChanged != null) //if this event is null, the object is already unregistered
            {
                Delegate[] invocationList = PropertyChanged.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate @delegate = invocationList[i];
                    if (@delegate.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)@delegate;
                    }
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// The Tag and Value setters call this before the field changes, so listeners still see the
        /// old value.
        /// </summary>
        protected void SetChanging(string prop)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(prop));
            }
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication) { return; }
            if (PropertyChanging != null)
            {
                Delegate[] invocationList = PropertyChanging.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate @delegate = invocationList[i];
                    if (@delegate.Method == handler.Method)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)@delegate;
                    }
                }
            }
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging != null)
            {
                Delegate[] invocationList = PropertyChanging.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate @delegate = invocationList[i];
                    if (@delegate.Method == handler.Method)
                    {
                        PropertyChanging -= (PropertyChangingEventHandler)@delegate;
                    }
                }
            }
        }

        public TagToSet() { _tag = ""; _value = ""; _showTagPicker = Visibility.Collapsed; UpdateLogic(); }

        /// <summary>
        /// The field is assigned directly, so no change events are raised during construction.
        /// </summary>
        public TagToSet(string tag) { _tag = ""; _value = ""; _showTagPicker = Visibility.Collapsed; _tag = tag; UpdateLogic(); }

        public TagToSet(string tag, string value) { _tag = ""; _value = ""; _showTagPicker = Visibility.Collapsed; _tag = tag; _value = value; UpdateLogic(); }

        public object Clone()
        {
            // The parameterless constructor builds Logic from empty fields. The initializer then
            // sets the fields without going through the setters, so the clone's Logic code stays
            // empty until UpdateLogic runs. Handlers, Logic, ShowTagPicker and InUndoRedo are not
            // carried over.
            return new TagToSet()
            {
                _tag = _tag,
                _value = _value
            };
        }
    }
}
