/*
 * Returns true only when the bound value parses as the integer 4 and the parameter, upper-cased,
 * is HEADER. Every other input, including null, yields false, and conversion back is never
 * performed.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    public class DataGridColumnTypeReadOnlyConverter : ValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool @default = false;
            if (value != null)
            {
                if (int.TryParse(value.ToString(), out int result))
                {
                    // The comparison ignores case, so "header" also matches.
                    if (parameter != null && parameter.ToString().ToUpper() == "HEADER" && result == 4)
                    {
                        @default = true;
                    }
                }
            }
            return @default;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
