/*
 * Reads one nested property for a multi-selection in which each selected item exposes an inner
 * object through a descriptor. It also works out whether that inner property has the same value on
 * every selected item. GetSubPropertyValue builds a key from the property, reuses a cached value
 * when the key is known, and otherwise reads the value from the given instance. It then hooks
 * change notifications to this container and stores the result, the instance and per-object
 * PropertyInfo entries in shared dictionaries. AreNamedPropertiesEqual decides equality through
 * IComparable comparisons against the first item, and the two other helpers apply the same pattern
 * to flat descriptor and PropertyInfo maps.
 */
using Editors;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Graphics.Objects
{
	/// <summary>
	/// Контейнер множественного выделения свойств узлов
	/// </summary>
	public partial class GViewSelectedItems : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, ICommonObject
    {
        /// <summary>
        /// Получает значения свойств выделенных объектов
        /// </summary>
		public object GetSubPropertyValue(object instance, PropertyDescriptor oProperty)
		{
            object result = null;
            try
            {
                // IsBusy stays false while the values are read and is set back to true in the
                // finally block, even when a read throws.
                IsBusy = false;
                if (SubPropertyDescriptors.Count > 0)
                {
                    foreach (var item in SubPropertyDescriptors)
                    {
                        // Only the first component of each group is checked against the instance's
                        // runtime type, so a group whose inner value has another type is skipped
                        // entirely.
                        var component = item.Value.Keys.ElementAt(0);
                        var descriptor = item.Value.Values.ElementAt(0);
                        if (!descriptor.GetValue(component).GetType().Equals(instance.GetType()))
                            continue;
                        var target = descriptor.GetValue(component);
                        string key;
                        // For a component type named Line and a property Width the key is
                        // "Line&Width". Without a component type it is just "Width".
                        if (oProperty.ComponentType != null)
                        {
                            key = oProperty.ComponentType.Name + "&" + oProperty.Name;
                        }
                        else
                            key = oProperty.Name;
                        // Once a key has PropertyInfo entries, the stored notifier from
                        // PropertyChangedSources is returned instead of reading the instance
                        // again, so repeated calls hand back the same object.
                        if (SubPropertyInfos.ContainsKey(key))
                        {
                            result = PropertyChangedSources[key];
                        }
                        else
                        {
                            var value = oProperty.GetValue(instance);
                            // A GExpr value takes its PropertyName from the instance's own
                            // property of the same name, and its Container is set to
                            // OwnerContainer.
                            if (value is GExpr)
                            {
                                ((GExpr)value).PropertyName = ((GExpr)instance.GetType().GetProperty(oProperty.Name).GetValue(instance, null)).PropertyName;
                                ((GExpr)value).Container = OwnerContainer as IPropertyContainer;
                            }
                            var changedSender = value as INotifyPropertyChanged;
                            // OnChildPropertyChanged is registered only on values that are both
                            // INotifyPropertyChanged and ICommonProperty. The changing handler
                            // below follows the same rule.
                            if (changedSender != null && changedSender is ICommonProperty)
                            {
                                ((ICommonProperty)changedSender).RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnChildPropertyChanged));
                                result = changedSender;
                            }
                            else
                                result = value;
                            var changingSender = result as INotifyPropertyChanging;
                            if (changingSender != null && changingSender is ICommonProperty)
                            {
                                ((ICommonProperty)changingSender).RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnCommonPropertyChanging));
                                result = changingSender;
                            }
                            // A null entry means the comparison has not been made yet, and the
                            // first visit computes it across the whole group. A stored true is
                            // rechecked by comparing the first and last recorded values.
                            if (!ComparisonResults.ContainsKey(key)) ComparisonResults.Add(key, null);
                            if (!ComparisonResults[key].HasValue)
                            {
                                ComparisonResults[key] = new bool?(AreNamedPropertiesEqual(item.Value, oProperty.Name));
                            }
                            else if (ComparisonResults[key].GetValueOrDefault())
                            {
                                var first = SubPropertyInfos[key].ElementAt(0);
                                var firstValue = first.Value.GetValue(first.Key, null) as IComparable;
                                var last = SubPropertyInfos[key].ElementAt(SubPropertyInfos[key].Count - 1);
                                var lastValue = last.Value.GetValue(last.Key, null) as IComparable;
                                ComparisonResults[key] = new bool?(firstValue.CompareTo(lastValue) == 0);
                            }
                            // A null value leaves the key uncached and skips
                            // CloneValidationEvents, so the next call reads it afresh.
                            if (result == null) continue;
                            var commonProperty = result as ICommonProperty;
                            if (commonProperty != null)
                                commonProperty.IsCommonPropertyEqual = ComparisonResults[key].GetValueOrDefault();
                            if (!PropertyChangedSources.ContainsKey(key))
                            {
                                PropertyChangedSources.Add(key, result as INotifyPropertyChanged);
                                if (!InstanceChangeNotifiers.ContainsKey(key))
                                    InstanceChangeNotifiers.Add(key, instance as INotifyPropertyChanged);
                                if (!SubPropertyInfos.ContainsKey(key))
                                    SubPropertyInfos.Add(key, new Dictionary<object, PropertyInfo>());
                                if (!ComparisonResults.ContainsKey(key))
                                    ComparisonResults.Add(key, null);
                                // Each selected object in the group contributes its inner object
                                // as a key, paired with the PropertyInfo for oProperty.Name found
                                // on that inner object's runtime type.
                                foreach (var entry in item.Value)
                                {
                                    var info = entry.Value.GetValue(entry.Key).GetType().GetProperty(oProperty.Name);
                                    SubPropertyInfos[key].Add(entry.Value.GetValue(entry.Key), info);
                                }
                            }
                        }
                        ((ICommonProperty)target.GetType().GetProperty(oProperty.Name).GetValue(target, null)).CloneValidationEvents(result);
                    }
                    // After the loop, the name is stored with the result of the last matching
                    // group, and an existing entry is left unchanged.
                    if (!commonProperties.ContainsKey(oProperty.Name))
                        commonProperties.Add(oProperty.Name, result as ICommonProperty);
                }
            }
            finally
            {
                IsBusy = true;
            }
            // Null is returned when there are no descriptors, when no group matched the instance's
            // type, or when the last matching value was null.
            return result;
        }

        /// <summary>
        /// Each descriptor's value on its key is compared with the first value through CompareTo.
        /// An empty or single-entry map counts as equal, and values 3, 3, 4 return false at the
        /// third entry.
        /// </summary>
        private bool AreAllValuesEqual(Dictionary<object, PropertyDescriptor> items)
        {
            if (items.Count > 1)
            {
                var firstValue = items.ElementAt(0).Value.GetValue(items.ElementAt(0).Key) as IComparable;
                for (var index = 1; index < items.Count; index++)
                {
                    var value = items.ElementAt(index).Value.GetValue(items.ElementAt(index).Key) as IComparable;
                    if (firstValue.CompareTo(value) != 0) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Works like AreAllValuesEqual, but reads each value through a PropertyInfo with no index
        /// arguments.
        /// </summary>
        private bool AreAllInfoValuesEqual(Dictionary<object, PropertyInfo> items)
        {
            if (items.Count > 1)
            {
                var firstValue = items.ElementAt(0).Value.GetValue(items.ElementAt(0).Key, null) as IComparable;
                for (var index = 1; index < items.Count; index++)
                {
                    var value = items.ElementAt(index).Value.GetValue(items.ElementAt(index).Key, null) as IComparable;
                    if (firstValue.CompareTo(value) != 0) return false;
                }
            }
            return true;
        }

        private bool AreNamedPropertiesEqual(Dictionary<object, PropertyDescriptor> items, string propertyName)
        {
            if (items.Count > 1)
            {
                // Each descriptor yields an owner object, and the named property is then read from
                // that owner by reflection on its runtime type.
                var owner = items.ElementAt(0).Value.GetValue(items.ElementAt(0).Key);
                var firstValue = owner.GetType().GetProperty(propertyName).GetValue(owner, null) as IComparable;
                for (var index = 1; index < items.Count; index++)
                {
                    owner = items.ElementAt(index).Value.GetValue(items.ElementAt(index).Key);
                    var value = owner.GetType().GetProperty(propertyName).GetValue(owner, null) as IComparable;
                    // When the first value is null or not IComparable, every comparison is skipped
                    // and the method returns true.
                    if (firstValue != null && firstValue.CompareTo(value) != 0) return false;
                }
            }
            return true;
        }
    }
}
