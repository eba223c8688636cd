/*
 * Accepts a non-empty string when it matches either of two settable regular expressions, one for
 * numeric addresses and one for machine names. Both patterns must be set before Validate runs,
 * because they are used without a null check.
 */
using ConfigSuite.Internationalization;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace WPFHelpers.Validation
{
    /// <summary>
    /// IPValidationRules
    /// </summary>
    public class IPValidationRules : ValidationRule
    {
        private Regex _machineSintaxName;

        public Regex MachineSintaxName
        {
            set => _machineSintaxName = value;
            get => _machineSintaxName;
        }

        private Regex _ipNumberSintax;

        public Regex IPNumberSintax
        {
            set => _ipNumberSintax = value;
            get => _ipNumberSintax;
        }


        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var ip = value as string;
            if(!string.IsNullOrEmpty(ip))
            {
                // The value fails only when neither pattern matches, so a match on either one is
                // enough to pass.
                if( IPNumberSintax.IsMatch(ip) == false && MachineSintaxName.IsMatch(ip) == false)
                    return new ValidationResult(false, StringTable.IPValidationRules_InvalidIP);
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, StringTable.IPValidationRules_IPNullOrEmpty);

        }
    }
}
