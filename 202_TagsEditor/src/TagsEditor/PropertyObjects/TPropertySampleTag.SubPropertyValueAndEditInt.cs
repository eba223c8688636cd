/*
 * Finds the sub-object behind a shared property when several tags are edited together, and colours
 * the integer bound editors. GetSubPropertyValue walks the descriptor groups in
 * PropertyDescriptorsByName and reads the named property from the instance. It hooks that value's
 * change and changing notifications and records in OptionalFlags whether all instances agree. It
 * also fills Observers, Subscriptions, propertyInfoCache and CommonTagProperties, all keyed by the
 * property name. EditInt_ProcessPropertyChanged reacts to edits of the MinValue and MaxValue
 * editors, which it looks up through GetNotifierByName.
 */
using Editors.PropertyObjects;
using ConfigSuite.AttributeHelper;
using System.Collections.Generic;
using System;
using Kernel.Helpers;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Media;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using PropertyChangingEventArgs = System.ComponentModel.PropertyChangingEventArgs;
using PropertyChangingEventHandler = System.ComponentModel.PropertyChangingEventHandler;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;

namespace TagsEditor.PropertyObjects
{
    public partial class TPropertySampleTag: TProperty, ICommonObject
    {
        #region object partial comparison

        /// <summary>
        /// Returns the value of oProperty on instance. Returns null when PropertyDescriptorsByName
        /// is empty or when no group's first value has exactly the instance's runtime type.
        /// </summary>
        public object GetSubPropertyValue(object instance, System.ComponentModel.PropertyDescriptor oProperty)
        {
            object propertyOwner = null;

            try
            {
                // isLoading stays false while caches and handlers are set up; the finally block
                // sets it back to true even if a lookup throws.
                isLoading = false;

                #region dispose and register events
                if (PropertyDescriptorsByName.Count > 0)
                {
                    foreach (KeyValuePair<string, Dictionary<object, System.ComponentModel.PropertyDescriptor>> mInstancePropertyDescriptorsPair in this.PropertyDescriptorsByName)
                    {
                        // Only the first entry of each group is inspected. Its descriptor value's
                        // runtime type must equal instance's type exactly, so an instance of a
                        // subclass does not match.
                        object mFirstInstance = mInstancePropertyDescriptorsPair.Value.Keys.ElementAt(0);
                        System.ComponentModel.PropertyDescriptor oPropertyDescriptor = mInstancePropertyDescriptorsPair.Value.Values.ElementAt(0);

                        if (!oPropertyDescriptor.GetValue(mFirstInstance).GetType().Equals(instance.GetType()))
                        {
                            continue;
                        }

                        // A cached name means this property was set up on an earlier pass, so the
                        // stored observer is used and the handlers are not registered a second
                        // time.
                        if (propertyInfoCache.ContainsKey(oProperty.Name))
                        {
                            propertyOwner = Observers[oProperty.Name];
                            continue;
                        }

                        #region verify property changed events
                        object mPropertyValue = oProperty.GetValue(instance);
                        INotifyPropertyChanged mWatchedInstance = mPropertyValue as INotifyPropertyChanged;

                        // Only values that implement both INotifyPropertyChanged and
                        // ICommonTagProperty get the handler; a value with plain
                        // INotifyPropertyChanged is returned without being watched.
                        if (mWatchedInstance != null && mWatchedInstance is ICommonTagProperty)
                        {
                            ((ICommonTagProperty)mWatchedInstance).RegisterOnPropertyChanged(HandleItemPropertyChanged);
                        }

                        propertyOwner = mPropertyValue;
                        #endregion

                        #region verify property changing events
                        // Changing notifications from the same value feed
                        // RecordUndoOnPropertyChanging, under the same ICommonTagProperty
                        // condition as above.
                        INotifyPropertyChanging mInstanceWatched = propertyOwner as INotifyPropertyChanging;

                        if (mInstanceWatched != null && mInstanceWatched is ICommonTagProperty)
                        {
                            ((ICommonTagProperty)mInstanceWatched).RegisterOnPropertyChanging(RecordUndoOnPropertyChanging);
                        }
                        #endregion

                        #region check values similarity
                        // OptionalFlags is tri-state: null means not yet compared, true means all
                        // instances share the value, and false means they differ.
                        if (!OptionalFlags.ContainsKey(oProperty.Name))
                        {
                            OptionalFlags.Add(oProperty.Name, null);
                        }

                        bool? bIsSame = OptionalFlags[oProperty.Name];

                        if (!bIsSame.HasValue)
                        {
                            // The first comparison for a name uses ArePropertyValuesEqual over
                            // every instance in the group.
                            OptionalFlags[oProperty.Name] = new bool?(ArePropertyValuesEqual(mInstancePropertyDescriptorsPair.Value, oProperty.Name));
                        }
                        else if (bIsSame.GetValueOrDefault())
                        {
                            // When the name is already marked equal, the value from the first
                            // cached entry is compared with the value from the last through
                            // IComparable, and the flag stays true only if CompareTo returns 0.
                            Dictionary<object, System.Reflection.PropertyInfo> mInstanceProperties = propertyInfoCache[oProperty.Name];

                            PropertyInfo oMainInstanceProperty = mInstanceProperties.ElementAt(0).Value;
                            IComparable v1 = oMainInstanceProperty.GetValue(mInstanceProperties.ElementAt(0).Key, null) as IComparable;

                            PropertyInfo oLastInstanceProperty = mInstanceProperties.ElementAt(mInstanceProperties.Count - 1).Value;
                            IComparable v2 = oLastInstanceProperty.GetValue(mInstanceProperties.ElementAt(mInstanceProperties.Count - 1).Key, null) as IComparable;

                            OptionalFlags[oProperty.Name] = new bool?(v1.CompareTo(v2) == 0);
                        }

                        bIsSame = OptionalFlags[oProperty.Name];
                        #endregion

                        #region consider if property changed
                        // GetValueOrDefault turns a null flag into false, so a property whose
                        // comparison is still unknown is shown as differing.
                        if (propertyOwner is ICommonTagProperty)
                        {
                            ((ICommonTagProperty)propertyOwner).IsCommonPropertyEqual = bIsSame.GetValueOrDefault();
                            ((ICommonTagProperty)propertyOwner).IsSampleProperty = true;
                        }
                        #endregion

                        #region initialize values cache
                        // Observers is the gate for filling the caches, so each name's entries are
                        // added only once.
                        if (Observers.ContainsKey(oProperty.Name))
                        {
                            continue;
                        }

                        Observers.Add(oProperty.Name, propertyOwner as INotifyPropertyChanged);

                        if (!Subscriptions.ContainsKey(oProperty.Name))
                        {
                            Subscriptions.Add(oProperty.Name, instance as INotifyPropertyChanged);
                        }

                        if (!propertyInfoCache.ContainsKey(oProperty.Name))
                        {
                            propertyInfoCache.Add(oProperty.Name, new Dictionary<object, PropertyInfo>());
                        }

                        if (!OptionalFlags.ContainsKey(oProperty.Name))
                        {
                            OptionalFlags.Add(oProperty.Name, null);
                        }

                        // Maps each instance's sub-object to the PropertyInfo for the same-named
                        // property on that sub-object's runtime type. For example, two tags with
                        // separate sub-objects give two entries under one name.
                        foreach (var property in mInstancePropertyDescriptorsPair.Value)
                        {
                            PropertyInfo info = property.Value.GetValue(property.Key).GetType().GetProperty(oProperty.Name);
                            propertyInfoCache[oProperty.Name].Add(property.Value.GetValue(property.Key), info);
                        }
                        #endregion
                    }

                    // Recorded once per name after the loop. The entry is null when no group
                    // matched or when the value is not an ICommonTagProperty.
                    if (!CommonTagProperties.ContainsKey(oProperty.Name))
                    {
                        CommonTagProperties.Add(oProperty.Name, propertyOwner as ICommonTagProperty);
                    }
                }
                #endregion
            }
            finally
            {
                isLoading = true;
            }

            return propertyOwner;
        }

        /// <summary>
        /// Shows the MinValue editor in gray while it holds Int32.MinValue and the MaxValue editor
        /// in gray while it holds Int32.MaxValue, and in black otherwise. Events from any other
        /// sender, including the InitialValue editor, change nothing.
        /// </summary>
        public void EditInt_ProcessPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ValidatedPropEditInt oMinEdit = this.GetNotifierByName("MinValue") as ValidatedPropEditInt;
            ValidatedPropEditInt oMaxEdit = this.GetNotifierByName("MaxValue") as ValidatedPropEditInt;
            ValidatedPropEditInt oInitialEdit = this.GetNotifierByName("InitialValue") as ValidatedPropEditInt;

            // The sender is matched by reference against the editors returned by
            // GetNotifierByName.
            if (sender == oMinEdit)
            {
                if (oMinEdit.Value == Int32.MinValue)
                {
                    oMinEdit.Foreground = Brushes.Gray;
                }
                else
                {
                    oMinEdit.Foreground = Brushes.Black;
                }
            }
            else if (sender == oMaxEdit)
            {
                if (oMaxEdit.Value == Int32.MaxValue)
                {
                    oMaxEdit.Foreground = Brushes.Gray;
                }
                else
                {
                    oMaxEdit.Foreground = Brushes.Black;
                }
            }
        }
        #endregion

    }    
}
