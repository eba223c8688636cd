/*
 * Adapts values for ExponentialToDoubleConverter in both directions. Each value is turned into its
 * string form, with null becoming "0", and one shared converter instance is called with the same
 * target type and parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    public class DoubleTypeConverter : IValueConverter
    {
        private ExponentialToDoubleConverter _exponentialToDoubleConverter = new();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string @string;
            if (value != null)
            {
                @string = value.ToString();
            }
            else
            {
                @string = "0";
            }
            // The binding's culture argument is ignored and the current thread culture is passed
            // instead, so number formatting follows the thread rather than the binding.
            return _exponentialToDoubleConverter.Convert(@string, targetType, parameter, System.Threading.Thread.CurrentThread.CurrentCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string @string;
            if (value != null)
            {
                @string = value.ToString();
            }
            else
            {
                @string = "0";
            }
            return _exponentialToDoubleConverter.ConvertBack(@string, targetType, parameter, System.Threading.Thread.CurrentThread.CurrentCulture);
        }
    }
}
