/*
 * Adds an enabled flag to the validated double property editor, and the flag takes part in
 * cloning, comparison and per-property value copying. Setting it to a different value calls
 * SetChanged with its name.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Editors.PropertyObjects
{
    [DataContract(Name= "ValidatedPropEditDoubleEnabled", Namespace = "Editors.PropertyObjects")]
    public class ValidatedPropEditDoubleEnabled : ValidatedPropEditDouble, IPropertyEnabled
    {
        private bool _isEnabled;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Setting the same value does not call SetChanged.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    SetChanged("IsEnabled");
                }
            }
        }

        public ValidatedPropEditDoubleEnabled()
        {
        }

        public override object Clone()
        {
            // The cast assumes base.Clone creates this runtime type; otherwise it throws.
            ValidatedPropEditDoubleEnabled copy = (ValidatedPropEditDoubleEnabled)base.Clone();
            copy.IsEnabled = IsEnabled;

            return copy;
        }

        public override int CompareTo(object obj)
        {
            // Returns 0 only when both the base fields and the flags match, and 1 otherwise (null,
            // other types, differing flags), so this works as an equality test rather than an
            // ordering.
            var other = obj as ValidatedPropEditDoubleEnabled;

            if (other == null)
            {
                return 1;
            }

            if (base.CompareTo(other) == 0)
            {
                bool otherState = other.IsEnabled;

                if (IsEnabled.CompareTo(otherState) == 0)
                {
                    return 0;
                }
            }

            return 1;
        }

        public override void SetValue(object newValue, string propertyName)
        {
            // Any other source type is ignored, even for base property names.
            var other = newValue as ValidatedPropEditDoubleEnabled;
            if (other == null)
                return;

            if (propertyName == "IsEnabled")
            {
                IsEnabled = other.IsEnabled;
                return;
            }

            base.SetValue(newValue, propertyName);
        }

        /// <summary>
        /// Overridden only to hide it from property browsers.
        /// </summary>
        [Browsable(false)]
        public override bool IsCommonPropertyEqual { get => base.IsCommonPropertyEqual; set => base.IsCommonPropertyEqual = value; }

        [Browsable(false)]
        public override bool IsSampleProperty { get => base.IsSampleProperty; set => base.IsSampleProperty = value; }
    }
}
