/*
 * Turns a Thickness into a number derived from its Left side only. A null or unparseable parameter
 * returns Left, a single number n returns Left*n, and "a;b" returns Left*a+b. A value that is not
 * a Thickness is returned unchanged.
 */
using System;
using System.Linq;
using System.Windows;

namespace WPFHelpers.Converters
{
    public class ThicknessToDoubleConverter : ValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double val2 = 0.0;

            if (!(value is Thickness))
            {
                return value;
            }

            if (parameter == null)
            {
                var val3 = (Thickness)value;
                return val3.Left;
            }

            // For example, Left 10 with parameter "2;5" gives 25. Only the first and last pieces
            // are read, so "2;3;4" uses 2 and 4. If either piece fails to parse, the code falls
            // through to the parse below, which then returns Left. Parsing uses the thread
            // culture, not the culture argument.
            if (parameter.ToString().Contains(';'))
            {
                if (double.TryParse(parameter.ToString().Split(';').First(), out var val))
                {
                    if (double.TryParse(parameter.ToString().Split(';').Last(), out val2))
                    {
                        var val3 = (Thickness)value;
                        return val3.Left * val + val2;
                    }
                }
            }

            if (!double.TryParse(parameter.ToString(), out var val4))
            {
                var val3 = (Thickness)value;
                return val3.Left;
            }

            var val5 = (Thickness)value;
            return val5.Left * val4;
        }
    }
}
