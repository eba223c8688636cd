/*
 * Holds one nullable double for a property editor, serialized under the name Value and starting at
 * 0. Writes to Value pass a change test built on decimal count and formatted text, then raise the
 * base container's SetChanging and SetChanged notifications. Clone, SetValue and CompareTo all
 * read or write through that same property. Two extra flags, IsCommonPropertyEqual and
 * IsSampleProperty, are kept alongside it for the editor.
 */
using System;
using System.Windows;
using Kernel;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Editors.PropertyObjects
{
    public class PropEditDouble : AbstractPropertyContainer, ICloneable, IComparable, ICommonTagProperty
    {
        [DataMember(Name = "Value")]
        protected Double? m_dValue = 0d;

        [HideProperty]
        public virtual Double? Value
        {
            get { return m_dValue; }
            set
            {
                // The decimal counts of the new and the stored value, both taken in the current
                // culture, drive the three change checks below, and any one of them marks the
                // value as changed.
                int dcVal = WPFHelpers.Converters.ExponentialToDoubleConverter.getDecimalCount(value, System.Globalization.CultureInfo.CurrentCulture);
                int dcMDVal = WPFHelpers.Converters.ExponentialToDoubleConverter.getDecimalCount(m_dValue, System.Globalization.CultureInfo.CurrentCulture);

                // The value counts as changed if its decimal count or its formatted representation differs
                bool valueChanged = false;
                valueChanged |= dcVal != dcMDVal;
                valueChanged |= dcVal == 0 && dcMDVal == 0 && !m_dValue.ToString().Equals(value.ToString());
                // When both counts are positive, each value is formatted in exponential notation
                // with its own count. For example, with both counts at 2, 1.23 formats as
                // "1.23e+000" on each side, so no change is recorded.
                valueChanged |= dcVal > 0 && dcMDVal > 0 && !m_dValue.Value.ToString("e" + dcMDVal.ToString(), System.Globalization.CultureInfo.InvariantCulture).Equals(value.Value.ToString("e" + dcVal.ToString(), System.Globalization.CultureInfo.InvariantCulture));

                if (valueChanged)
                {
                    // SetChanging is skipped during undo or redo, but SetChanged always follows
                    // the store.
                    if (!InUndoRedo)
                    {
                        SetChanging("Value");
                    }
                    m_dValue = value;
                    SetChanged("Value");
                }
            }
        }


        #region ICloneable
        public virtual Object Clone()
        {
            // Creating the runtime type gives a subclass a clone of its own type, and assigning
            // through Value fires the clone's change notifications.
            var clone = Activator.CreateInstance(this.GetType()) as PropEditDouble;
            clone.Value = this.Value;
            return clone;
        }
        #endregion

        #region IComparable
        /// <summary>
        /// Returns 1 for input that is not a PropEditDouble and when exactly one side is null, and
        /// 0 when both are null. Otherwise it compares the other value to this one: other 5 and
        /// this 2 gives 1.
        /// </summary>
        public virtual Int32 CompareTo(Object obj)
        {

            PropEditDouble item = obj as PropEditDouble;
            if (item == null)
            {
                return 1;
            }
            Double? value = item.Value;
            if (value == null)
            {
                return Value == null ? 0 : 1;
            }
            Double num = value.Value;
            value = Value;
            if (value == null)
            {
                return 1;
            }
            return num.CompareTo(value.Value);
        }
        #endregion

        /// <summary>
        /// Copies Value from another PropEditDouble whatever propertyName says; any other input is
        /// ignored.
        /// </summary>
        public virtual void SetValue(Object newValue, String propertyName)
        {
            PropEditDouble propDbl = newValue as PropEditDouble;
            if (propDbl == null)
            {
                return;
            }
            Value = propDbl.Value;
        }

        protected Boolean m_commonPropertyEqual = true;

        [Browsable(false)]
        public virtual Boolean IsCommonPropertyEqual
        {
            get { return m_commonPropertyEqual; }
            set
            {
                // Only a real change raises the notification.
                if (m_commonPropertyEqual == value)
                {
                    return;
                }
                m_commonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }


        /// <summary>
        /// A plain stored flag; setting it raises no notification.
        /// </summary>
        protected Boolean m_sampleProperty = false;
        [Browsable(false)]
        public virtual Boolean IsSampleProperty { get => m_sampleProperty; set => m_sampleProperty = value; }
    }
}
