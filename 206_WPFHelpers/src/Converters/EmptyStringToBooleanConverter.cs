using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    /// <summary>
    /// Convertor makes checking empty strings quick and easy.
    /// The returned object is a bool, so you only need to change the name of the built-in-property to activate this converter.
    /// 
    /// Usage:
    /// x:Key="EmptyStringToBooleanConverter"
    /// 
    /// Set to textbox in a IsEnabled property
    /// </summary>
    public class EmptyStringToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Converter for switching text-based values and empty values for IsEnabled for instance.
        /// </summary>
        /// <param name="value">String value</param>
        /// <param name="targetType">Typeof boolean</param>
        /// <param name="parameter">null</param>
        /// <param name="culture">CurrentCulture</param>
        /// <returns>false if string is null or empty, true if string contains text</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws InvalidCastException for any non-string value; a null value counts
            // as empty and yields false.
            if (string.IsNullOrEmpty((string)value))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning null gives the binding no value, so this converter only suits one-way
            // bindings.
            return null;
        }
    }
}
