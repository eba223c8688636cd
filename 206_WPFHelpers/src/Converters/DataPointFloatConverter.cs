/*
 * Reformats a bound value as text through ExponentialToDoubleConverter when the parameter parses
 * as an int, passing that int on as its parameter. Otherwise the value passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    public class DataPointFloatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter != null && int.TryParse(parameter.ToString(), out int result))
            {
                value = new ExponentialToDoubleConverter().Convert(value, typeof(double), result, System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => null;
    }
}
