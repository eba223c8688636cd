/*
 * Converts between a '¨'-separated string and one of its elements. Convert passes the value, the
 * parameter parsed as an integer index and the '¨' separator to StringLine.GetElement, and
 * ConvertBack joins the value and parameter with '¨'.
 */
using Kernel.Helpers;
using System;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    public class TagsGridDriverItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // A null value becomes an empty string, so the ToString calls below cannot throw.
            if ( value == null )
                value = "";

            if ( parameter == null )
                return "";

            // A parameter that is not an integer yields an empty string instead of an exception.
            if (!Int32.TryParse(parameter.ToString(), out var key))
                return "";

            return StringLine.GetElement(value.ToString(), key, '¨');
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ( value == null )
                value = "";

            if ( parameter == null )
                return "";

            // For example, value "a" and parameter 2 give "a¨2".
            return value.ToString() + "¨" + parameter;
        }
    }
}
