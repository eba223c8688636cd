using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using WPFHelpers.Controls;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// The brush of a cell with dynamic colours: values[0] is the value the colours depend on,
    /// values[1] the colour table; the colour of the first entry whose value matches (as
    /// DynamicImageMultiConverter matches), else of the "_default_" entry.
    /// </summary>
    public class DynamicColorMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return null;
            return GetColor(values[0], values[1] as IEnumerable<DynamicColorColumns>);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static Brush GetColor(object value, IEnumerable<DynamicColorColumns> colors)
        {
            if (colors == null)
                return null;
            string text = value?.ToString() ?? "";
            DynamicColorColumns match = colors.FirstOrDefault(c => c.Value != DynamicColorColumns.DefaultColorValue && DynamicImageMultiConverter.Matches(c.Value, text))
                ?? colors.FirstOrDefault(c => c.Value == DynamicColorColumns.DefaultColorValue);
            return match?.Color;
        }
    }
}
