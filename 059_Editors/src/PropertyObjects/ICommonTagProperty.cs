/*
 * Lets tag property objects take values by property name and carry IsCommonPropertyEqual and
 * IsSampleProperty flags. Change and changing notifications go through explicit register and
 * unregister methods rather than declared events.
 */
#nullable disable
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
