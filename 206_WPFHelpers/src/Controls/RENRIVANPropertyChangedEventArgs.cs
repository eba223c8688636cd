/*
 * Carries property-change event data plus a sub-property name, the affected child object and a
 * change kind, all set once in the constructor and read-only afterwards.
 */
using System.ComponentModel;

namespace WPFHelpers.Controls;

public class RENRIVANPropertyChangedEventArgs:PropertyChangedEventArgs
{
    /// <summary>
    /// Values meant for ChangedType; the constructor accepts any string, not just these, and
    /// defaults to "Changed".
    /// </summary>
    public const string PROP_CHANGED_ADD = "Add";
    public const string PROP_CHANGED_REMOVE = "Remove";
    public const string PROP_CHANGED_CHANGED = "Changed";


    string _subPropertyName;
    object _childObject;
    string _ChangedType;

    public RENRIVANPropertyChangedEventArgs(string propertyName, string subPropertyName, object childObject, string changedType = PROP_CHANGED_CHANGED) : base(propertyName)
    {
        _subPropertyName = subPropertyName;
        _childObject = childObject;
        _ChangedType = changedType;
    }

    public string SubPropertyName
    {
        get { return _subPropertyName; }
    }
    public object ChildObject
    {
        get { return _childObject; }
    }
    public string ChangedType
    {
        get { return _ChangedType; }
    }
}
