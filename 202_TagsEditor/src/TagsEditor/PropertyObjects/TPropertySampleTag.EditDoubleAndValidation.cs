/*
 * Keeps a sample tag's MinValue, InitialValue and MaxValue sub-property editors consistent, and
 * supplies naming and comparison helpers for the tags being edited. The validators accept an edit
 * only if it keeps min ≤ initial ≤ max, and choose which rule to apply from the editor that raised
 * the edit. Both the validators and the change handler find their editors by name through
 * GetNotifierByName, which looks in itemsObjectsEventHandler first and then in Observers. The
 * comparison helpers read one property from every selected object to decide whether they share a
 * value, and UpdateCommonPropertyFlags folds the children's IsCommonPropertyEqual flags into the
 * parent's flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Editors.PropertyObjects;
using Kernel.Exceptions;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Helpers;
using System.ComponentModel;
using System.Windows.Media;

namespace TagsEditor.PropertyObjects
{
    public partial class TPropertySampleTag: TProperty, ICommonObject
    {
        #region "Event handling methods"
        /// <summary>
        /// Shows the MaxValue or MinValue editor in gray while it holds its float extreme, and in
        /// black otherwise. Senders other than those two editors are left unchanged.
        /// </summary>
        public void EditDouble_ProcessPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GetNotifierByName("InitialValue");
            ValidatedPropEditDouble pMaxValue = GetNotifierByName("MaxValue") as ValidatedPropEditDouble;
            ValidatedPropEditDouble pMinValue = GetNotifierByName("MinValue") as ValidatedPropEditDouble;

            // The float limits are widened to double and compared exactly, so a MaxValue of
            // exactly float.MaxValue turns gray, while a larger double such as double.MaxValue
            // stays black.
            double dMaxValue = float.MaxValue;
            double dMinValue = float.MinValue;

            if (sender == pMaxValue)
            {
                if (pMaxValue.Value == dMaxValue)
                {
                    pMaxValue.Foreground = Brushes.Gray;
                    return;
                }
                else
                    pMaxValue.Foreground = Brushes.Black;
            }
            if (sender == pMinValue)
            {
                if (pMinValue.Value == dMinValue)
                {
                    pMinValue.Foreground = Brushes.Gray;
                    return;
                }
                else
                    pMinValue.Foreground = Brushes.Black;
            }
        }
        /// <summary>
        /// Returns false with a formatted message when the edited int value breaks min ≤ initial ≤
        /// max. If any of the three editors is not a ValidatedPropEditInt, the edit is accepted and
        /// errorMessage is left unchanged.
        /// </summary>
        private bool ValidateIntRange(ValidatedPropEditInt editInt, int value, ref string errorMessage)
        {
            ValidatedPropEditInt pMin = GetNotifierByName("MinValue") as ValidatedPropEditInt;
            ValidatedPropEditInt pMax = GetNotifierByName("MaxValue") as ValidatedPropEditInt;
            ValidatedPropEditInt pInitial = GetNotifierByName("InitialValue") as ValidatedPropEditInt;

            if (pMin != null && pMax != null && pInitial != null)
            {
                // The editor is matched by reference. For example, with min 0 and initial 5, a new
                // max of 3 passes the min check but fails the initial check, and the message is
                // formatted with 5. A max equal to the initial value is accepted.
                if (editInt == pMax)
                {
                    if (value < pMin.Value)
                    {
                        errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.Error_MaxValueLessThanMinValue, pMin.Value);
                        return false;
                    } 
                    if (value < pInitial.Value)
                    {
                        errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.Error_MaxValueLessThanInitialValue, pInitial.Value);
                        return false;
                    }
                    else
                    {
                        errorMessage = null;
                        return true;
                    }
                }
                else if (editInt == pMin)
                {
                    // The mirror of the max rule. With max 10 and initial 5, a new min of 7 is
                    // rejected with the initial-value message, formatted with 5.
                    if (value > pMax.Value)
                    {
                        errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.Error_MinValueGreaterThanMaxValue, pMax.Value);
                        return false;
                    }
                    if (value > pInitial.Value)
                    {
                        errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.Error_MinValueGreaterThanInitialValue, pInitial.Value);
                        return false;
                    }
                    else
                    {
                        errorMessage = null;
                        return true;
                    }
                }
                else
                {
                    // Any other editor is treated as the initial value and must lie inside the
                    // current bounds, ends included. With min 0 and max 10, a value of 11 fails
                    // and both bounds are written into the message.
                    if (value < pMin.Value || value > pMax.Value)
                    {
                        errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.Error_InitialValueOutOfRange, pMin.Value, pMax.Value);
                        return false;
                    }
                    else
                    {
                        errorMessage = null;
                        return true;
                    } 
                }
            }
            else
                return true;
        }
        /// <summary>
        /// The double version of the range check. It also rejects a missing value, that is text
        /// that did not parse, before any editor lookup. That message is formatted with the
        /// argument 1.
        /// </summary>
        private bool ValidateDoubleValue(ValidatedPropEditDouble editDouble, double? value, ref string errorMessage)
        {
            if (!value.HasValue)
            {
                errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.DoubleValidationRules_InvalidDouble, 1);
                return false;
            }

            ValidatedPropEditDouble pInitial = GetNotifierByName("InitialValue") as ValidatedPropEditDouble;
            ValidatedPropEditDouble pMaxDouble = GetNotifierByName("MaxValue") as ValidatedPropEditDouble;
            ValidatedPropEditDouble pMinDouble = GetNotifierByName("MinValue") as ValidatedPropEditDouble;

            // If any of the three editors is not a ValidatedPropEditDouble, the edit is accepted
            // and errorMessage is not touched.
            if (pMinDouble != null && pMaxDouble != null && pInitial != null)
            {
                //Case of property in focus MaxValue
                if (editDouble == pMaxDouble)
                {
                    if (value < pMinDouble.Value)
                    {
                        errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.Error_MaxValueLessThanMinValue, pMinDouble.Value);
                        return false;
                    }
                    else if (value < pInitial.Value)
                    {
                        errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.Error_MaxValueLessThanInitialValue, pInitial.Value);
                        return false;
                    }
                    else
                    {
                        errorMessage = null;
                        return true;
                    }
                }
                else if (editDouble == pMinDouble)
                {
                    if (value > pMaxDouble.Value)
                    {
                        errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.Error_MinValueGreaterThanMaxValue, pMaxDouble.Value);
                        return false;
                    }
                    else if (value > pInitial.Value)
                    {
                        errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.Error_MinValueGreaterThanInitialValue, pInitial.Value);
                        return false;
                    }
                    else
                    {
                        errorMessage = null;
                        return true;
                    }
                }
                else
                {
                    // Equal bounds are accepted. With min 2 and max 2, an initial value of 2
                    // passes.
                    if (value < pMinDouble.Value || value > pMaxDouble.Value)
                    {
                        errorMessage = string.Format(ConfigSuite.Internationalization.StringTable.Error_InitialValueOutOfRange, pMinDouble.Value, pMaxDouble.Value);
                        return false;
                    }
                    else
                    {
                        errorMessage = null;
                        return true;
                    }
                }
            }
            else
                return true;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// When m_oTagArray is set, the reference is built from the array's parent name and its own
        /// atomic name. Otherwise it falls back to the first entry of TagProperties, using the
        /// parent of that tag together with the fixed "Common Properties" section. It returns null
        /// when neither source is available.
        /// </summary>
        public override EditorReference GetEditorReference()
        {
            if (m_oTagArray != null)
            {
                return new TagEditorReference(m_oTagArray.GetParent().Name, m_oTagArray.AtomicName, false);
            }
            // Only the first selected tag is used here, even when several tags are selected.
            var property = TagProperties.Count > 0 ? TagProperties[0] : null;
            if (property != null)
            {
                ITypeString tag = property.TagObject as ITypeString; // property.TagObject is the object being edited, that is the Tag object whose properties we are editing
                if(tag!=null && tag.GetParent() != null)
                    return new TagEditorReference(tag.GetParent().Name, "Common Properties", false);
                
            }
            return null;
        }
        /// <summary>
        /// The display name of the selection: the atomic names of the edited tags, joined with
        /// commas.
        /// </summary>
        public override string PGName
        {
            get
            {
                string[] selectedTagArray = null;
                if (TagProperties != null)
                {
                    selectedTagArray = new string[TagProperties.Count];
                    for (int i = 0; i < TagProperties.Count; i++)
                    {
                        // An entry whose TagObject is null stays null in the array, and
                        // string.Join renders a null entry as an empty string. A non-null
                        // TagObject that is not an ITypeString makes the cast throw an
                        // InvalidCastException.
                        if (TagProperties[i].TagObject != null)
                        {
                            selectedTagArray[i] = ((ITypeString)TagProperties[i].TagObject).AtomicName;
                        }
                    }
                    // If there are more than three names, only the first three are shown. For
                    // example, tags A, B, C and D give "A, B, C... ".
                    if (selectedTagArray.Length > 3)
                        return selectedTagArray[0] + ", " + selectedTagArray[1] + ", " + selectedTagArray[2] + "... ";
                    else
                        return string.Join(", ", selectedTagArray);
                }
                // A null TagProperties yields an empty name.
                return "";
            }
        }
        #endregion

        #region Private methods

        //Find KeyValuePair of matching given object property
        private KeyValuePair<string, INotifyPropertyChanged> FindNotifierEntry(object prop) 
        {
            // Matches by reference, not by value equality. A default KeyValuePair has a null Key,
            // and that null Key is what signals "not found" before the Observers search.
            var matchingKvp = itemsObjectsEventHandler.FirstOrDefault(kvp => kvp.Value == prop);
            if (matchingKvp.Key == null)
            {
                matchingKvp = Observers.FirstOrDefault(kvp => kvp.Value == prop);
            }
            // If neither collection holds the object, the default pair is returned, with a null
            // key and a null value.
            return matchingKvp;
        }
        //getter method for sub properties object by name from the ones stored in keyvalue pairs
        private INotifyPropertyChanged GetNotifierByName(string name)
        {
            // When both collections hold the name, the entry in itemsObjectsEventHandler wins.
            if (itemsObjectsEventHandler.ContainsKey(name))
            {
                return itemsObjectsEventHandler[name];
            }
            else
            {
                return Observers[name];
            }
        }

        //common property and common sublevel properties checker
        private bool AreDescriptorValuesEqual(Dictionary<object, PropertyDescriptor> dict)
        {
            // With zero or one entries there is nothing to compare, so the values count as equal.
            // Every other entry is read through its descriptor and compared with the first using
            // CompareTo. A value that is not IComparable becomes null through the as cast.
            if (dict.Count > 1)
            {
                IComparable firstvalue = dict.ElementAt(0).Value.GetValue(dict.ElementAt(0).Key) as IComparable;
                for (int i = 1; i < dict.Count; ++i)
                {
                    IComparable value = dict.ElementAt(i).Value.GetValue(dict.ElementAt(i).Key) as IComparable;
                    // A null first value matches only null values. For example, the values 5, 5
                    // and null return false at the third entry.
                    if (firstvalue == null ? value != null : firstvalue.CompareTo(value) != 0)
                        return false;
                }
            }
            return true;
        }

        //variant for the case of command properties
        private bool AreInfoValuesEqual(Dictionary<object, PropertyInfo> dict)
        {
            if (dict.Count > 1)
            {
                // Reads each object's value through PropertyInfo rather than a PropertyDescriptor
                // and compares every value with the first.
                IComparable firstvalue = dict.ElementAt(0).Value.GetValue(dict.ElementAt(0).Key) as IComparable;
                for (int i = 1; i < dict.Count; ++i)
                {
                    IComparable value = dict.ElementAt(i).Value.GetValue(dict.ElementAt(i).Key) as IComparable;
                    if (firstvalue.CompareTo(value) != 0)
                        return false;
                }
            }
            return true;
        }

        //variant for the case of command control properties
        private bool ArePropertyValuesEqual(Dictionary<object, PropertyDescriptor> dict, string name)
        {
            if (dict.Count > 1)
            {
                // Each object's value is found in two steps: the descriptor value first, then the
                // property called name on that value's runtime type. Objects of different types
                // can therefore be compared, as long as each type has that property.
                var o = dict.ElementAt(0).Value.GetValue(dict.ElementAt(0).Key);
                IComparable firstvalue = o.GetType().GetProperty(name).GetValue(o) as IComparable;
                for (int i = 1; i < dict.Count; ++i)
                {
                    o = dict.ElementAt(i).Value.GetValue(dict.ElementAt(i).Key);
                    IComparable value = o.GetType().GetProperty(name).GetValue(o) as IComparable;
                    if (firstvalue == null ? value != null : firstvalue.CompareTo(value) != 0)
                        return false;
                }
            }
            return true;
        }

        //sets IsCommonPropertyEqual value in commonproperty/control object based on names
        private void UpdateCommonPropertyFlags(string subPropertyName)
        {
            // Walks the browsable properties of the subscribed object and ANDs the
            // IsCommonPropertyEqual flags of the children that are ICommonTagProperty. Children of
            // any other type do not affect the result.
            ICommonTagProperty m_TagNameProp = Subscriptions[subPropertyName] as ICommonTagProperty;
            if (m_TagNameProp != null)
            {
                bool sameValue = true;
                foreach (PropertyDescriptor propdescription in TypeDescriptor.GetProperties(m_TagNameProp.GetType(), new Attribute[] { BrowsableAttribute.Yes }))
                {
                    var prop = propdescription.GetValue(m_TagNameProp);
                    if (prop is ICommonTagProperty ctp)
                        sameValue &= ctp.IsCommonPropertyEqual;
                    // The loop stops at the first child that differs, since the result can no
                    // longer become true.
                    if (!sameValue)
                        break;
                }
                // The parent flag is true when no child differs, including when there are no
                // children. For example, children with the flags true and false give false.
                m_TagNameProp.IsCommonPropertyEqual = sameValue;
            }
        }

        #endregion
    }
}
