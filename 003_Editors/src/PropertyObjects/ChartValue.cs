namespace Editors.PropertyObjects;

using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows;
using Kernel.Tag;
using System.Collections.Generic;

/// <summary>
/// Base class for all chart values.
/// </summary>
[DataContract(Name = "ChartValue")]
public class ChartValue : INotifyPropertyChanged, INotifyPropertyChanging, IComparable, ICloneable, IDisposable
{
    /// <summary>
    /// The initial header, used to locate this object when undo or redo is applied.
    /// </summary>
    [DataMember(Name = "InitialHeader")] private string initialHeader;
    [DataMember(Name = "Header")] private string header;
    [DataMember(Name = "Legend")] private string legend;
    [DataMember(Name = "Color")] private Brush color;
    [DataMember(Name = "ShowTagPicker")] private Visibility showTagPicker;
    [DataMember(Name = "HeaderWithAt")] private string headerWithAt;

    /// <summary>
    /// Flag for being in undo/redo.
    /// </summary>
    private bool inUndoRedo;

    /// <summary>
    /// Constructs a new chart value instance with the header set
    /// to the given name.
    /// </summary>
    /// <param name="name">The name or header (in case of pie chart).</param>
    public ChartValue(string name)
    {
        showTagPicker = Visibility.Collapsed;
        // Assigning through the property raises Changing and Changed, but no handler can be
        // attached yet. initialHeader is set first, so the tag check inside the setter compares
        // against the constructor name.
        Header = initialHeader = name;
    }

    /// <summary>
    /// Constructs a new chart value instance with the header set
    /// to the given name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="legend">Value for legend.</param>
    /// <param name="isPie">Flag for this being a pie chart.</param>
    public ChartValue(string name, string legend, bool isPie)
    {
        showTagPicker = Visibility.Collapsed;
        Header = initialHeader = name;
        Legend = legend;
    }

    /// <summary>
    /// Gets the initial header.
    /// </summary>
    public string InitialHeader
    {
        get
        {
            return initialHeader;
        }
    }

    /// <summary>
    /// Gets or sets the header with @.
    /// </summary>
    /// <value>The header with @.</value>
    public string HeaderWithAt
    {
        get
        {
            if (headerWithAt != null)
            {
                return headerWithAt;
            }
            else
            {
                // When no header with @ has been set, this falls back to initialHeader, not the
                // current header.
                return initialHeader;
            }
        }
        set
        {
            headerWithAt = value;
        }
    }

    /// <summary>
    /// Gets or sets the header.
    /// </summary>
    /// <value>The header.</value>
    public string Header
    {
        get
        {
            return header;
        }
        set
        {
            if (header != value)
            {
                // If we are in undo mode, ignore this
                if (!InUndoRedo)
                {
                    // During undo or redo only the Changing notification is suppressed; Changed is
                    // still raised below, so listeners that pair the two events see an unmatched
                    // Changed.
                    SetChanging("Header");
                }

                header = value;

                SetChanged("Header");

                // A header starting with a valid tag becomes the initial name
                TagEnumerator nameEnumerator = new GeneralTagEnumerator(header, null);
                // Tag check on the new header: valid when the first token the enumerator yields
                // has error key NoError; an empty enumeration counts as invalid. The enumerator is
                // disposed by hand, so an exception from MoveNext or Current skips the Dispose.
                var isValidTag = nameEnumerator.MoveNext() && nameEnumerator.Current.ErrorCode.Key == EnumTagStringErrors.NoError;
                nameEnumerator.Dispose();

                // Only when the new header is not a valid tag is the current initial header
                // checked. So initialHeader follows every rename while either side is a valid tag,
                // and stays fixed once both the old anchor and the new header are plain text,
                // which keeps it usable for locating this object on undo or redo.
                if (!isValidTag)
                {
                    // Otherwise follow the new header only if the initial name was a valid tag
                    nameEnumerator = new GeneralTagEnumerator(initialHeader, null);
                    isValidTag = nameEnumerator.MoveNext() && nameEnumerator.Current.ErrorCode.Key == EnumTagStringErrors.NoError;
                    nameEnumerator.Dispose();
                }

                if (isValidTag)
                {
                    // Any change made through Header can move initialHeader, including the
                    // assignment in the constructors, so InitialHeader is not guaranteed to stay
                    // the constructor argument.
                    initialHeader = header;
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets the legend.
    /// </summary>
    /// <value>The legend.</value>
    public string Legend
    {
        get
        {
            return legend;
        }
        set
        {
            if (legend != value)
            {
                // If we are in undo mode, ignore this
                if (!InUndoRedo)
                {
                    SetChanging("Legend");
                }

                legend = value;

                SetChanged("Legend");
            }
        }
    }

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    /// <value>The color of the chart value point.</value>
    public Brush Color
    {
        get
        {
            return color;
        }
        set
        {
            // A null current brush always counts as a change, so setting null onto null still
            // raises Changed. Equals on a Brush is reference equality unless overridden.
            if (color == null || !color.Equals(value))
            {
                if (!InUndoRedo)
                {
                    SetChanging("Color");
                }

                color = value;

                SetChanged("Color");
            }
        }
    }

    /// <summary>
    /// Gets or sets the visibility of the tag picker.
    /// </summary>
    /// <value>The visibility of the tag picker.</value>
    public Visibility ShowTagPicker
    {
        get
        {
            return showTagPicker;
        }
        set
        {
            // No equality guard and no Changing event, so every assignment raises Changed even
            // when the value is the same, and this property is outside undo or redo tracking.
            showTagPicker = value;

            SetChanged("ShowTagPicker");
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether we are in undo/redo mode.
    /// </summary>
    public bool InUndoRedo
    {
        get
        {
            return inUndoRedo;
        }
        set
        {
            inUndoRedo = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is empty.
    /// </summary>
    /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
    public bool IsEmpty
    {
        get
        {
            if (!string.IsNullOrEmpty(header))
            {
                return false;
            }
            else
            {
                // Empty only when both header and legend are null or empty; color and visibility
                // are not considered.
                return string.IsNullOrEmpty(legend);
            }
        }
    }

    /// <summary>
    /// Clones the chart value instance.
    /// </summary>
    /// <returns>A clone of this instance.</returns>
    public object Clone()
    {
        // The clone runs the Header setter, so its initialHeader comes from this instance's
        // current Header, not from its initialHeader. Event handlers and the InUndoRedo flag are
        // not copied.
        var result = new ChartValue(Header)
        {
            Legend = Legend
        };

        // Brush.Clone gives a modifiable copy, so a frozen brush on this instance does not make
        // the clone's brush frozen.
        result.Color = Color?.Clone();
        result.ShowTagPicker = ShowTagPicker;

        result.headerWithAt = headerWithAt;

        return result;
    }

    #region INotifyPropertyChanged Members

    /// <summary>
    /// Property changed handlers.
    /// </summary>
    private PropertyChangedEventHandler propertyChanged;

    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            PropertyChangedEventHandler oldHandler = propertyChanged;
            PropertyChangedEventHandler assumedValue;

            // Lock-free add: the delegate is combined against a snapshot and published only if the
            // field still holds that snapshot; otherwise the loop retries with the value
            // CompareExchange returned.
            do
            {
                assumedValue = oldHandler;
                var newHandler = (PropertyChangedEventHandler)Delegate.Combine(assumedValue, value);
                oldHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, assumedValue);
            }
            while (assumedValue != oldHandler);
        }

        remove
        {
            PropertyChangedEventHandler oldHandler = propertyChanged;
            PropertyChangedEventHandler assumedValue;

            do
            {
                assumedValue = oldHandler;

                var newHandler = (PropertyChangedEventHandler)Delegate.Remove(assumedValue, value);

                oldHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, assumedValue);
            }
            while (assumedValue != oldHandler);
        }
    }

    /// <summary>
    /// Sets changed event.
    /// </summary>
    /// <param name="name">Name.</param>
    protected void SetChanged(string name)
    {
        propertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// Registers handler for on property changed event.
    /// </summary>
    /// <param name="handler">Handler.</param>
    public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
        // While the application is being validated, registration is skipped entirely and earlier
        // handlers stay in place.
        if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
        {
            return;
        }

        // Remove earlier registrations of the same method on the same target
        if (propertyChanged != null)
        {
            var l = propertyChanged.GetInvocationList();

            for (var i = 0; i < l.Length; i++)
            {
                var d = l[i];

                // Matching is on both the method and the target, so only an earlier registration
                // of the same handler on the same instance is removed. A null handler throws here
                // once the list is non-empty.
                if (d.Method == handler.Method && Equals(d.Target, handler.Target))
                {
                    // Removal goes through the event accessor, while the loop walks the snapshot
                    // taken above, so changes made to the list during the loop are not seen.
                    PropertyChanged -= (PropertyChangedEventHandler)d;
                }
            }
        }

        PropertyChanged += handler;
    }

    /// <summary>
    /// Unregisters handler for on property changed event.
    /// </summary>
    /// <param name="handler">Handler.</param>
    public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
        if (propertyChanged != null)
        {
            var l = propertyChanged.GetInvocationList();

            for (var i = 0; i < l.Length; i++)
            {
                var d = l[i];

                // Like registration, this removes only the handlers of the same method on the
                // same target.
                if (d.Method == handler.Method && Equals(d.Target, handler.Target))
                {
                    PropertyChanged -= (PropertyChangedEventHandler)d;
                }
            }
        }
    }

    #endregion

    #region INotifyPropertyChanging Members

    /// <summary>
    /// Property changing handlers.
    /// </summary>
    private PropertyChangingEventHandler propertyChanging;

    public event PropertyChangingEventHandler PropertyChanging
    {
        add
        {
            PropertyChangingEventHandler oldHandler = propertyChanging;
            PropertyChangingEventHandler assumedValue;

            do
            {
                assumedValue = oldHandler;
                var newHandler = (PropertyChangingEventHandler)Delegate.Combine(
               assumedValue, value);
                oldHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanging, newHandler, assumedValue);
            }
            while (assumedValue != oldHandler);
        }

        remove
        {
            PropertyChangingEventHandler oldHandler = propertyChanging;
            PropertyChangingEventHandler assumedValue;

            do
            {
                assumedValue = oldHandler;

                var newHandler = (PropertyChangingEventHandler)Delegate.
                Remove(assumedValue, value);

                oldHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanging, newHandler, assumedValue);
            }
            while (assumedValue != oldHandler);
        }
    }

    /// <summary>
    /// Sets changing event.
    /// </summary>
    /// <param name="name">Name.</param>
    protected void SetChanging(string name)
    {
        propertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
    }

    /// <summary>
    /// Registers handler for on property changing event.
    /// </summary>
    /// <param name="handler">Handler.</param>
    public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
        if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
        {
            return;
        }

        // Remove earlier registrations of the same method on the same target
        if (propertyChanging != null)
        {
            var l = propertyChanging.
            GetInvocationList();

            for (var i = 0; i < l.Length; i++)
            {
                var d = l[i];

                if (d.Method == handler.Method && Equals(d.Target, handler.Target))
                {
                    PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }
        }

        PropertyChanging += handler;
    }

    /// <summary>
    /// Unregisters handler for on property changing event.
    /// </summary>
    /// <param name="handler">Handler.</param>
    public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
        if (propertyChanging != null)
        {
            var l = propertyChanging.GetInvocationList();

            for (var i = 0; i < l.Length; i++)
            {
                var d = l[i];

                if (d.Method == handler.Method && Equals(d.Target, handler.Target))
                {
                    PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Compares this instance to another instance.
    /// </summary>
    /// <param name="obj">Object to compare to.</param>
    /// <returns>0 if header, legend and color are the same; otherwise 1.</returns>
    public int CompareTo(object obj)
    {
        var dtc = obj as ChartValue;

        if (dtc != null)
        {
            // Color is compared by reference with ==, so equal but separate brushes, such as a
            // cloned color, give 1. Any non-match, including null or another type, returns 1 and
            // never -1, so this only tests equality and gives no ordering for sorting.
            if (dtc.Color == Color && dtc.Legend == Legend && dtc.Header == Header)
            {
                return 0;
            }
        }

        return 1;
    }

    /// <summary>
    /// Dispose instance.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        // There is no finalizer, so this call only keeps the standard dispose pattern intact.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Internal boolean if disposed or not.
    /// </summary>
    private bool disposed;

    /// <summary>
    /// Disposes the specified disposing.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> [disposing].</param>
    protected void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                // Only the fields are cleared; handlers stay attached and initialHeader and
                // headerWithAt are kept. Clearing bypasses the setters, so no notifications are
                // raised.
                header = null;
                legend = null;
                color = null;
            }

            disposed = true;
        }
    }
}
