/*
 * Maps a value to Visibility: Visible only when the binding parameter is a List<string> containing
 * the value's string form, otherwise Collapsed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace DriverEditor.Helpers
{
    public class DriverConfigurationVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<string> list = parameter as List<string>;

            if (list == null)
                return Visibility.Collapsed;

            if (value == null)
                return Visibility.Collapsed;

            // The match is exact and case-sensitive, e.g. value 5 matches "5" in the list.
            if (list.Contains(value.ToString()))
                return Visibility.Visible;

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Reverse conversion ignores its inputs and yields Visible.
            return Visibility.Visible;
        }
    }
}
