/*
 * Turns a bound value into a boolean that is true only when it is a string containing a
 * non-whitespace character.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Converters{
    public class StringIsNullOrWhiteSpaceConverter : IValueConverter{
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture){
            // Non-string values become null through the cast, so they yield false.
            return !string.IsNullOrWhiteSpace(value as string);
        }
 
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture){
            throw new NotSupportedException();
        }
    }
}
