/*
 * Models one chart series as a data-contract object: a name, a brush, a collection of category
 * values, a collection of data values, and the raw semicolon-separated string the data values are
 * parsed from. Each setter raises PropertyChanging before the change and PropertyChanged after it.
 * InUndoRedo, and for most setters RemovingChangingCategory, suppresses only the changing
 * notification. The constructor hooks both collections, and each ChartValue added later gets
 * per-item handlers that pass its changes up as CategoryValues or DataValues notifications.
 * Validation results go into Error and ErrorSerie and are read through the IDataErrorInfo indexer.
 * Dispose removes the hooks and disposes the items.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Media;
using WPFHelpers.Collections;
using WPFHelpers.Converters;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// The data-contract name "Serie" fixes the serialized element name. Only fields marked
    /// DataMember are written, so the notification handlers, the flags and the ErrorSerie text come
    /// back with their default values after deserialization.
    /// </summary>
    [DataContractAttribute(Name = "Serie")]
    public class Serie : INotifyPropertyChanged, INotifyPropertyChanging,
                          IComparable, ICloneable, IDisposable, IDataErrorInfo
    {
        #region auxiliar methods for updating information

        #region auxiliar attributes

        /// <summary>
        /// Serialized under the member name NameSerie and read through NameSerie, which turns null
        /// into an empty string.
        /// </summary>
        [DataMemberAttribute(Name = "NameSerie")]
        private string _name;

        /// <summary>
        /// Read through Color, which replaces null with a black brush on first access.
        /// </summary>
        [DataMemberAttribute(Name = "Color")]
        private Brush _color;

        /// <summary>
        /// Serialized as CategoryValues; its items get CategoryValues_PropertyChanged and
        /// CategoryValues_PropertyChanging when they are added.
        /// </summary>
        [DataMemberAttribute(Name = "CategoryValues")]
        private PHIObservableCollectionWpf<ChartValue> _categories;

        /// <summary>
        /// Serialized as DataValues. It holds one ChartValue per semicolon-separated entry of the
        /// Values string and is rebuilt by the Values setter.
        /// </summary>
        [DataMemberAttribute(Name = "DataValues")]
        private PHIObservableCollectionWpf<ChartValue> _values;

        /// <summary>
        /// Tags Info (with repetitions)
        /// </summary>
        [DataMemberAttribute(Name = "Values")]
        private string _RawValues;

        /// <summary>
        /// Parse messages from the Values setter, one per line with trailing line breaks removed.
        /// Exposed as the Values column of the indexer.
        /// </summary>
        [DataMemberAttribute(Name = "Error")]
        protected string error;

        /// <summary>
        /// Tag-syntax message for NameSerie. It is not serialized, so it is null rather than empty
        /// after deserialization until the name is set again.
        /// </summary>
        private string _err;

        /// <summary>
        /// When true, the Color, NameSerie, DataValues and CategoryValues setters and the
        /// item-changing handlers skip PropertyChanging; PropertyChanged is still raised.
        /// </summary>
        private bool _removingChangingCategory;

        /// <summary>
        /// Backing field of InUndoRedo; not serialized.
        /// </summary>
        private bool _addingItem;

        /// <summary>
        /// Delegate chain behind the PropertyChanged event. It is updated only through the
        /// compare-and-swap accessors and read directly by SetChanged.
        /// </summary>
        private PropertyChangedEventHandler _propertyChangedHandler;

        /// <summary>
        /// Delegate chain behind the PropertyChanging event, read directly by SetChanging.
        /// </summary>
        private PropertyChangingEventHandler _propertyChangingHandler;

        /// <summary>
        /// Makes Dispose(bool) run its cleanup only once.
        /// </summary>
        private bool disposed;

        #endregion auxiliar attributes

        /// <summary>
        /// Creates a new serie
        /// </summary>
        public Serie()
        {
            _name = "";
            _color = Brushes.Black;
            _categories = new PHIObservableCollectionWpf<ChartValue>();
            _values = new PHIObservableCollectionWpf<ChartValue>();
            // Collection-level handlers: any collection change raises the matching series
            // notification, and added items receive per-item handlers, so items added later are
            // tracked too.
            _categories.RegisterOnCollectionChanged(CategoryValues_CollectionChanged);
            _categories.RegisterOnPropertyChanging(CategoryItem_PropertyChanging);
            _values.RegisterOnCollectionChanged(DataValues_CollectionChanged);
            _values.RegisterOnPropertyChanging(DataItem_PropertyChanging);
            // Empty rather than null, so the first assignment of a non-empty string to Values
            // differs from it and gets parsed.
            _RawValues = "";
            error = string.Empty;
            _err = "";
        }

        #region set_methods_for_each_array

        /// <summary>
        /// Get or set values with format: tag-value;tag-value
        /// </summary>
        public string Values
        {
            // Returns the string exactly as last assigned, untrimmed, although comparison and
            // parsing use the trimmed form.
            get
            {
                return _RawValues;
            }

            set
            {
                // When the trimmed value equals the stored string, nothing is parsed and no
                // notification fires.
                if (value.Trim().CompareTo(_RawValues) != 0)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("Values");
                    }

                    StringBuilder error = new StringBuilder();
                    string error_2 = "";
                    double number = 0;
                    // Entries are split on ';' only, and an empty string yields a single empty
                    // entry.
                    string[] data = value.Trim().Split(';');

                    // Clearing raises DataValues_CollectionChanged, and so a DataValues
                    // notification, before any entry is re-added.
                    DataValues.Clear();
                    Error = "";

                    foreach (string tagpickerTemp in data)
                    {
                        // Validation runs only outside undo/redo; during a replay the entries are
                        // added unchecked and Error stays empty.
                        if (!InUndoRedo)
                        {
                            // An entry starting with '@' is checked as a tag-picker name; any
                            // other entry must be accepted by ParserHelper as a double. Either
                            // failure formats the invalid-tag message with the entry and this
                            // series' name.
                            if (tagpickerTemp.Trim().StartsWith('@'.ToString()))
                            {
                                if (!Kernel.Tag.TagManager.IsValidTagPickerTagName(tagpickerTemp, true))
                                {
                                    error_2 = string.Format(StringTable.Graphics_Chart_InvalidTagInSerie, tagpickerTemp, _name);
                                }
                            }
                            else if (!ParserHelper.TryToConvertStringToDouble(tagpickerTemp, out number))
                            {
                                error_2 = string.Format(StringTable.Graphics_Chart_InvalidTagInSerie, tagpickerTemp, _name);
                            }
                        }

                        if (!string.IsNullOrEmpty(error_2))
                        {
                            error.AppendLine(error_2);
                        }

                        // Every entry, valid or not, becomes a ChartValue, so DataValues holds one
                        // item per entry. Each Add also goes through DataValues_CollectionChanged,
                        // which attaches the item handlers.
                        DataValues.Add(new Editors.PropertyObjects.ChartValue(tagpickerTemp));
                    }

                    Error = error.ToString();

                    // AppendLine leaves a trailing line break. This loop strips every trailing
                    // '\r' and '\n', and each pass assigns Error again.
                    while (Error.EndsWith("\n") || Error.EndsWith("\r"))
                    {
                        Error = Error.Substring(0, Error.Length - 1);
                    }

                    if (!string.IsNullOrEmpty(Error))
                    {
                        // A non-empty message is also written to the log as a warning.
                        Logger.Log(LogLevel.MessageSeverity.Warning, Error);
                    }

                    // Stored after DataValues is rebuilt, so handlers that react to the collection
                    // notifications still see the old raw string.
                    _RawValues = value;

                    // Raised even during undo/redo, unlike the SetChanging call above.
                    SetChanged("Values");
                }
            }
        }

        /// <summary>
        /// Get or sets series name
        /// </summary>
        public string NameSerie
        {
            get
            {
                // Null, as after deserialization without a name or after Dispose, is turned into
                // an empty string and stored.
                if (_name == null)
                {
                    _name = "";
                }

                return _name;
            }

            set
            {
                if (_name != value)
                {
                    if (!(InUndoRedo || RemovingChangingCategory))
                    {
                        SetChanging("NameSerie");
                    }

                    // Only names that contain '@' are checked as tag expressions, so a plain text
                    // name never sets ErrorSerie. A plain text name clears an earlier
                    // ErrorSerie.
                    if (!InUndoRedo && !value.Contains('@'.ToString()))
                    {
                        ErrorSerie = "";
                    }

                    // For example, "@A;@B" is split into "@A" and "@B". The first part that fails
                    // IsValidTagPickerTagName sets the syntax message and stops the loop;
                    // otherwise ErrorSerie ends empty.
                    if (!InUndoRedo && value.Contains('@'.ToString()))
                    {
                        string[] tags = value.Split(';');

                        // Test validation macros syntax
                        ErrorSerie = "";

                        foreach (string tag in tags)
                        {
                           if (!Kernel.Tag.TagManager.IsValidTagPickerTagName(tag, true))
                           {
                              ErrorSerie = StringTable.tpErrorSintax;

                              break;
                           }
                        }
                    }

                    // The name is stored even when it is invalid; the error only flags it.
                    _name = value;

                    SetChanged("NameSerie");
                }
            }
        }

        /// <summary>
        /// Get or sets if it's removing a category (in this case an attribute change don't trigger interface update)
        /// </summary>
        public bool RemovingChangingCategory
        {
            get
            {
                return _removingChangingCategory;
            }

            set
            {
                // Plain flag: setting it raises no notification and touches no items.
                _removingChangingCategory = value;
            }
        }

        /// <summary>
        /// Flag to indicate that this is being changed in response to an undo or redo operation.
        /// Gets or sets <see cref="_addingItem"/>.<br/><br/>
        /// *NOTE: This is used locally to prevent infinite recursion and does not need to be serialized.
        /// </summary>
        public bool InUndoRedo
        {
            get
            {
                return _addingItem;
            }

            set
            {
                // Only a real change is propagated: the flag is copied to every ChartValue in both
                // collections. Items added afterwards are not updated here.
                if (_addingItem != value)
                {
                    _addingItem = value;

                    foreach (ChartValue cv in CategoryValues)
                    {
                        cv.InUndoRedo = _addingItem;
                    }

                    foreach (ChartValue cv in DataValues)
                    {
                        cv.InUndoRedo = _addingItem;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets serie's color
        /// </summary>
        public Brush Color
        {
            get
            {
                if (_color == null)
                {
                    _color = Brushes.Black;
                }

                return _color;
            }

            set
            {
                // Brushes are compared by reference, so assigning an equal but distinct brush
                // still raises both notifications.
                if (_color != value)
                {
                    if (!(InUndoRedo || RemovingChangingCategory))
                    {
                        SetChanging("Color");
                    }

                    _color = value;

                    SetChanged("Color");
                }
            }
        }

        /// <summary>
        /// Gets or sets series' values array
        /// </summary>
        public PHIObservableCollectionWpf<ChartValue> DataValues
        {
            get
            {
                return _values;
            }

            set
            {
                // There is no equality check, so every assignment raises the notifications, even
                // with the same collection.
                if (!(InUndoRedo || RemovingChangingCategory))
                {
                    SetChanging("DataValues");
                }

                _values = value;

                SetChanged("DataValues");
            }
        }

        /// <summary>
        /// Gets or sets series' categories
        /// </summary>
        public PHIObservableCollectionWpf<ChartValue> CategoryValues
        {
            get
            {
                return _categories;
            }

            set
            {
                // Same rule as the DataValues setter: every assignment notifies.
                if (!(InUndoRedo || RemovingChangingCategory))
                {
                    SetChanging("CategoryValues");
                }

                _categories = value;

                SetChanged("CategoryValues");
            }
        }

        #endregion set_methods_for_each_array

        #region register_methods

        /// <summary>
        /// Called when deserializing object
        /// </summary>
        /// <param name=Context></param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext Context)
        {
            // Data contract deserialization does not run the constructor, so a stream without the
            // Values member leaves _RawValues null, and it is rebuilt from the item headers. For
            // example, headers "@A" and "2" give "@A;2;", and the last ';' is cut off to leave
            // "@A;2".
            if (_RawValues == null && _values != null)
            {
                foreach (ChartValue tag in _values)
                {
                    _RawValues += tag.Header + ";";
                }

                _RawValues = string.IsNullOrEmpty(_RawValues) ? "" : _RawValues.Substring(0, _RawValues.Length - 1);
            }

            // Missing collections are replaced through the setters, so the changing and changed
            // notifications are raised.
            if (CategoryValues == null)
            {
                CategoryValues = new PHIObservableCollectionWpf<ChartValue>();
            }
            if (DataValues == null)
            {
                DataValues = new PHIObservableCollectionWpf<ChartValue>();
            }
        }

        /// <summary>
        /// Runs when a property of the categories list is changing
        /// </summary>
        private void CategoryItem_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Registered on the category collection itself in the constructor. It forwards the
            // collection's changing notice as CategoryValues unless a replay or a category removal
            // is under way.
            if (!InUndoRedo && !RemovingChangingCategory)
            {
                SetChanging("CategoryValues");
            }
        }

        /// <summary>
        /// Runs when a property of the axis data values list is changing
        /// </summary>
        private void DataItem_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Registered on the data collection itself in the constructor. It forwards the notice
            // as DataValues under the same two flags.
            if (!InUndoRedo && !RemovingChangingCategory)
            {
                SetChanging("DataValues");
            }
        }

        /// <summary>
        /// Called when a axis dada value is Changing
        /// </summary>
        private void DataValues_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Registered on each data item. Changes to ShowTagPicker are ignored, so they raise no
            // series notification.
            if (!InUndoRedo && !RemovingChangingCategory)
            {
                if (e.PropertyName != "ShowTagPicker")
                {
                    SetChanging("DataValues");
                }
            }
        }

        /// <summary>
        /// Called when the collection of axis data values change
        /// (Adds new items to event listeners to properly update the interface when item's color change)
        /// </summary>
        private void DataValues_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raised for every action, including the Clear in the Values setter, before the item
            // check below.
            SetChanged("DataValues");

            // Only Add actions attach per-item handlers, and null entries among the new items are
            // skipped.
            if (e.Action != NotifyCollectionChangedAction.Add || e.NewItems.Count <= 0)
            {
                return;
            }

            foreach (ChartValue item in e.NewItems)
            {
                if (item != null)
                {
                    item.RegisterOnPropertyChanged(DataValues_PropertyChanged);
                    item.RegisterOnPropertyChanging(DataValues_PropertyChanging);
                }
            }
        }

        /// <summary>
        /// Called when a category value is Changing
        /// </summary>
        private void CategoryValues_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Per-item counterpart of CategoryItem_PropertyChanging, with the same ShowTagPicker
            // exclusion as the data side.
            if (!InUndoRedo && !RemovingChangingCategory)
            {
                if (e.PropertyName != "ShowTagPicker")
                {
                    SetChanging("CategoryValues");
                }
            }
        }

        /// <summary>
        /// Called when a axis data value changes
        /// </summary>
        private void DataValues_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged counterpart of DataValues_PropertyChanging. It is raised whatever
            // InUndoRedo is.
            if (e.PropertyName != "ShowTagPicker")
            {
                SetChanged("DataValues");
            }
        }

        /// <summary>
        /// Called when the collection of axis categories change
        /// (Adds new items to event listeners to properly update the interface when item's color change)
        /// </summary>
        private void CategoryValues_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Mirrors DataValues_CollectionChanged for the category collection.
            SetChanged("CategoryValues");

            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems.Count > 0)
            {
                foreach (ChartValue item in e.NewItems)
                {
                    if (item != null)
                    {
                        item.RegisterOnPropertyChanged(CategoryValues_PropertyChanged);
                        item.RegisterOnPropertyChanging(CategoryValues_PropertyChanging);
                    }
                }
            }
        }

        /// <summary>
        /// Called when a category value changes
        /// </summary>
        private void CategoryValues_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged counterpart for category items. It is also raised whatever
            // InUndoRedo is.
            if (e.PropertyName != "ShowTagPicker")
            {
                SetChanged("CategoryValues");
            }
        }

        #endregion register_methods

        #endregion auxiliar methods for updating information

        #region auxiliar methods to update serie information

        /// <summary>
        /// Gets the serie's fill as a XAML rectangle
        /// </summary>
        /// <returns>XAML text of a rectangle filled with the serie's color</returns>
        public string GetXamlFill()
        {
            // A linear gradient with at least two stops is written with its start and end points
            // and only its first two stops, so any further stops are dropped. A gradient with
            // fewer than two stops falls through to the plain fill.
            if (Color is LinearGradientBrush && ((LinearGradientBrush)Color).GradientStops.Count > 1)
            {
                LinearGradientBrush linear = Color as LinearGradientBrush;

                // The point coordinates are written with the invariant culture and joined by ',',
                // so the XAML reads the same under any culture; for example "0.5,1".
                return "<Rectangle><Rectangle.Fill><LinearGradientBrush StartPoint='"
                    + linear.StartPoint.X.ToString(CultureInfo.InvariantCulture) + "," + linear.StartPoint.Y.ToString(CultureInfo.InvariantCulture)
                    + "' EndPoint='"
                    + linear.EndPoint.X.ToString(CultureInfo.InvariantCulture) + "," + linear.EndPoint.Y.ToString(CultureInfo.InvariantCulture)
                    + "'><GradientStop Color='"
                    + linear.GradientStops[0].Color.ToString()
                    + "' Offset='"
                    + linear.GradientStops[0].Offset.ToString().Replace(",", ".")
                    + "'/><GradientStop Color='"
                    + linear.GradientStops[1].Color.ToString()
                    + "' Offset='"
                    + linear.GradientStops[1].Offset.ToString().Replace(",", ".")
                    + "'/></LinearGradientBrush></Rectangle.Fill></Rectangle>";
            }

            if (Color is RadialGradientBrush && ((RadialGradientBrush)Color).GradientStops.Count > 1)
            {
                RadialGradientBrush radial = Color as RadialGradientBrush;

                // Radial brushes get a fixed centre, origin and radii of 0.5, and only their first
                // two stops come from the brush. Offsets are formatted with the current culture
                // and then ',' becomes '.', so 0.5 under a comma culture goes from "0,5" to "0.5".
                return "<Rectangle><Rectangle.Fill><RadialGradientBrush GradientOrigin='0.5,0.5' Center='0.5,0.5' RadiusX='0.5' RadiusY='0.5'><GradientStop Color='"
                    + radial.GradientStops[0].Color.ToString()
                    + "' Offset='"
                    + radial.GradientStops[0].Offset.ToString().Replace(",", ".")
                    + "'/><GradientStop Color='"
                    + radial.GradientStops[1].Color.ToString()
                    + "' Offset='"
                    + radial.GradientStops[1].Offset.ToString().Replace(",", ".")
                    + "'/></RadialGradientBrush></Rectangle.Fill></Rectangle>";
            }

            // Any other brush is written through its ToString; for a solid colour brush that is
            // its colour text, such as #FF000000.
            return "<Rectangle Fill = '" + Color.ToString() + "' ></Rectangle>";
        }

        /// <summary>
        /// Creates a copy of product
        /// </summary>
        /// <returns>Copy of product</returns>
        public object Clone()
        {
            Serie _clone = new Serie();

            // With InUndoRedo on, the setters below skip PropertyChanging, and the Values setter
            // skips tag and number validation.
            _clone.InUndoRedo = true;

            _clone.NameSerie = this.NameSerie;

            // The brush is cloned, but the two collections below are assigned by reference, so the
            // clone and the source share the same ChartValue instances.
            _clone.Color = this.Color.Clone();

            _clone.CategoryValues = this.CategoryValues;

            _clone.DataValues = this.DataValues;

            _clone.Values = this.Values;

            // Error is copied explicitly because validation was skipped above.
            _clone.Error = this.Error;

            // Turning the flag off also sets InUndoRedo to false on every item of the shared
            // collections.
            _clone.InUndoRedo = false;

            return _clone;
        }

        #endregion auxiliar methods to update serie information

        #region records property or when a observable collection changed

        /// <summary>
        /// Occurs when a property has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free add: combine the handler with the chain that was read and publish the
            // result only if the field still holds that chain. Otherwise, retry with the newer
            // chain.
            add
            {
                PropertyChangedEventHandler handler = this._propertyChangedHandler;
                PropertyChangedEventHandler tempHandler;

                do
                {
                    tempHandler = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this._propertyChangedHandler, (PropertyChangedEventHandler)Delegate.Combine(tempHandler, value), tempHandler);
                }
                while (tempHandler != handler);
            }

            // Same compare-and-swap loop as add, using Delegate.Remove.
            remove
            {
                PropertyChangedEventHandler handler = this._propertyChangedHandler;
                PropertyChangedEventHandler tempHandler;

                do
                {
                    tempHandler = handler;
                    handler = System.Threading.Interlocked.CompareExchange(ref this._propertyChangedHandler, (PropertyChangedEventHandler)Delegate.Remove(tempHandler, value), tempHandler);
                }
                while (tempHandler != handler);
            }
        }

        /// <summary>
        /// Calls the assigned property changed events. Can be used by the sub-classes.
        /// </summary>
        /// <param name="name">The name of the property</param>
        public void SetChanged(string name)
        {
            // Invoked synchronously on the caller's thread; with no subscribers nothing happens.
            if (this._propertyChangedHandler != null)
            {
                this._propertyChangedHandler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Registers on property changed.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While LogicalCompiler.ValidatingApplication is true, no handler is registered at
            // all.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            // Every existing subscription with the same target method is removed first. Matching
            // is by method only, not by target object, so afterwards the chain holds exactly one
            // subscription for that method.
            if (this._propertyChangedHandler != null)
            {
                Delegate[] invocations = this._propertyChangedHandler.GetInvocationList();

                for (int i = 0; i < invocations.Length; i++)
                {
                    Delegate invocation = invocations[i];

                    if (invocation.Method == handler.Method)
                    {
                        this.PropertyChanged -= (PropertyChangedEventHandler)invocation;
                    }
                }
            }

            this.PropertyChanged += handler;
        }

        /// <summary>
        /// Unregisters the on property changed.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // With no subscribers there is nothing to remove.
            if (this._propertyChangedHandler == null)
            {
                return;
            }

            Delegate[] invocations = this._propertyChangedHandler.GetInvocationList();

            for (int i = 0; i < invocations.Length; i++)
            {
                Delegate invocation = invocations[i];

                // Removes every subscription whose method matches, whatever its target object, so
                // duplicates are removed too.
                if (invocation.Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler)invocation;
                }
            }
        }

        /// <summary>
        /// Occurs when a property is changing.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler handler = this._propertyChangingHandler;
                PropertyChangingEventHandler tempHandler;

                do
                {
                    tempHandler = handler;
                    handler = System.Threading.Interlocked.CompareExchange(
                        ref this._propertyChangingHandler,
                        (PropertyChangingEventHandler)Delegate.Combine(tempHandler, value),
                        tempHandler);
                }
                while (tempHandler != handler);
            }

            remove
            {
                PropertyChangingEventHandler handler = this._propertyChangingHandler;
                PropertyChangingEventHandler tempHandler;

                do
                {
                    tempHandler = handler;
                    handler = System.Threading.Interlocked.CompareExchange(
                        ref this._propertyChangingHandler,
                        (PropertyChangingEventHandler)Delegate.Remove(tempHandler, value),
                        tempHandler);
                }
                while (tempHandler != handler);
            }
        }

        /// <summary>
        /// Calls the assigned property changing events. Can be used by the sub-classes.
        /// </summary>
        /// <param name="name">The name of the property</param>
        protected void SetChanging(string name)
        {
            // Protected, unlike SetChanged. It is called before fields change, so subscribers
            // still see the old value.
            if (this._propertyChangingHandler != null)
            {
                this._propertyChangingHandler(this, new PropertyChangingEventArgs(name));
            }
        }

        /// <summary>
        /// Registers on property changing.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same rules as RegisterOnPropertyChanged: nothing is registered during validation,
            // and existing subscriptions with the same method are replaced.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (this._propertyChangingHandler != null)
            {
                Delegate[] invocations = this._propertyChangingHandler.GetInvocationList();

                for (int i = 0; i < invocations.Length; i++)
                {
                    Delegate invocation = invocations[i];

                    if (invocation.Method == handler.Method)
                    {
                        this.PropertyChanging -= (PropertyChangingEventHandler)invocation;
                    }
                }
            }

            this.PropertyChanging += handler;
        }

        /// <summary>
        /// Unregisters the on property changing.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Mirrors UnregisterOnPropertyChanged for the changing chain.
            if (this._propertyChangingHandler == null)
            {
                return;
            }

            Delegate[] invocations = this._propertyChangingHandler.GetInvocationList();

            for (int i = 0; i < invocations.Length; i++)
            {
                Delegate invocation = invocations[i];

                if (invocation.Method == handler.Method)
                {
                    this.PropertyChanging -= (PropertyChangingEventHandler)invocation;
                }
            }
        }

        #endregion records property or when  a observable collection changed

        #region compare method

        /// <summary>
        /// Compares an instance of this class with other
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>0 if equal, 1 if not equal</returns>
        public int CompareTo(object obj)
        {
            // This is not an ordering. The result is 0 only when obj is a Serie with the same
            // name, the same brush text, equal category and data items in the same order, and the
            // same raw Values string. Every other case, including null, gives 1.
            Serie s = obj as Serie;

            if (s == null)
            {
                return 1;
            }

            if (!NameSerie.Equals(s.NameSerie))
            {
                return 1;
            }

            // Brushes are compared by their ToString text, not by reference.
            if (!((object)Color).ToString().Equals(((object)s.Color).ToString()))
            {
                return 1;
            }

            if (CompareCategoryValues(s.CategoryValues))
            {
                if (CompareDataValues(s.DataValues))
                {
                    if (Values.Equals(s.Values))
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Checks equal counts, then compares index by index with ChartValue.CompareTo, so the same
        /// items in another order compare unequal.
        /// </summary>
        private bool CompareCategoryValues(PHIObservableCollectionWpf<ChartValue> cv)
        {
            if (CategoryValues.Count != cv.Count)
            {
                return false;
            }

            for (int i = 0; i < CategoryValues.Count; i++)
            {
                if (CategoryValues[i].CompareTo(cv[i]) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same rule as CompareCategoryValues, applied to the data items.
        /// </summary>
        private bool CompareDataValues(PHIObservableCollectionWpf<ChartValue> cv)
        {
            if (DataValues.Count != cv.Count)
            {
                return false;
            }

            for (int i = 0; i < DataValues.Count; i++)
            {
                if (DataValues[i].CompareTo(cv[i]) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion compare method

        #region IDataErrorInfo Members

        /// <summary>
        /// Get or sets a error message
        /// </summary>
        public string Error
        {
            get { return error; }
            // Raises PropertyChanged even when the value is unchanged. The Values setter assigns
            // it at least twice per parse, plus once per trailing line break removed.
            set
            {
                error = value;
                SetChanged("Error");
            }
        }

        /// <summary>
        /// Gets or sets an error serie - used by tag picker window
        /// </summary>
        public string ErrorSerie
        {
            get { return _err; }
            // Raises PropertyChanged on every assignment. NameSerie resets it to empty before
            // checking tag names.
            set
            {
                _err = value;
                SetChanged("ErrorSerie");
            }
        }

        /// <summary>
        /// IDataErrorInfo per-column lookup: the Values column reports Error, NameSerie reports
        /// ErrorSerie, and any other name reports no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Values")
                {
                    return Error;
                }
                else if (columnName == "NameSerie")
                {
                    return ErrorSerie;
                }

                return string.Empty;
            }
        }

        #endregion IDataErrorInfo Members

        #region main method

        /// <summary>
        /// Implements IDispose's interface method
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) executa o código de cima: Limpa objectos geridos e não geridos
            Dispose(true);
            // Desliga o deinicializador do objecto do finalizador.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDispose disposing method
        /// </summary>
        /// <param name="disposing">If is disposing or not</param>
        protected void Dispose(bool disposing)
        {
            // The disposed flag makes a second call a no-op; with disposing false, only the flag
            // is set.
            if (!this.disposed)
            {
                // Se chamar dispose manualmente
                if (disposing)
                {
                    // Chamado para limpar objectos geridos
                    if (_categories != null)
                    {
                        // The collection handlers are removed before the items are nulled and the
                        // collection cleared, so those replacements and the Clear do not reach
                        // CategoryValues_CollectionChanged.
                        _categories.UnregisterOnCollectionChanged(CategoryValues_CollectionChanged);
                        _categories.UnregisterOnPropertyChanging(CategoryItem_PropertyChanging);

                        for (int i = 0; i < _categories.Count; i++)
                        {
                            _categories[i].UnregisterOnPropertyChanged(CategoryValues_PropertyChanged);
                            _categories[i].UnregisterOnPropertyChanging(CategoryValues_PropertyChanging);
                            // Each item loses the handlers attached on Add, is disposed, and has
                            // its slot set to null before the Clear.
                            _categories[i].Dispose();
                            _categories[i] = null;
                        }

                        _categories.Clear();
                        _categories = null;
                    }

                    if (_values != null)
                    {
                        // Same teardown order for the data collection as for the categories above.
                        _values.UnregisterOnCollectionChanged(DataValues_CollectionChanged);
                        _values.UnregisterOnPropertyChanging(DataItem_PropertyChanging);

                        for (int i = 0; i < _values.Count; i++)
                        {
                            _values[i].UnregisterOnPropertyChanged(DataValues_PropertyChanged);
                            _values[i].UnregisterOnPropertyChanging(DataValues_PropertyChanging);
                            _values[i].Dispose();
                            _values[i] = null;
                        }

                        _values.Clear();
                        _values = null;
                    }

                    // After this, NameSerie returns an empty string and Color a black brush
                    // through their null-replacing getters, while CategoryValues and DataValues
                    // return null.
                    _name = null;
                    _color = null;
                }

                disposed = true;
            }
        }

        #endregion main method
    }
}
