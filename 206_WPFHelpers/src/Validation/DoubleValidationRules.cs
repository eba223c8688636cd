/*
 * Checks text typed into bound form fields as a double and returns WPF ValidationResults with
 * messages from StringTable. Validate rejects null first, then parses the text. A failed parse is
 * rejected, except for the edit and size field names, which go on to the range check with a value
 * of 0. Out-of-range values are accepted for empty text and for the edit and location field names,
 * while the size field and all other fields get their own error messages.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using ConfigSuite.Internationalization;

namespace WPFHelpers.Validation
{
    /// <summary>
    /// Simple double validator for using in validation rules for binding text boxes in forms
    /// </summary>
    public class DoubleValidationRules : ValidationRule
    {
        private double _max;
        private double _min;
        private string _fieldName;
        private bool isMinMaxValue;

        /// <summary>
        /// Maximum acceptable value
        /// </summary>
        public double max
        {
            set 
            { 
                _max = value;
            }
            get
            {
                return _max;
            }
        }

        /// <summary>
        /// Minimum acceptable value
        /// </summary>
        public double min
        {
            set
            {
                _min = value;
            }
            get
            {
                return _min;
            }
        }

        /// <summary>
        /// Name of the bound field
        /// E.g. GValidatedPropSizeDouble, GValidatedPropLocationDouble
        /// </summary>
        public string fieldName
        {
            set
            {
                _fieldName = value;
            }
            get
            {
                return _fieldName;
            }
        }

        public bool IsMinMaxValue
        {
            get
            {
                return isMinMaxValue;
            }
            set
            {
                isMinMaxValue = value;
            }
        }

        /// <summary>
        /// Default constructor sets the max and min constants to extreme values
        /// </summary>
        public DoubleValidationRules()
        {
            // With these extremes every finite parsed value passes the range check until min or
            // max is set.
            _max = Double.MaxValue;
            _min = Double.MinValue;
            _fieldName = StringTable.Validations_FieldName;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Stays 0 when TryParse fails, since TryParse writes 0 on failure, so the range check
            // then tests 0.
            double result = 0;

            if (value == null)
                return new ValidationResult(false, string.Format(StringTable.DoubleValidationRules_InvalidDouble, _fieldName));

            // Empty text skips this rejection; for example, with min 1 and max 10, 'abc' in the
            // size field reaches the range check as 0 and gets the size message.
            if (!double.TryParse(value.ToString(), out result) && value.ToString() != "")
            {
                //edit and size fields go on to the interval check
                if (!fieldName.Equals("GValidatedPropEditDouble") && !fieldName.Equals("GValidatedPropSizeDouble"))
                    return new ValidationResult(false, string.Format(StringTable.DoubleValidationRules_InvalidDouble, _fieldName));
            }

            if (result < _min || result > _max)
            {
                // Empty text parses to 0, so it only gets here when 0 is outside the interval, and
                // it is accepted anyway.
                if (value.ToString() == "")
                    return new ValidationResult(true, null);
                if (fieldName.Equals("GValidatedPropEditDouble") || fieldName.Equals("GValidatedPropLocationDouble"))
                    return new ValidationResult(true, null);
                if (fieldName.Equals("GValidatedPropSizeDouble"))
                    return new ValidationResult(false, string.Format(StringTable.ValidationRules_ValidSize));
                return new ValidationResult(false, string.Format(StringTable.ValidationRules_ValidInterval, _fieldName, _min, _max));
            }
            return new ValidationResult(true, null);
        }
    }
}
