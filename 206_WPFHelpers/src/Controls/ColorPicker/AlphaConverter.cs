/*
 * Shows a colour's alpha byte as a percentage string and parses an edited percentage back into a
 * byte; a null or non-string value converts back to 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WPFHelpers.Controls.ColorPicker
{
    public sealed class AlphaConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var converted = (float)System.Convert.ToSingle((byte)value) / 255f;
            converted *= 100;

            return converted.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var convertedTo = value as string;
            if (convertedTo == null)
                return (byte)0;

            // A value of "50" gives 127.5, which Convert.ToByte rounds to 128; anything over 100
            // exceeds a byte and throws.
            return System.Convert.ToByte(System.Convert.ToSingle(convertedTo) / 100 * 255f);
        }
    }
}
