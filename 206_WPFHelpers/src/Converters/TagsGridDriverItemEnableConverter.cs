/*
 * Decides from a '¨'-separated string whether an item is enabled. The parameter must be a string
 * array: item 0 is the element index and item 1 is a ';'-separated list of allowed values. Convert
 * returns true when that element matches one of them and false otherwise. A parameter that is
 * missing, too short or has a non-integer index also gives true.
 */
using Kernel.Helpers;
using System;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
    public class TagsGridDriverItemEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var parameterArray = parameter as string[];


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

            // The match is exact and case-sensitive. An empty entry, as in "A;;B", matches an
            // empty element.
            var strpa1 = parameterArray[1].Split(';');

            for (var i = 0; i < strpa1.Length; i++)
            {
                var val = strpa1[i];
                if (element == val)
                {
                    return (true);
                }
            }

            return ( false );
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ( value == null )
                value = "";
            
            if ( parameter != null  )
                return value.ToString() + "¨" + (parameter?.ToString());

            return "";
        }
    }
}
