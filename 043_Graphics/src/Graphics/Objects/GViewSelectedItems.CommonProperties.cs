/*
 * Works out which browsable properties all selected items share, so that a multi-selection can be
 * edited as one object through IPropertyContainer. GetSelectionCommonProperties first drops
 * per-name records that no longer cover the whole selection, then folds CollectCommonProperties
 * over the selected items, passing each result list into the next call. The first call gets a null
 * list and rebuilds SubPropertyDescriptors and changeNotifiers from that item. Each later call
 * keeps only the names that the new item also has with the same type. Along the way,
 * commonValueFlags records for each name whether the registered items hold the same value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Editors;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GViewSelectedItems : IPropertyContainer
    {
        /// <summary>
        /// The descriptors returned are the first item's, while each item's own descriptor stays in
        /// SubPropertyDescriptors under the property name.
        /// </summary>
        public PropertyDescriptorCollection GetSelectionCommonProperties()
        {
            List<PropertyDescriptor> newPD = null;

            #region Remove elements from Collections if not common with all selected elements
            // ToList takes a snapshot, so entries can be removed from SubPropertyDescriptors
            // inside the loop without breaking its enumeration.
            foreach (var prop in SubPropertyDescriptors.ToList())
            {
                // An entry whose item count differs from the selection size, such as 2 items while
                // 3 are selected, is stale and is removed from all five name-keyed dictionaries.
                // The later first-item pass clears only SubPropertyDescriptors and
                // changeNotifiers, so this step is what drops stale entries from commonValueFlags,
                // commonProperties and changedValues.
                if (prop.Value.Count != SelectedItems.Count)
                {
                    SubPropertyDescriptors.Remove(prop.Key);
                    commonValueFlags.Remove(prop.Key);
                    changeNotifiers.Remove(prop.Key);
                    commonProperties.Remove(prop.Key);
                    changedValues.Remove(prop.Key);
                }
            }
            #endregion.

            #region Checking for any missing elements.
            foreach (var item in selectedItems)
            {
                // Each call narrows the list returned by the previous one; the first call gets
                // null and builds the starting set.
                newPD = CollectCommonProperties(newPD, item);
            }
            #endregion.

            // With an empty selection newPD is still null here, so an empty collection is
            // returned.
            return new PropertyDescriptorCollection(newPD?.ToArray() ?? new PropertyDescriptor[0]);
        }

        /// <summary>
        /// With a null list, it seeds state from item and returns item's properties; otherwise it
        /// returns the part of existingProperties that item also has with the same name and type.
        /// </summary>
        private List<PropertyDescriptor> CollectCommonProperties(List<PropertyDescriptor> existingProperties, object item)
        {
            List<PropertyDescriptor> currentItemPDs = new List<PropertyDescriptor>();
            List<PropertyDescriptor> newPDList = new List<PropertyDescriptor>();

            if (existingProperties == null)
            {
                // Only these two are reset; commonValueFlags keeps flags from earlier calls, which
                // is why the steps below check for an existing value.
                SubPropertyDescriptors.Clear();
                changeNotifiers.Clear();

                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(item.GetType(), new Attribute[] { BrowsableAttribute.Yes }))
                {
                    // A property whose GSize value has a disabled width or height is left out.
                    // Later items pass the same filter, so one such item removes the property from
                    // the whole selection.
                    if (property.GetValue(item) != null && property.GetValue(item) is GSize &&
                        (!((GSize)property.GetValue(item)).Width.IsEnabled || !((GSize)property.GetValue(item)).Height.IsEnabled))
                        continue;

                    // Name, ZIndex and IsGrouped are not offered for shared editing. Later items
                    // don't filter them again, but matching against this list drops them.
                    if (property.Name != null && !property.Name.Equals("Name") && !property.Name.Equals("ZIndex") && !property.Name.Equals("IsGrouped"))
                    {
                        newPDList.Add(property);
                        // Each name maps every registered item to that item's own descriptor; here
                        // it starts with just this item.
                        SubPropertyDescriptors.Add(property.Name, new Dictionary<object, PropertyDescriptor>());
                        SubPropertyDescriptors[property.Name].Add(item, property);
                        changeNotifiers.Add(property.Name, null);                       

                        if (!commonValueFlags.ContainsKey(property.Name))
                            commonValueFlags.Add(property.Name, null);

                        // A missing flag is computed from the registered values; an existing flag
                        // is kept, and only a true one is checked again.
                        if (!commonValueFlags[property.Name].HasValue)
                        {
                            commonValueFlags[property.Name] = AreAllValuesEqual(SubPropertyDescriptors[property.Name]);
                        }
                        else
                        {
                            // At this point the name's dictionary holds only the current item, so
                            // first and last are the same entry.
                            if (commonValueFlags[property.Name] == true)
                            {
                                KeyValuePair<object, PropertyDescriptor> first = SubPropertyDescriptors[property.Name].ElementAt(0);
                                IComparable firstValue = first.Value.GetValue(first.Key) as IComparable;

                                KeyValuePair<object, PropertyDescriptor> last = SubPropertyDescriptors[property.Name].ElementAt(SubPropertyDescriptors[property.Name].Count - 1);
                                IComparable lastValue = last.Value.GetValue(last.Key) as IComparable;

                                // An earlier true flag is checked again by comparing the first and
                                // last registered values. A null or non-comparable first value
                                // keeps the earlier true flag.
                                commonValueFlags[property.Name] = firstValue == null || firstValue.CompareTo(lastValue) == 0;
                            }
                        }
                    }
                }
                return newPDList;
            }
            else
            {
                // Later items collect their browsable properties with the same GSize filter but
                // without the name exclusions.
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(item.GetType(), new Attribute[] { BrowsableAttribute.Yes }))
                {
                    if (property.GetValue(item) != null && property.GetValue(item) is GSize &&
                        (!((GSize)property.GetValue(item)).Width.IsEnabled || !((GSize)property.GetValue(item)).Height.IsEnabled))
                        continue;

                    if (property.Name != null)
                    {
                        currentItemPDs.Add(property);
                    }
                }
            }

            // Each property of this item is matched against the surviving list; names found on
            // only one side are dropped from the result.
            foreach (PropertyDescriptor propD in currentItemPDs)
            {
                foreach (PropertyDescriptor existingProperty in existingProperties)
                {
                    // Name and property type must both match, so a same-named property of a
                    // different type on this item removes it from the common set.
                    if (existingProperty.Name != null &&
                        propD.PropertyType == existingProperty.PropertyType &&
                        propD.Name == existingProperty.Name)
                    {
                        bool canContinue = true;
                        // This loop runs once, so that the break for incompatible chart
                        // configurations can leave the block.
                        for (int i = 0; i < 1; i++)
                        {
                            if (!changeNotifiers.ContainsKey(propD.Name))
                                changeNotifiers.Add(propD.Name, null);

                            if (!SubPropertyDescriptors.ContainsKey(propD.Name))
                            {
                                SubPropertyDescriptors.Add(propD.Name, new Dictionary<object, PropertyDescriptor>());

                                if (!commonValueFlags.ContainsKey(propD.Name))
                                {
                                    commonValueFlags.Add(propD.Name, null);

                                    if (!commonValueFlags[propD.Name].HasValue)
                                    {
                                        commonValueFlags[propD.Name] = AreAllValuesEqual(SubPropertyDescriptors[propD.Name]);
                                    }
                                    else
                                    {
                                        if (commonValueFlags[propD.Name] == true)
                                        {
                                            KeyValuePair<object, PropertyDescriptor> first = SubPropertyDescriptors[propD.Name].ElementAt(0);
                                            IComparable firstValue = first.Value.GetValue(first.Key) as IComparable;

                                            KeyValuePair<object, PropertyDescriptor> last = SubPropertyDescriptors[propD.Name].ElementAt(SubPropertyDescriptors[propD.Name].Count - 1);
                                            IComparable lastValue = last.Value.GetValue(last.Key) as IComparable;

                                            commonValueFlags[propD.Name] = firstValue.CompareTo(lastValue) == 0;
                                        }
                                    }
                                }
                            }

                            // The item is registered once per name, and the flag is then updated
                            // with this item's value included.
                            if (!SubPropertyDescriptors[propD.Name].ContainsKey(item))
                            {
                                SubPropertyDescriptors[propD.Name].Add(item, propD);

                                if (!commonValueFlags.ContainsKey(propD.Name))
                                    commonValueFlags.Add(propD.Name, null);

                                if (!commonValueFlags[propD.Name].HasValue)
                                {
                                    commonValueFlags[propD.Name] = AreAllValuesEqual(SubPropertyDescriptors[propD.Name]);
                                }
                                else
                                {
                                    // A true flag is rechecked by comparing the first registered
                                    // value with the last one; a false flag is never rechecked.
                                    // Example: with 5 registered first and a true flag, a third
                                    // item holding 7 gives 5 vs 7 and sets it false, and a fourth
                                    // holding 5 leaves it false.
                                    if (commonValueFlags[propD.Name] == true)
                                    {
                                        KeyValuePair<object, PropertyDescriptor> first = SubPropertyDescriptors[propD.Name].ElementAt(0);
                                        IComparable firstValue = first.Value.GetValue(first.Key) as IComparable;
                                        // A null or non-comparable first value leaves a true flag
                                        // unchanged.
                                        if (firstValue != null)
                                        {
                                            KeyValuePair<object, PropertyDescriptor> last = SubPropertyDescriptors[propD.Name].ElementAt(SubPropertyDescriptors[propD.Name].Count - 1);
                                            IComparable lastValue = last.Value.GetValue(last.Key) as IComparable;

                                            commonValueFlags[propD.Name] = firstValue.CompareTo(lastValue) == 0;
                                            // Two chart configurations that are not compatible
                                            // can't be edited together, so every record of the
                                            // property is removed and canContinue keeps it out of
                                            // the result.
                                            if (firstValue is GPropChartConfig chartConfig1 && lastValue is GPropChartConfig chartConfig2 && 
                                                !chartConfig1.IsCompatible(lastValue))
                                            {
                                                changeNotifiers.Remove(propD.Name);
                                                SubPropertyDescriptors.Remove(propD.Name);
                                                commonProperties.Remove(propD.Name);
                                                commonValueFlags.Remove(propD.Name);
                                                changedValues.Remove(propD.Name);
                                                canContinue = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The descriptor added is the first item's one from existingProperties.
                        if(canContinue) //false if the chart configurations are incompatible
                            newPDList.Add(existingProperty);
                        // Stops at the first match, so each property of this item adds at most one
                        // entry.
                        break;
                    }
                }
            }
            // An empty result makes every later call return empty too, because nothing is left to
            // match against.
            return newPDList;
        }
    }
}
