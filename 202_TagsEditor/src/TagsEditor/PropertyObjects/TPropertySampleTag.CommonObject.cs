/*
 * Synchronises a multi-selection tag editor's shared view with the values its selected items have
 * in common. Two passes do the same job, one over top-level properties (EqualsProp and
 * commonProperties) and one over sub-properties of expandable objects (EqualsSubProp and
 * nestedProperties). A name flagged equal gets the first item's value copied in. Any other name is
 * reset to a fresh instance of its own type. Change and undo handlers are detached around every
 * write, and CommonObject exposes cachedValue, the object these writes update.
 */
namespace TagsEditor.PropertyObjects
{
    using ConfigSuite.AttributeHelper;
    using Editors.PropertyObjects;
    using Microsoft.Windows.Controls.PropertyGrid.Attributes;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    public partial class TPropertySampleTag : TProperty, Kernel.Helpers.ICommonObject
    {
        public void UpdateCommomObject()
        {
            // allPropertiesEqual is raised for this pass and lowered at the end.
            this.allPropertiesEqual = true;

            // Each entry's value is true when all selected items share the value, and false or
            // null when they differ.
            foreach (KeyValuePair<string, bool?> pair in this.EqualsProp)
            {
                bool? nullable = pair.Value;
                if (nullable.HasValue && nullable.Value)
                {
                    // Names with no entry in commonProperties have no shared view to update, so
                    // they are skipped.
                    if (!this.commonProperties.ContainsKey(pair.Key))
                    {
                        continue;
                    }
                    // When every item agrees, the first item's (owner, descriptor) pair is enough
                    // to read the shared value.
                    KeyValuePair<object, PropertyDescriptor> current = this.PropertyDescriptorsByName[pair.Key].ElementAt(0);
                    Editors.PropertyObjects.ICommonTagProperty sharedValue = current.Value.GetValue(current.Key) as Editors.PropertyObjects.ICommonTagProperty;
                    if (sharedValue == null)
                    {
                        continue;
                    }
                    sharedValue.IsCommonPropertyEqual = true;
                    PropertyInfo cachedProperty = this.cachedValue.GetType().GetProperty(pair.Key);
                    if (cachedProperty == null)
                    {
                        continue;
                    }
                    // Properties marked with IsCommonPropertyAttribute get the equality flag but
                    // keep their current value.
                    if (Attribute.GetCustomAttributes(cachedProperty, typeof(IsCommonPropertyAttribute), true).Length != 0)
                    {
                        continue;
                    }
                    (cachedProperty.GetValue(this.cachedValue, null) as Editors.PropertyObjects.ICommonTagProperty).SetValue(sharedValue, null);
                    Editors.PropertyObjects.ICommonTagProperty common = (Editors.PropertyObjects.ICommonTagProperty)this.commonProperties[pair.Key];
                    // Handlers are removed before SetValue and added back after it, so this sync
                    // runs no HandleItemPropertyChanged logic and records no undo step through
                    // RecordUndoOnPropertyChanging. Re-adding them in this order restores the same
                    // subscriptions.
                    common.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.HandleItemPropertyChanged));
                    common.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.RecordUndoOnPropertyChanging));
                    common.SetValue(sharedValue, "");
                    common.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.RecordUndoOnPropertyChanging));
                    common.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.HandleItemPropertyChanged));
                }
                else
                {
                    // Differing or unknown values take this branch.
                    if (!this.commonProperties.ContainsKey(pair.Key))
                    {
                        continue;
                    }
                    PropertyInfo info3 = this.cachedValue.GetType().GetProperty(pair.Key);
                    if (info3 == null)
                    {
                        continue;
                    }
                    // Entries that do not implement ICommonTagProperty are skipped before anything
                    // is written.
                    Editors.PropertyObjects.ICommonTagProperty property = this.commonProperties[pair.Key] as Editors.PropertyObjects.ICommonTagProperty;
                    if (property == null)
                    {
                        continue;
                    }
                    property.IsCommonPropertyEqual = false;
                    if (Attribute.GetCustomAttributes(info3, typeof(IsCommonPropertyAttribute), true).Length != 0)
                    {
                        continue;
                    }
                    property.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.HandleItemPropertyChanged));
                    property.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.RecordUndoOnPropertyChanging));
                    // A new instance of the property's runtime type, built with its parameterless
                    // constructor, clears the view. For example, if two items differ, the grid
                    // shows a default value instead of either item's value.
                    property.SetValue(Activator.CreateInstance(property.GetType()), "");
                    property.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.RecordUndoOnPropertyChanging));
                    property.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.HandleItemPropertyChanged));
                }
            }

            // nestedProperties is rebuilt from scratch on each call, so sub-properties of objects
            // removed since the last call do not linger.
            this.nestedProperties.Clear();

            if (this.cachedValue != null)
            {
                foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(this.cachedValue.GetType(), new System.Attribute[] { BrowsableAttribute.Yes }))
                {
                    // Only browsable properties carrying ExpandableObjectAttribute contribute
                    // sub-properties.
                    if (descriptor.Attributes.OfType<ExpandableObjectAttribute>().ToList().Count <= 0)
                    {
                        continue;
                    }
                    object subObject = descriptor.GetValue(this.cachedValue);
                    foreach (PropertyDescriptor subDescriptor in TypeDescriptor.GetProperties(subObject.GetType(), new System.Attribute[] { BrowsableAttribute.Yes }))
                    {
                        INotifyPropertyChanged subPropertyValue = this.GetSubPropertyValue(subObject, subDescriptor) as INotifyPropertyChanged;
                        // Keys are bare sub-property names, so when two expandable objects both
                        // have a sub-property called, say, Name, the one enumerated last wins.
                        if (this.nestedProperties.ContainsKey(subDescriptor.Name))
                        {
                            this.nestedProperties[subDescriptor.Name] = subPropertyValue;
                        }
                        else
                        {
                            this.nestedProperties.Add(subDescriptor.Name, subPropertyValue);
                        }
                    }
                }
            }

            foreach (KeyValuePair<string, bool?> pair in this.EqualsSubProp)
            {
                bool? isEqual = pair.Value;
                // Same rule as the top-level pass, but here the shared value is read by reflection
                // from the Subscriptions entry under the same name.
                if (isEqual.HasValue && isEqual.Value)
                {
                    if (!this.nestedProperties.ContainsKey(pair.Key))
                    {
                        continue;
                    }
                    INotifyPropertyChanged subscription = this.Subscriptions[pair.Key];
                    Editors.PropertyObjects.ICommonTagProperty sharedValue = subscription.GetType().GetProperty(pair.Key).GetValue(subscription, null) as Editors.PropertyObjects.ICommonTagProperty;
                    // The equality flag is set only on a non-null value, but the write below runs
                    // either way.
                    if (sharedValue != null)
                    {
                        sharedValue.IsCommonPropertyEqual = true;
                    }
                    Editors.PropertyObjects.ICommonTagProperty nested = (Editors.PropertyObjects.ICommonTagProperty)this.nestedProperties[pair.Key];
                    nested.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.HandleItemPropertyChanged));
                    nested.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.RecordUndoOnPropertyChanging));
                    nested.SetValue(sharedValue, "");
                    nested.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.RecordUndoOnPropertyChanging));
                    nested.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.HandleItemPropertyChanged));
                }
                else
                {
                    if (!this.nestedProperties.ContainsKey(pair.Key))
                    {
                        continue;
                    }
                    _ = this.Subscriptions[pair.Key];
                    // A nested entry that is not an ICommonTagProperty is skipped before its flag
                    // or value changes.
                    Editors.PropertyObjects.ICommonTagProperty observer = this.nestedProperties[pair.Key] as Editors.PropertyObjects.ICommonTagProperty;
                    if (observer == null)
                    {
                        continue;
                    }
                    observer.IsCommonPropertyEqual = false;
                    observer.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.HandleItemPropertyChanged));
                    observer.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.RecordUndoOnPropertyChanging));
                    // As with top-level properties, differing sub-properties are reset to a fresh
                    // default instance while handlers are detached.
                    observer.SetValue(Activator.CreateInstance(observer.GetType()), "");
                    observer.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.RecordUndoOnPropertyChanging));
                    observer.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.HandleItemPropertyChanged));
                }
            }

            this.allPropertiesEqual = false;
        }

        /// <summary>
        /// Returns cachedValue itself, the same object the first pass writes shared values into.
        /// </summary>
        public object CommonObject =>
            this.cachedValue;
    }
}
