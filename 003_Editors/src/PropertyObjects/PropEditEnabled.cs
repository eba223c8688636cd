/*
 * Adds an IsEnabled flag and a hidden AcceptReservedWords flag to the PropEdit editor model. Each
 * flag raises SetChanged only when its value actually changes. Clone, CompareTo and SetValue each
 * combine the base PropEdit work with handling of IsEnabled, so the flag is carried through
 * copies, equality checks and per-property value transfers.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// The contract name is PropEdit, not this class's name, so serialized data carries that name.
    /// </summary>
    [DataContract(Name = "PropEdit", Namespace = "Editors.PropertyObjects")]
    public class PropEditEnabled : PropEdit, IPropertyEnabled, IDisposable
    {
        bool isEnabled;

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;

                isEnabled = value;
                SetChanged("IsEnabled");
            }
        }

        public PropEditEnabled()
            :base()
        {
        }

        public override object Clone()
        {
            // The cast throws unless base.Clone returns a PropEditEnabled; IsEnabled is then
            // copied onto that instance here.
            PropEditEnabled result = (PropEditEnabled)base.Clone();
            result.IsEnabled = IsEnabled;
            return result;
        }

        /// <summary>
        /// Works as an equality test only: it returns 0 when the base comparison and IsEnabled both
        /// match, otherwise 1, and never returns a negative value.
        /// </summary>
        public override int CompareTo(object obj)
        {
            if (obj is not PropEditEnabled typedObj)
                return 1;

            if (base.CompareTo(typedObj) != 0)
                return 1;

            bool obj_isEnabled = typedObj.IsEnabled;
            if (obj_isEnabled.CompareTo(IsEnabled) == 0)
                return 0;

            return 1;
        }

        public override void SetValue(object newValue, string propertyName)
        {
            // A source of any other type is ignored; IsEnabled is handled here, and every other
            // property name is passed to PropEdit.
            PropEditEnabled enabledValue = newValue as PropEditEnabled;
            if (enabledValue is null)
                return;

            if (propertyName == "IsEnabled")
            {
                IsEnabled = enabledValue.IsEnabled;
                return;
            }

            base.SetValue(newValue, propertyName);
        }

        /// <summary>
        /// Browsable(false) hides these inherited flags from property grids; the overrides only
        /// pass through to the base.
        /// </summary>
        [Browsable(false)]
        public override bool IsCommonPropertyEqual 
        {
            get { return base.IsCommonPropertyEqual; }
            set { base.IsCommonPropertyEqual = value; }
        }

        [Browsable(false)]
        public override bool IsSampleProperty
        {
            get { return base.IsSampleProperty; }
            set { base.IsSampleProperty = value; }
        }

        bool acceptReservedWords = false;
        [Browsable(false)]
        public bool AcceptReservedWords
        {
            get { return acceptReservedWords; }
            set
            {
                if (acceptReservedWords == value)
                    return;

                acceptReservedWords = value;
                SetChanged("AcceptReservedWords");
            }
        }
    }
}
