/*
 * Extends the validated integer property editor with an IsEnabled flag that takes part in cloning,
 * comparison and per-property value copying. Each override handles the flag itself and leaves
 * everything else to the base class.
 */
using System;
using System.Windows.Controls.DataVisualization.Charting;
using System.ComponentModel;
using WPFHelpers;
using System.Runtime.Serialization;

namespace Editors.PropertyObjects
{
    [DataContract(Name = "ValidatedPropEditIntEnabled", Namespace = "Editors.PropertyObjects")]
    public class ValidatedPropEditIntEnabled : ValidatedPropEditInt, IPropertyEnabled, IDisposable
    {
        #region Helpers

        private bool _IsEnabled = false;
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                // The early return means SetChanged is called only on a real change; setting true
                // twice calls it once.
                if (_IsEnabled == value)
                    return;
                _IsEnabled = value;
                SetChanged("IsEnabled");
            }
        }

        #endregion

        #region Construction

        public ValidatedPropEditIntEnabled()
            : base()
        {
        }
        #endregion

        #region Clone And Equal

        public override object Clone()
        {
            // The cast relies on the base Clone returning an instance of this runtime type, so the
            // flag can then be copied across.
            var ret = (ValidatedPropEditIntEnabled)base.Clone();
            ret.IsEnabled = IsEnabled;

            return ret;
        }

        public override int CompareTo(object obj)
        {
            // Returns 0 only when obj is this type, the base comparison gives 0 and both flags
            // match; any difference gives 1, so no ordering results.
            var p = obj as ValidatedPropEditIntEnabled;
            if (null == p)
                return 1;

            if (0 != base.CompareTo(p))
                return 1;

            if (0 != p.IsEnabled.CompareTo(IsEnabled))
                return 1;

            return 0;
        }

        public override void SetValue(object newValue, string propertyName)
        {
            // A newValue that is not this type is ignored, even for property names the base class
            // would handle.
            var p = newValue as ValidatedPropEditIntEnabled;
            if (p == null)
                return;

            if (propertyName == "IsEnabled")
            {
                IsEnabled = p.IsEnabled;
                return;
            }

            base.SetValue(newValue, propertyName);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Browsable(false) hides these inherited flags from property grids while keeping the base
        /// behaviour.
        /// </summary>
        [Browsable(false)]
        public override bool IsCommonPropertyEqual { get { return base.IsCommonPropertyEqual; } set { base.IsCommonPropertyEqual = value; } }

        [Browsable(false)]
        public override bool IsSampleProperty { get { return base.IsSampleProperty; } set { base.IsSampleProperty = value; } }
        #endregion
    }
}
