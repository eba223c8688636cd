/*
 * Dims a bound Brush to half opacity for display and restores full opacity on the way back. Values
 * that are not Brushes, including null, come back as null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace WPFHelpers.Converters
{
    public class DisabledBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Brush brush = value as Brush;
            if (brush != null)
            {
                // Cloning leaves the source brush, which may be shared or frozen, unmodified.
                brush = brush.Clone();
                brush.Opacity = 0.5;
            }
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Brush brush = value as Brush;
            if (brush != null)
            {
                brush = brush.Clone();
                brush.Opacity = 1.0;
            }
            return brush;
        }
    }
}
