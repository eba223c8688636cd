using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Graphics.Objects.ChartObjects
{
    /// <summary>
    /// IValueConverter that rounds a numeric value to DecimalCount decimals
    /// and passes it to the binding as a string.
    /// </summary>
    public class DecimalCountConverter : IValueConverter
    {
        /// <summary>
        /// DecimalCount
        /// </summary>
        public int DecimalCount;

        /// <summary>
        /// Convert method
        /// </summary>
        /// <param name="value">value object </param>
        /// <param name="targetType">target type</param>
        /// <param name="parameter">parameter object</param>
        /// <param name="culture"> CultureInfo</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Clamps to 0..15, the range Math.Round accepts for digits; values outside it would
            // throw.
            DecimalCount = DecimalCount < 0 ? 0 : DecimalCount;
            DecimalCount = DecimalCount > 15 ? 15 : DecimalCount;

            // Null passes through unchanged instead of becoming a string.
            if (value == null)
                return value;

            // Under a comma-decimal culture dots become commas before parsing, so "3.14159" parses
            // there; with DecimalCount 2 it yields 3,14. Under a dot-decimal culture a comma is
            // parsed as the decimal separator in the same way, so "3,14159" yields 3.14.
            string stringValue = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," ? value.ToString().Replace(".", ",") : value.ToString();
            try
            {
                double parsedValue = 0;
                // Text that does not parse is returned as prepared above, dots swapped for commas
                // only under a comma-decimal culture.
                if (double.TryParse(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == "." ? stringValue.Replace(",", ".") : stringValue, out parsedValue))
                {
                    double roundedValue = Math.Round(parsedValue, DecimalCount);
                    stringValue = roundedValue.ToString();
                }
            }
            catch (Exception exc)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, exc);
            }
            return stringValue;
        }

        /// <summary>
        /// Convert back method
        /// </summary>
        /// <param name="value">value object</param>
        /// <param name="targetType">target type</param>
        /// <param name="parameter">parameter object</param>
        /// <param name="culture">cultureInfo</param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
