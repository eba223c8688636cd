/*
 * Shows numbers in fixed-point form and turns edited text back into a double. Convert formats any
 * value whose text parses as a double, so 1.5E-3 with 4 decimals shows as 0.0015. Values that do
 * not parse pass through unchanged.
 */
using ConfigSuite.ProjectSettings;
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    public class ExponentialToDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && double.TryParse(value.ToString(), out double value2))
            {
                // The parameter must be integer text, or int.Parse throws; without a parameter the
                // project-wide decimal count applies.
                var decimals = parameter == null ? ProjectSettingsHandler.Decimals : int.Parse(parameter.ToString());
                getDecimalCount(value2, culture);
                return string.Format("{0:f" + decimals + "}", value2).ToLower();
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null yields a boxed int 0, not a double.
            if (value is null)
                return 0;

            double d = 0d;

            string str_val = value.ToString();

            // Swaps ',' and '.' toward the current culture's decimal separator, so under a culture
            // using ',' the text 1.5 becomes 1,5 and parses as 1.5.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
            {
                if (str_val.Contains(","))
                    str_val = str_val.Replace(",", ".");
            }
            else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
            {
                if (str_val.Contains("."))
                    str_val = str_val.Replace(".", ",");
            }

            if (double.TryParse(str_val, out d))
            {
                return System.Convert.ToDouble(d);
            }
            else
            {
                // Unparsable text is handed back as given.
                return value;
            }
        }

        /// <summary>
        /// Counts fraction digits in the value's text, capped at 14; null, or text without the
        /// culture's separator, gives 0.
        /// </summary>
        public static int getDecimalCount(double? doubleValue, CultureInfo culture)
        {
            if (!doubleValue.HasValue)
            {
                return 0;
            }

            var intAdd = 0;

            var decimalValue = "";
            if ((doubleValue.ToString().Contains(culture.NumberFormat.NumberDecimalSeparator)))
            {
                decimalValue = doubleValue.ToString().Split(culture.NumberFormat.NumberDecimalSeparator.ToString()[0])[1];

                if (decimalValue.ToUpper().Contains("E"))
                {
                    // For exponent text the integer part and mantissa digits are joined, so
                    // 1.25E-07 gives 125 and a count of 3.
                    decimalValue = Math.Abs(long.Parse(doubleValue.ToString().Split(culture.NumberFormat.NumberDecimalSeparator.ToString()[0])[0] + decimalValue.ToUpper().Split('E')[0])).ToString();
                }
                else
                {
                    decimalValue = long.Parse(decimalValue).ToString();
                }
            }

            return Math.Min(decimalValue.Length + intAdd, 14);
        }
    }
}
