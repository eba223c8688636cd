/*
 * Shows a redundancy status as text by passing its name to RedundancyHelper.Localize; ConvertBack
 * rebuilds the status from an integral value with Enum.ToObject.
 */
using Kernel.Helpers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    [ValueConversion(typeof(RedundancyHelper.StatusOfRedundancy), typeof(string))]
    public class EnumToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return RedundancyHelper.Localize(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Enum.ToObject(typeof(RedundancyHelper.StatusOfRedundancy), value);
        }
    }
}
