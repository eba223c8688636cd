/*
 * Validates a non-empty string against the SintaxRule pattern and records the last value seen in
 * LastValue. A matching value passes and is stored, and empty or non-string input fails. A
 * non-matching value fails and logs a warning only when it differs from the stored value, so the
 * same bad text logs once.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace WPFHelpers.Validation
{
    /// <summary>
    /// StringValidationRules
    /// </summary>
    public class StringValidationRules : ValidationRule
    {
        private Regex _SintaxRule;
        public Regex SintaxRule
        {
            set => _SintaxRule = value;
            get => _SintaxRule;
        }

        private string _CustomMessage;

        public string CustomMessage
        {
            set => _CustomMessage = value;
            get => _CustomMessage;
        }

        private string _lastValue;

        public string LastValue
        {
            get { return _lastValue; }
            set { _lastValue = value; }
        }

        public StringValidationRules()
        {
            // This default fills the placeholder in the invalid-string message.
            _CustomMessage = StringTable.Validations_FieldName;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var _strValue = value as string;
            if (!string.IsNullOrEmpty(_strValue))
            {
                if (_SintaxRule.IsMatch(_strValue))
                {
                    LastValue = value.ToString();
                    return new ValidationResult(true, null);
                }
            }
            else
            {
                return new ValidationResult(false,StringTable.StringValidationRules_EmptyorNullString);
            }

            // LastValue also changes on matching input, so bad text logs again if it comes back
            // after a good value.
            if (value.ToString() != _lastValue)
            {
                LastValue = value.ToString();
                Logger.Log(LogLevel.MessageSeverity.Warning, StringTable.StudioTreeNode_NodeName_InvalidName);
                return new ValidationResult(false, string.Format(StringTable.StringValidationRules_InvalidString, _CustomMessage));
            }

            return new ValidationResult(false, string.Format(StringTable.StringValidationRules_InvalidString, _CustomMessage));
        }
    }
}
