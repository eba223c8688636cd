/*
 * Extends the double editor value with an enabled flag that takes part in cloning, comparison and
 * copying. Clone and SetValue build on the base versions and add the flag. CompareTo acts as an
 * equality test, returning 0 only when both the value and the flag match.
 */
using System;
using Kernel;
using System.ComponentModel;


namespace Editors.PropertyObjects
{
    public class PropEditDoubleEnabled : PropEditDouble, IPropertyEnabled, IDisposable
    {
        protected Boolean m_isEnabled;

        public Boolean IsEnabled
        {
            get { return m_isEnabled; }
            set
            {
                // Equal values are skipped, so SetChanged fires only on real changes; unlike
                // Value, no SetChanging call comes before it.
                if (m_isEnabled == value)
                {
                    return;
                }
                m_isEnabled = value;
                SetChanged("IsEnabled");
            }
        }

        #region ICloneable

        public override Object Clone()
        {
            // The base Clone creates this runtime type, so the cast succeeds and only the flag is
            // left to copy.
            PropEditDoubleEnabled propEditDoubleEnabled = base.Clone() as PropEditDoubleEnabled;
            propEditDoubleEnabled.IsEnabled = IsEnabled;
            return propEditDoubleEnabled;
        }
        #endregion

        #region IComparable
        public override Int32 CompareTo(Object obj)
        {

            PropEditDoubleEnabled item = obj as PropEditDoubleEnabled;
            if (item == null)
            {
                return 1;
            }
            // Any difference, in either direction, gives 1, so the result tells equality but not
            // order.
            if (base.CompareTo(item) != 0)
            {
                return 1;
            }
            Boolean isEnabled = item.IsEnabled;
            if (isEnabled.CompareTo(IsEnabled) != 0)
            {
                return 1;
            }
            return 0;
        }
        #endregion

        public override void SetValue(Object newValue, String propertyName)
        {
            PropEditDoubleEnabled propEditDoubleEnabled = newValue as PropEditDoubleEnabled;
            if (propEditDoubleEnabled == null)
            {
                return;
            }
            // "IsEnabled" copies just the flag; every other name, including "Value", falls through
            // to the base and copies the number.
            switch (propertyName)
            {
                case "IsEnabled":
                    {
                        IsEnabled = propEditDoubleEnabled.IsEnabled;
                        return;
                    }
                default:
                    {
                        base.SetValue(newValue, propertyName);
                        return;
                    }
            }
        }

        /// <summary>
        /// Is needed to look-up the value for the Control
        /// </summary>
        [Browsable(false)]
        public override Boolean IsCommonPropertyEqual
        {
            get { return base.IsCommonPropertyEqual; }
            set { base.IsCommonPropertyEqual = value; }
        }

        [Browsable(false)]
        public override Boolean IsSampleProperty { get => base.IsSampleProperty; set => base.IsSampleProperty = value; }
    }
}
