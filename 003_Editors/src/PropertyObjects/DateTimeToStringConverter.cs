using System;
using System.Windows.Data;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// This is needed because a DateTime? lookup converter will crash with a DateTime value for some reason
    /// </summary>
    public class DateTimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A boxed DateTime unboxes to DateTime? here, so both plain and nullable dates are
            // accepted; any other type yields null.
            DateTime? dateTimeN = value as DateTime?;

            if (targetType == typeof(String))
            {
                if (dateTimeN == null)
                {
                    return "";
                }

                DateTime dateTime = dateTimeN.Value;
                // Formats with the current thread culture, not the culture argument passed in.
                return dateTime.ToString();
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType == typeof(DateTime?))
            {
                String val = value as String;

                object res = null;
                try
                {
                    // A null or empty string makes Parse throw, so cleared text ends up as a null
                    // date.
                    res = new DateTime?(DateTime.Parse(val));
                }
                catch (Exception) // This can fail when the enterend date is not valid
                {
                    res = null;
                }
                
                return res;
            }

            // Only DateTime? targets are parsed; any other target type gets null.
            return null;
        }
    }
}
