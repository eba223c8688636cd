/*
 * Maps Suite.ETypeTransform values to integers for binding, and integers back to that enum;
 * parameter and culture are ignored both ways.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Path = System.IO.Path;

namespace WPFHelpers
{
    public class ActionsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enum.ToObject does not check that the number is a defined member, so any integer
            // passes through.
            return Enum.ToObject(typeof(Suite.ETypeTransform), value);
        }
    }
}
