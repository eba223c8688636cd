/*
 * Picks a background brush from a '¨'-separated string. The parameter must be a string array: item
 * 0 is the element index and item 1 is a ';'-separated list of allowed values. Convert returns
 * White when the element matches an allowed value and LightGray when it does not. ConvertBack
 * joins the value and parameter with '¨'.
 */
using Kernel.Helpers;
using System;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    public class TagsGridDriverItemEnableBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var parameterArray = parameter as string[];


            // Every fallback path returns the boolean true, not a brush.
            if (parameterArray == null)
                return ( true );

            if ( value == null )
                value = "";

            if (parameterArray.Length < 2) 
                return ( true );

            var key = 0;
            if (!Int32.TryParse(parameterArray[0], out key))
                return ( true );

            var element = StringLine.GetElement(value.ToString(), key, '¨');

            // For example, parameter {"1","A;B"} and element "B" give White. Matching is exact and
            // case-sensitive.
            var strpa1 = parameterArray[1].Split(';');

            for (var i = 0; i < strpa1.Length; i++)
            {
                var val = strpa1[i];
                if (element == val)
                {
                    return (System.Windows.Media.Brushes.White);
                }
            }

            return (System.Windows.Media.Brushes.LightGray);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ( value == null )
                value = "";
            
            // A null parameter yields an empty string.
            if ( parameter != null  )
                return value.ToString() + "¨" + (parameter?.ToString());

            return "";
        }
    }
}
