using System;
using System.Collections.Generic;

namespace Editors.PropertyObjects;

/// <summary>
/// Simple combo class for the PropertyEditor form.
/// Each PropCombo has a list of possible values and a <c>SelectedIndex</c>.
/// The displayed value is <c>Options[SelectedIndex]</c>.
/// </summary>
public class PropCombo : AbstractPropertyContainer, ICloneable, IComparable, ICommonTagProperty
{
    private List<string> _options;
    private int _index;
    private bool _enabled = true;
    private bool _commonTag;
    private bool _forSample;

    [HideProperty]
    public virtual List<string> Options
    {
        get => _options;
        set
        {
            _options = value;
            SetChanged("Options");
        }
    }

    /// <summary>The index of the chosen value in the list of possible values <c>Options</c>.</summary>
    [HideProperty]
    public virtual int SelectedIndex
    {
        get => _index;
        set
        {
            // Setting the current index again returns before any notice, so it creates no undo
            // step and no change event.
            if (_index == value)
            {
                return;
            }

            // Negative values are ignored and the current index stays as it is.
            if (value < 0)
            {
                return;
            }

            // During undo or redo the pre-change notice is skipped, so restoring a value does not
            // record a new undo step; the changed notice below is still raised.
            if (InUndoRedo)
            {
                _index = value;
            }
            else
            {
                SetChanging("SelectedIndex");
                _index = value;
            }

            SetChanged("SelectedIndex");
        }
    }

    /// <summary>Whether the property is enabled.</summary>
    [HideProperty]
    public virtual bool IsEnabled
    {
        get => _enabled;
        set
        {
            if (_enabled == value)
            {
                return;
            }

            _enabled = value;
            SetChanged("IsEnabled");
        }
    }

    /// <summary>Default constructor.</summary>
    public PropCombo()
    {
        // A new combo starts with its common property marked as equal.
        _commonTag = true;
    }

    /// <summary>Returns a clone of this object.</summary>
    public object Clone()
    {
        // The copy is given the same Options list instance, not a copy of its entries.
        PropCombo newCombo = new();
        newCombo.SelectedIndex = SelectedIndex;
        newCombo.Options = Options;
        return newCombo;
    }

    /// <summary>
    /// Creates a new combo from the properties of this one and the given one, with its own list of options.
    /// The given object SHOULD be a <c>PropCombo</c>.
    /// </summary>
    /// <param name="obj">The combo whose selection is compared with this one.</param>
    /// <returns>A new <c>PropCombo</c> with the given values.</returns>
    public virtual object Clone(object obj)
    {
        if (obj is PropCombo)
        {
            PropCombo newCombo = new();
            // When the given combo only shows one value...
            if (SelectedIndex == ((PropCombo)obj).SelectedIndex)
            {
                newCombo.SelectedIndex = SelectedIndex;
            }
            else
            {
                newCombo._index = -1;
            }

            // Options are copied entry by entry into a new list, so later edits to the new combo's
            // list leave this combo's list untouched.
            newCombo.Options = new List<string>();
            foreach (string o in Options)
            {
                newCombo.Options.Add(o);
            }

            return newCombo;
        }

        return null;
    }

    /// <summary>
    /// IComparable interface method to compare two <c>PropCombo</c>s.
    /// </summary>
    /// <param name="obj">The <c>PropCombo</c> that should be compared to this one.</param>
    /// <returns>0 if the compared objects are equal, > 0 when this object is smaller, and < 0 otherwise.</returns>
    public int CompareTo(object obj)
    {
        // Anything that is not a PropCombo compares as 1.
        if (obj is not PropCombo other)
        {
            return 1;
        }

        int index = other.SelectedIndex;
        // The other combo's index is compared with this one's: for example, this at 2 and the
        // other at 5 gives a positive result.
        return index.CompareTo(SelectedIndex);
    }

    /// <summary>
    /// This method allows the values of this object to be changed according to the given object's.
    /// It is used when you change to a value valid for multiple objects in the property editor.
    /// </summary>
    /// <param name="newValue">New values for this object.</param>
    /// <param name="propertyName">Name of the property that was edited.</param>
    public virtual void SetValue(object newValue, string propertyName)
    {
        // Values that are not a PropCombo are ignored. For any property name, only the selected
        // index is copied.
        if (newValue is not PropCombo combo)
        {
            return;
        }

        if (propertyName == "SelectedIndex")
        {
            SelectedIndex = combo.SelectedIndex;
        }
        else if (combo != null)
        {
            SelectedIndex = combo.SelectedIndex;
        }
    }

    /// <summary>
    /// Tells the object creator whether this tag's was edited by user or not.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public virtual bool IsCommonPropertyEqual
    {
        get => _commonTag;
        set
        {
            if (_commonTag == value)
            {
                return;
            }

            _commonTag = value;
            SetChanged("IsCommonPropertyEqual");
        }
    }

    /// <summary>
    /// Tells the object creator whether this property was chosen as a sample property or not.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public virtual bool IsSampleProperty
    {
        get => _forSample;
        set
        {
            if (_forSample == value)
            {
                return;
            }

            // Unlike the other flags, this one raises no change notice.
            _forSample = value;
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Repeated calls return here, so the options are released only once.
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            if (_options != null)
            {
                // Each entry is cleared before the list is emptied and dropped, and only when
                // disposing from code.
                for (int i = 0; i < _options.Count; i++)
                {
                    _options[i] = null;
                }

                _options.Clear();
                _options = null;
            }
        }

        base.Dispose(disposing);
        // The flag is set only after the base class has finished its own disposal.
        _disposed = true;
    }
}
