/*
 * Converts any value into a boolean that is true only when the value is non-null and its text is
 * non-empty. ConvertBack works one way only and throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    public class ObjectToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }
            else
            {
                return (value.ToString().Length != 0);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
