using System;
using System.Globalization;
using System.Windows.Controls;
using ConfigSuite.Internationalization;

namespace WPFHelpers.Validation
{
    /// <summary>
    /// Integer validation class, to be used for validating text boxes 
    /// </summary>
    public class IntegerValidation : ValidationRule
    {
        private string _fieldName;

        /// <summary>
        /// Name of binding field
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

        /// <summary>
        /// Validate method, overrides the one in the class:ValidationRule
        /// </summary>
        /// <param name="value">Current value of field</param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int result = 0;
            if (value != null)
            {
                // int.TryParse without a culture or styles uses the current culture and integer
                // style, so "1,000" or "1.5" fail and values outside the Int32 range fail too.
                if (int.TryParse(value.ToString(), out result))
                {
                    return new ValidationResult(true, null);
                }
            }
            // Null or empty input falls through to this message, so unlike the double rule an
            // empty field is never accepted.
            return new ValidationResult(false, String.Format(StringTable.IntegerValidationRules_InvalidInteger, this._fieldName));
        }

        public IntegerValidation()
        {
            // The localized default name stands in until a binding sets fieldName, so the message
            // always has a name to format.
            this._fieldName = StringTable.Validations_FieldName;
        }
    }
}
