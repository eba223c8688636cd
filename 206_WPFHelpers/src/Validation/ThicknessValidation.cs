/*
 * Accepts a value that converts to double and lies between 1 and 10 inclusive. It returns a fixed
 * message for values below 1, above 10, or not convertible.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace WPFHelpers.Validation
{
    /// <summary>
    /// ThicknessValidation
    /// </summary>
    public class ThicknessValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, null);
            try
            {
                // Strings are parsed with the current culture rather than cultureInfo. A null
                // value converts to 0 and fails the lower bound.
                double number = Convert.ToDouble(value);
                if (number < 1)
                    result = new ValidationResult(false, "Só valores maiores que 1.");
                else if (number > 10)
                    result = new ValidationResult(false, "Valor maior do que 10.");
                else
                    result = new ValidationResult(true, null);
            }

            catch (Exception)
            {
                result = new ValidationResult(false, "Formato inválido para números.");
            }

            return result;
        }
    }
}
