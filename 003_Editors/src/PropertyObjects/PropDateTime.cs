/*
 * Holds one DateTime as an editable property object that reports edits through the inherited
 * SetChanging/SetChanged calls. Direct assignment, SetValue and Clone all route through the Value
 * setter, so each real change raises the same notifications.
 */
namespace Editors.PropertyObjects;

#region Using Directives

using System;
using System.ComponentModel;

#endregion

public class PropDateTime : AbstractPropertyContainer, ICloneable, IComparable, ICommonTagProperty
{
    #region Field

    private DateTime mValue;
    private bool isCommonPropertyEqual = true;
    private bool isSampleProperty = false;

    #endregion
    
    #region Property

    [HideProperty]
    public virtual DateTime Value
    {
        get { return mValue; }
        set
        {
            // Assigning an equal value raises no notifications.
            if (mValue != value)
            {
                // During undo/redo only SetChanged fires, skipping the pre-change notice.
                if (InUndoRedo == false)
                    SetChanging(nameof(Value));
                mValue = value;
                SetChanged(nameof(Value));
            }
        }
    }

    #endregion

    #region ICloneable Members

    public virtual object Clone()
    {
        // Only Value is copied; the clone's two flags start at their defaults.
        PropDateTime clone = new();
        clone.Value = this.Value;
        return clone;
    }

    #endregion

    #region IComparable Members

    public virtual int CompareTo(object obj)
    {
        var right = obj as PropDateTime;
        // Null or non-PropDateTime arguments sort this instance after them.
        if(right == null) return 1;

        // Order is reversed: with this at Jan 2 and right at Jan 1, the result is negative, so
        // later dates sort first.
        return right.Value.CompareTo(Value);
    }

    #endregion

    #region Implement AbstractPropertyContainer

    public virtual void SetValue(object newValue, string propertyName)
    {
        // propertyName is ignored, and a non-PropDateTime argument leaves Value unchanged.
        PropDateTime value = newValue as PropDateTime;
        if(value != null)
        {
            this.Value = value.Value;
        }
    }

    #endregion

    #region ICommonTagProperty 멤버

    [Browsable(false)]
    public virtual bool IsCommonPropertyEqual
    {
        get { return isCommonPropertyEqual; }
        set
        {
            if (this.isCommonPropertyEqual != value)
            {
                this.isCommonPropertyEqual = value;
                // Only SetChanged fires here, with no SetChanging beforehand.
                SetChanged("IsCommonPropertyEqual");
            }
        }
    }

    [Browsable(false)]
    public virtual bool IsSampleProperty
    {
        get { return isSampleProperty; }
        // Changing this flag raises no notification.
        set { isSampleProperty = value; }
    }

    #endregion
}
