/*
 * Builds the property-grid view shared by a multi-selection of tags and records undo entries for
 * it. CreateCommomProps makes a sample tag from the first selected item, wraps it in a new
 * property object of that item's type, and stores that object in cachedValue. Each browsable
 * property of the object goes into commonProperties, and non-expandable ones get change and
 * changing handlers and are registered in CommonTagProperties. RecordUndoOnPropertyChanging uses
 * that table to find which property is about to change and pushes a memento to undoHistory.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ConfigSuite;
using Editors.PropertyObjects;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Memento;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;
using TagMementos;
// ReSharper disable UnusedVariable

namespace TagsEditor.PropertyObjects
{
    public partial class TPropertySampleTag : TProperty, ICommonObject
    {
        public void CreateCommomProps()
        {
            // Both tables are emptied first so a rebuild starts from nothing; with an empty
            // selection they stay empty.
            commonProperties.Clear();
            nestedProperties.Clear();

            if (SelectedItems.Count <= 0)
            {
                return;
            }

            ITypeString sampleTag = null;

            // The sample is a copy, so editing the common view does not touch the first selected
            // tag's own object; tags that cannot be cloned get a fresh instance made from their
            // StringType.
            if (SelectedItems[0].TagObject is ICloneable)
                sampleTag = ((ICloneable)SelectedItems[0].TagObject).Clone() as ITypeString;
            else
            {
                sampleTag = new TagFactory().Create(((ITypeString)SelectedItems[0].TagObject).StringType) as ITypeString;
            }

            // The constructor of the selected item's concrete type is called with the grid name,
            // the sample tag and false, so that type needs a matching three-argument constructor.
            TProperty sampleObjForCommonProperties =
                (TProperty)Activator.CreateInstance(SelectedItems[0].GetType(), new object[] { PGName, sampleTag, false });
            cachedValue = sampleObjForCommonProperties;

            // Only properties marked browsable are collected.
            PropertyDescriptorCollection propertiesOfCommonObject = 
                TypeDescriptor.GetProperties(cachedValue.GetType(), new Attribute[] { BrowsableAttribute.Yes });

            foreach (PropertyDescriptor property in propertiesOfCommonObject)
            {
                var propValue = property.GetValue(cachedValue);
                commonProperties.Add(property.Name, propValue);

                // Expandable properties are stored in commonProperties but get no handlers and are
                // not registered in CommonTagProperties.
                if (property.Attributes.OfType<ExpandableObjectAttribute>().ToList().Count == 0)
                {
                    if (propValue is INotifyPropertyChanged notifyPropValue)
                    {
                        notifyPropValue.PropertyChanged += HandleItemPropertyChanged;
                    }
                    if (propValue is INotifyPropertyChanging notifyingPropValue)
                    {
                        notifyingPropValue.PropertyChanging += RecordUndoOnPropertyChanging;
                    }
                    // The indexer replaces an entry kept in CommonTagProperties from an earlier
                    // call, so the table refers to the current property objects.
                    if (propValue is ICommonTagProperty commonTagProperty)
                    {
                        CommonTagProperties[property.Name] = commonTagProperty;
                    }
                }

                // Every ICommonTagProperty value except PropReadOnly ones is flagged as belonging
                // to the sample.
                if (!(propValue is PropReadOnly) && propValue is ICommonTagProperty tagProperty)
                {
                    tagProperty.IsSampleProperty = true;
                }

                switch (propValue)
                {
                    case ValidatedPropEditDouble valueDouble:
                        // Names are matched by substring and in this order, so a property named,
                        // for example, "LowMinValue" gets Name "MinValue" and accepts null, while
                        // the InitialValue case does not set AcceptNullValue; any other double
                        // property is left unconfigured.
                        if (!property.Name.Contains("MinValue") && !property.Name.Contains("MaxValue") && !property.Name.Contains("InitialValue"))
                        {
                            break;
                        }
                        if (property.Name.Contains("MinValue"))
                        {
                            valueDouble.Name = "MinValue";
                            valueDouble.AcceptNullValue = true;
                        }
                        else if (property.Name.Contains("MaxValue"))
                        {
                            valueDouble.Name = "MaxValue";
                            valueDouble.AcceptNullValue = true;
                        }
                        else
                        {
                            valueDouble.Name = "InitialValue";
                        }
                        valueDouble.RegisterOnPropertyChanged(EditDouble_ProcessPropertyChanged);
                        valueDouble.AcceptValueDoubleEvent += ValidateDoubleValue;
                        break;
                    case ValidatedPropEditInt valueInt:
                        if (!property.Name.Contains("MinValue") && !property.Name.Contains("MaxValue") && !property.Name.Contains("InitialValue"))
                        {
                            break;
                        }
                        // Unlike the double case, integer limits leave AcceptNullValue as it is.
                        if (property.Name.Contains("MinValue"))
                        {
                            valueInt.Name = "MinValue";
                        }
                        else if (property.Name.Contains("MaxValue"))
                        {
                            valueInt.Name = "MaxValue";
                        }
                        else
                        {
                            valueInt.Name = "InitialValue";
                        }
                        valueInt.RegisterOnPropertyChanged(EditInt_ProcessPropertyChanged);
                        valueInt.AcceptValueIntEvent += ValidateIntRange;
                        break;
                }
            }
        }

        private void RecordUndoOnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Changes applied while undoing or redoing are not recorded again.
            if (undoHistory.InUndoRedo)
                return;

            // The sender's position among the table's values is passed to ElementAt to get its
            // key, so both steps rely on the same enumeration order.
            var i = CommonTagProperties.Values.ToList().IndexOf(sender as ICommonTagProperty);
            var entry = CommonTagProperties.ElementAt(i);

            // Because this runs on PropertyChanging, the clone holds the value from before the
            // edit, stored with its index, its key, whether it is also a nested property, and its
            // equality flag.
            var memento = new TagMemento2.EntryMemento
            (
                i, 
                entry.Key,
                nestedProperties.Values.Contains(entry.Value),
                ((ICloneable)entry.Value).Clone(),
                entry.Value.IsCommonPropertyEqual
            );

            undoHistory.Do(memento);
        }
    }
}
