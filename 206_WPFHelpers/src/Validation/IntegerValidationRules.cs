/*
 * Checks that a bound value parses as a 32-bit integer inside an inclusive range and returns
 * localized messages that name the field. The range and the field name are settable properties. By
 * default the range is the full int range and the name is a generic field label, so an
 * unconfigured rule accepts any parseable integer.
 */
using ConfigSuite.Internationalization;
using System.Globalization;
using System.Windows.Controls;

namespace WPFHelpers.Validation
{
    /// <summary>
    /// IntegerValidationRules
    /// </summary>
    public class IntegerValidationRules : ValidationRule
    {
        private int _min;
        public int min
        {
            set => _min = value;
            get => _min;
        }

        private int _max;
        public int max
        {
            set => _max = value;
            get => _max;
        }

        private string _fieldName;

        public string fieldName
        {
            set => _fieldName = value;
            get => _fieldName;
        }

        /// <summary>
        /// IsMinMaxValue property
        /// Gets or sets the IsMinMaxValue property value.
        /// </summary>
        public bool IsMinMaxValue { get; set; }

        public IntegerValidationRules()
        {
            // With these defaults the interval checks below cannot fail until min or max is set.
            _min = int.MinValue;
            _max = int.MaxValue;
            _fieldName = StringTable.Validations_FieldName;
        }

        /// <summary>
        /// Validate method
        /// Called when [validating] method
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null value fails with the invalid-integer message instead
            // of being parsed.
            if (value != null)
            {
                // The value is converted with ToString and then parsed, so out-of-range text such
                // as "3000000000" fails here as an invalid integer rather than as an interval
                // error.
                if (!int.TryParse(value.ToString(), out int number))
                    return new ValidationResult(false, string.Format(StringTable.IntegerValidationRules_InvalidInteger, _fieldName));
                // Both bounds are inclusive: with min 1 and max 10, the values 1 and 10 pass,
                // while 0 and 11 get the interval message showing both bounds.
                if (number < _min)
                    return new ValidationResult(false, string.Format(StringTable.ValidationRules_ValidInterval, _fieldName, _min , _max));
                if (number > _max)
                    return new ValidationResult(false, string.Format(StringTable.ValidationRules_ValidInterval, _fieldName, _min, _max));
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, string.Format(StringTable.IntegerValidationRules_InvalidInteger, _fieldName));
        }
    }
}
