/*
 * Builds the list of properties that every selected tag object shares and copies edits made on a
 * shared property object into each selected object. GetSelectionCommonProperties folds
 * CollectCommonProperties over TagProperties: the first call (null list) seeds descriptors from
 * the first object and resets tracking, and each later call registers one more object under those
 * descriptors. State keyed by property name is shared between the steps: PropertyDescriptorsByName
 * maps each object to its descriptor, ValidityFlags holds a nullable equality flag, and
 * ExtraValues caches the reference value used for comparison. HandleItemPropertyChanged reacts to
 * changes on the shared objects in commonProperties or nestedProperties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Collections = System.Collections;
using Collections_Generic = System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ConfigSuite;
using System.ComponentModel.DataAnnotations;
using TagsEditor.PropertyObjects;
using System.Collections.Generic;
using Kernel.Helpers;
using Memento;
using System.Linq;
using System.Reflection;
using Editors.PropertyObjects;

namespace TagsEditor.PropertyObjects
{
    public partial class TPropertySampleTag : TProperty, ICommonObject
    {
        #region Методы

        /// <summary>
        /// Pushes a change raised by a shared property object into the matching property of each
        /// selected object, then marks the shared object as holding one common value.
        /// </summary>
        private void HandleItemPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // allPropertiesEqual is true only while values are being copied below, so change
            // events raised by that copying return here instead of re-entering.
            if (allPropertiesEqual == true)
            {
                return;
            }

            // These names are bookkeeping raised by the shared objects themselves, not user edits,
            // so copying them would loop or overwrite flags.
            if (args.PropertyName == "IsCommonPropertyEqual" || args.PropertyName == "Error" || sender is IPropertyEnabled && args.PropertyName == "IsEnabled")
            {
                return;
            }

            // Work goes on only while isLoading is true and the undo history is not replaying;
            // every early return comes before beginPropertiesChanged, so begin and end stay
            // paired.
            if (undoHistory.InUndoRedo || isLoading == false)
            {
                return;
            }

            beginPropertiesChanged?.Invoke();

            // SingleOrDefault throws if two entries hold the same sender; with no match the
            // default pair has a null Key, which selects the nested branch.
            var key = commonProperties.SingleOrDefault(m => m.Value == sender);

            if (key.Key != null)
            {
                if (ObjectProperties.ContainsKey(key.Key))
                {
                    foreach (var i in ObjectProperties[key.Key])
                    {
                        // Each pair is an object and its descriptor, so GetValue reads that
                        // object's own property instance.
                        ICommonTagProperty a1 = i.Value.GetValue(i.Key) as ICommonTagProperty;

                        if (a1 != null)
                        {
                            allPropertiesEqual = true;

                            a1.IsCommonPropertyEqual = true;

                            // SetValue copies the property named in the event from the shared
                            // object into this object's instance; the guard around it is reset
                            // right after, so only this call is shielded.
                            a1.SetValue(key.Value, args.PropertyName);

                            allPropertiesEqual = false;
                        }
                    }

                    ((ICommonTagProperty)key.Value).IsCommonPropertyEqual = true;
                }
            }
            else
            {
                // Nested properties use SubProperties, whose entries are read with an indexed
                // GetValue(object, null) call.
                key = nestedProperties.SingleOrDefault(m => m.Value == sender);

                if (key.Key != null)
                {
                    foreach (var u in SubProperties[key.Key])
                    {
                        ICommonTagProperty a1 = u.Value.GetValue(u.Key, null) as ICommonTagProperty;

                        if (a1 != null)
                        {
                            allPropertiesEqual = true;

                            a1.IsCommonPropertyEqual = true;

                            a1.SetValue(key.Value, args.PropertyName);

                            allPropertiesEqual = false;
                        }
                    }

                    ((ICommonTagProperty)key.Value).IsCommonPropertyEqual = true;

                    // Only the nested path refreshes the flags after copying.
                    UpdateCommonPropertyFlags(key.Key);
                }
            }

            // Closes the change bracket opened by beginPropertiesChanged.
            endPropertiesChanged?.Invoke();
        }

        /// <summary>
        /// Returns the descriptors collected across all TagProperties, and drops tracking for any
        /// name not registered for every selected item.
        /// </summary>
        public PropertyDescriptorCollection GetSelectionCommonProperties()
        {
            // A null list tells CollectCommonProperties to seed from the first item; later passes
            // reuse the previous result.
            List<PropertyDescriptor> sharedDescriptors = null;

            foreach (TProperty item in TagProperties)
            {
                sharedDescriptors = CollectCommonProperties(sharedDescriptors, item);
            }

            // With no TagProperties the loop never runs, so an empty collection is returned.
            if (sharedDescriptors == null)
            {
                sharedDescriptors = new List<PropertyDescriptor>();
            }

            // The loop walks a copy so that entries can be removed from PropertyDescriptorsByName
            // during enumeration.
            using (var m = new Dictionary<string, Dictionary<object, PropertyDescriptor>>(PropertyDescriptorsByName).GetEnumerator())
            {
                while (m.MoveNext())
                {
                    // A name stays only if its object count equals SelectedItems.Count; with three
                    // selected items, a name registered for two is dropped. The returned
                    // descriptor list is not filtered here.
                    if (m.Current.Value.Count == SelectedItems.Count)
                    {
                        continue;
                    }

                    PropertyDescriptorsByName.Remove(m.Current.Key);
                    itemsObjectsEventHandler.Remove(m.Current.Key);
                    ValidityFlags.Remove(m.Current.Key);
                }
            }

            return new PropertyDescriptorCollection(sharedDescriptors.ToArray());
        }

        /// <summary>
        /// Adds one component to the running set of shared descriptors and updates the per-name
        /// equality flag, returning the descriptors to carry into the next call.
        /// </summary>
        private List<PropertyDescriptor> CollectCommonProperties(List<PropertyDescriptor> properties, object component)
        {

            List<PropertyDescriptor> result = new List<PropertyDescriptor>();


            if (properties == null)
            {
                // Seeding resets these maps, but ValidityFlags and ExtraValues keep their entries
                // from earlier selections.
                PropertyDescriptorsByName.Clear();
                itemsObjectsEventHandler.Clear();

                foreach (PropertyDescriptor m in TypeDescriptor.GetProperties(component.GetType(), new Attribute[] { BrowsableAttribute.Yes }))
                {
                    // Null values and values of type PropReadOnly or PropComm are never offered as
                    // shared properties.
                    if (m.GetValue(component) != null && m.IsBrowsable && m.Name != null && !(m.GetValue(component) is PropReadOnly) && !(m.GetValue(component) is PropComm))
                    {
                        result.Add(m);

                        PropertyDescriptorsByName.Add(m.Name, new Dictionary<object, PropertyDescriptor>());

                        PropertyDescriptorsByName[m.Name].Add(component, m);

                        // Only the key is reserved here; the handler value stays null.
                        itemsObjectsEventHandler.Add(m.Name, null);


                        if (!ValidityFlags.ContainsKey(m.Name))
                        {
                            ValidityFlags.Add(m.Name, null);
                        }


                        // Null means not yet computed; the flag then comes from
                        // AreDescriptorValuesEqual over the entries registered so far.
                        if (ValidityFlags[m.Name] == null)
                        {
                            ValidityFlags[m.Name] = AreDescriptorValuesEqual(PropertyDescriptorsByName[m.Name]);
                        }
                        else
                        {
                            // A false flag is left as is, so once values differ no later
                            // comparison can make the name equal again.
                            if (ValidityFlags[m.Name] == true)
                            {
                                IComparable referenceValue = null;
                                if (ExtraValues.ContainsKey(m.Name))
                                {
                                    referenceValue = ExtraValues[m.Name] as IComparable;
                                }
                                else
                                {
                                    PropertyDescriptor pd = PropertyDescriptorsByName[m.Name][component];
                                    if (pd != null)
                                    {
                                        referenceValue = pd.GetValue(component) as IComparable;
                                        ExtraValues.Add(m.Name, referenceValue);
                                    }
                                }

                                // The dictionary for this name was created just above with one
                                // component, so the count is 1 here and the flag is set to true.
                                if (PropertyDescriptorsByName[m.Name].Count > 1)
                                {
                                    KeyValuePair<object, PropertyDescriptor> lastitemsK = PropertyDescriptorsByName[m.Name].ElementAt(PropertyDescriptorsByName[m.Name].Count - 1);
                                    IComparable lastValue = lastitemsK.Value.GetValue(lastitemsK.Key) as IComparable;

                                    if (referenceValue == null && lastValue == null)
                                    {
                                        ValidityFlags[m.Name] = true;
                                    }
                                    else if ((referenceValue != null & lastValue == null) || (referenceValue == null && lastValue != null))
                                    {
                                        ValidityFlags[m.Name] = false;
                                    }
                                    else
                                    {
                                        ValidityFlags[m.Name] = (referenceValue.CompareTo(lastValue) == 0);
                                    }
                                }
                                else
                                {
                                    ValidityFlags[m.Name] = true;
                                }
                            }
                        }
                    }
                }

                return result;
            }

            // Every non-null descriptor from the previous pass is kept unless the type check below
            // removes it, so the list never gains names after seeding.
            foreach (PropertyDescriptor item in properties)
            {
                if (item != null)
                {
                    result.Add(item);

                    if (!itemsObjectsEventHandler.ContainsKey(item.Name))
                    {
                        itemsObjectsEventHandler.Add(item.Name, null);
                    }

                    // A name that was pruned earlier gets a fresh dictionary here, with its flag
                    // computed over the still-empty map.
                    if (!(PropertyDescriptorsByName.ContainsKey(item.Name)))
                    {
                        PropertyDescriptorsByName.Add(item.Name, new Dictionary<object, PropertyDescriptor>());

                        if (!ValidityFlags.ContainsKey(item.Name))
                        {
                            ValidityFlags.Add(item.Name, AreDescriptorValuesEqual(PropertyDescriptorsByName[item.Name]));
                        }
                    }

                    // Registering a component twice is skipped, so repeated calls do not change
                    // the flag.
                    if (!PropertyDescriptorsByName[item.Name].ContainsKey(component))
                    {
                        PropertyDescriptorsByName[item.Name].Add(component, item);

                        if (!ValidityFlags.ContainsKey(item.Name)) ValidityFlags.Add(item.Name, null);

                        if (ValidityFlags[item.Name] == null)
                        {
                            ValidityFlags[item.Name] = AreDescriptorValuesEqual(PropertyDescriptorsByName[item.Name]);
                        }
                        else
                        {
                            if (ValidityFlags[item.Name] == true)
                            {
                                IComparable referenceValue = null,
                                    itemValue = null;
                                // The reference value is cached per name; when it is absent, the
                                // first registered object's value is read and stored.
                                if (ExtraValues.ContainsKey(item.Name))
                                {
                                    referenceValue = ExtraValues[item.Name] as IComparable;
                                }
                                else
                                {
                                    KeyValuePair<object, PropertyDescriptor> firstitemsK = PropertyDescriptorsByName[item.Name].ElementAt(0);
                                    referenceValue = firstitemsK.Value.GetValue(firstitemsK.Key) as IComparable;
                                    ExtraValues.Add(item.Name, referenceValue);
                                }

                                PropertyDescriptor pd = PropertyDescriptorsByName[item.Name][component];

                                if (pd != null)
                                {
                                    itemValue = pd.GetValue(component) as IComparable;

                                    // Values of different runtime types cannot be compared, so the
                                    // property is removed from tracking and from the result; a
                                    // reference of int 5 with a value of string "5" removes the
                                    // name.
                                    if (referenceValue != null && itemValue != null && !referenceValue.GetType().Equals(itemValue.GetType()))
                                    {
                                        if (PropertyDescriptorsByName.ContainsKey(item.Name)) PropertyDescriptorsByName.Remove(item.Name);
                                        if (ValidityFlags.ContainsKey(item.Name)) ValidityFlags.Remove(item.Name);
                                        if (itemsObjectsEventHandler.ContainsKey(item.Name)) itemsObjectsEventHandler.Remove(item.Name);

                                        result.Remove(item);

                                        continue;
                                    }
                                }

                                // Values that do not implement IComparable become null through the
                                // as cast, so two such values count as equal here.
                                if (referenceValue == null && itemValue == null)
                                {
                                    ValidityFlags[item.Name] = true;
                                }
                                else if ((referenceValue != null && itemValue == null) || (referenceValue == null && itemValue != null))
                                {
                                    ValidityFlags[item.Name] = false;
                                }
                                else
                                {
                                    // With a reference of 5, a value of 5 keeps the flag true and
                                    // a value of 7 sets it false.
                                    ValidityFlags[item.Name] = (referenceValue.CompareTo(itemValue) == 0);
                                }
                            }
                        }
                    }
                }
            }
            // This list becomes the properties argument of the next call, or the final result in
            // GetSelectionCommonProperties.
            return result;
        } 
        #endregion
    }
}
