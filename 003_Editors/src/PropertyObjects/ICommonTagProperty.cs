/*
 * Contract for a tag property object whose values are set by property name. Two flags,
 * IsCommonPropertyEqual and IsSampleProperty, mark its state. Changed and changing handlers attach
 * through Register and Unregister pairs.
 */
using System.ComponentModel;

namespace Editors.PropertyObjects
{
    public interface ICommonTagProperty
    {
        void SetValue(object newValue, string propertyName);

        bool IsCommonPropertyEqual { get; set; }

        bool IsSampleProperty { get; set; }        

        void RegisterOnPropertyChanged(PropertyChangedEventHandler handler);
        void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler);

        void RegisterOnPropertyChanging(PropertyChangingEventHandler handler);
        void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler);
    }
}
