/*
 * Recomputes, for one entry of the change-notifier map, whether all its nested common properties
 * agree, and stores that result on the entry.
 */
using System;
using Kernel.Helpers;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows;
using ConfigSuite;

namespace Graphics.Objects
{
    public partial class GViewSelectedItems : Editors.IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, Editors.IHelpIndex, IDisposable, ICommonObject
    {
        void UpdateCommonEquality(string key)
        {
            // Starts true, so an entry with no nested ICommonProperty values counts as equal.
            var bIsCommonPropertyEqual = true;
            // A missing key or an entry that is not ICommonProperty leaves every flag unchanged.
            if (InstanceChangeNotifiers.ContainsKey(key))
            {
                var item = InstanceChangeNotifiers[key] as ICommonProperty;
                if (item != null)
                {
                    // Only browsable properties of the runtime type are checked, and values that
                    // are not ICommonProperty are skipped.
                    var itemProperties = TypeDescriptor.GetProperties(item.GetType(), new Attribute[] { new BrowsableAttribute(true) });
                    foreach (PropertyDescriptor property in itemProperties)
                    {
                        var value = property.GetValue(item) as ICommonProperty;
                        if (value != null)
                        {
                            bIsCommonPropertyEqual &= value.IsCommonPropertyEqual;
                        }
                        // One unequal value fixes the result at false, so the scan stops there.
                        if (!bIsCommonPropertyEqual)
                        {
                            break;
                        }
                    }
                    item.IsCommonPropertyEqual = bIsCommonPropertyEqual;
                }
            }
        }

        /// <summary>
        /// Reads and writes currentName directly, raising no change notification.
        /// </summary>
        public string ParentName
        {
            get { return currentName; }
            set { currentName = value; }
        }
    }
}
