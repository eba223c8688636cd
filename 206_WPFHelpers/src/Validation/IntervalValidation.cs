/*
 * Accepts a value only when it is a string that TimeSpan.TryParse reads as a strictly positive
 * duration. Non-strings, zero and negative durations all fail with no message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace WPFHelpers.Validation
{
    /// <summary>
    /// IntervalValidation
    /// </summary>
    public class IntervalValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (TimeSpan.TryParse(value as String, out TimeSpan interval))
            {
                if (interval.Ticks > 0)
                {
                    return new ValidationResult(true, null);
                }
            }

            return new ValidationResult(false, null);
        }
    }
}
