/*
 * Turns request strings into numbers or dates, and doubles back into text, returning null instead
 * of throwing when a value can't be parsed. ConvertToInt falls back on ConvertToDouble, which
 * first rewrites the decimal separator to match the current culture.
 */
using ConfigSuite.ProjectSettings;
using System;

namespace WebAppServerApi.Helpers
{
    public class Converters
    {
        public static double? ConvertToDouble(string value)
        {
            try
            {
                // Rewrites either separator to the culture's own, e.g. "3,5" becomes "3.5" under a
                // "." culture and parses as 3.5.
                if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                {
                    if (value.Contains(","))
                    {
                        value = value.Replace(",", ".");
                    }
                }
                else if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                {
                    if(value.Contains("."))
                    {
                        value = value.Replace(".", ",");
                    }
                }

                if (double.TryParse(value, out double d))
                {
                    return d;
                }
            }
            catch(Exception)
            { 
            }

            // Reached on a failed parse and on null input, whose Contains call throws and is
            // caught above.
            return null;
        }

        public static int? ConvertToInt(string value)
        {
            try
            {
                bool isint = int.TryParse(value, out int i);
                if (isint)
                {
                    return i;
                }
                else
                {
                    // Fallback for decimal text: Convert.ToInt32 rounds ties to even, so "2,5"
                    // gives 2 and "3.5" gives 4; values outside the int range throw and end as
                    // null.
                    double? d = ConvertToDouble(value);
                    if (d.HasValue)
                    {
                        return Convert.ToInt32(d.Value);
                    }
                }
            }
            catch(Exception)
            {
                
            }


            return null;
        }

        public static DateTime? ConvertToDateTime(string value)
        {
            DateTime? result = null;

            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    return result;
                }

                // The text must match the project's date format exactly and is read with the
                // invariant culture.
                result = DateTime.ParseExact(value, ProjectSettingsHandler.DateTimeFormatWithSeparator, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                result = null;
            }

            return result;
        }

        public static string ToString(double d)
        {
            // Formats in the current culture and then forces a dot, so 3.5 under a comma culture
            // becomes "3.5".
            return d.ToString().Replace(",", ".");
        }
    }
}
