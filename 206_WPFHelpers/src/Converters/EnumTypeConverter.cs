using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    /// <summary>
    /// Gets all values of the enum type of the bound value.
    /// Usage:
    /// x:Key="EnumTypeConverter"
    /// Set to the itemssource property on combobox
    /// </summary>
    public class EnumTypeConverter : IValueConverter
    {
        /// <summary>
        /// Returns all enum values
        /// </summary>
        /// <param name="value">Enum value bound to the itemssource property of the combobox</param>
        /// <param name="targetType">Typeof itemssource</param>
        /// <param name="parameter">null</param>
        /// <param name="culture">CurrentCulture</param>
        /// <returns>All values of the enum type of the given value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws NullReferenceException when the bound value is null, and a non-enum value
            // makes GetValues throw ArgumentException.
            return Enum.GetValues(value.GetType());
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Keeps this converter one-way; a two-way binding on the list would throw here.
            throw new NotSupportedException();
        }
    }
}
