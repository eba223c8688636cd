using Kernel.Helpers;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace WPFHelpers.Converters
{
    /// <summary>
    /// Converts a redundancy status to a brush
    /// </summary>
    [ValueConversion(typeof(RedundancyHelper.StatusOfRedundancy), typeof(Brush))]
    public class EnumToBrushConverter : IValueConverter
    {

        /// <summary>
        /// Converts the enum to a color code
        /// </summary>
        /// <param name="value">StatusOfRedundancy</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching by name lets a string holding the status name work as well as the enum
            // itself; a null value throws.
            if (RedundancyHelper.StatusOfRedundancy.Stopped.ToString() == value.ToString())
                return Brushes.Red;
            if (RedundancyHelper.StatusOfRedundancy.Waiting.ToString() == value.ToString())
                return Brushes.Yellow;
            if (RedundancyHelper.StatusOfRedundancy.Waiting.ToString() == value.ToString())
                return Brushes.Orange;
            // Any status not listed above, including unknown strings, falls through to green.
            return Brushes.Green;
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a two-way binding gets no value back.
            return null;
        }
    }
}
