/*
 * Parses strings into nullable double, int and DateTime values, returning null instead of throwing
 * on bad input, and formats doubles with a dot.
 */
using ConfigSuite.ProjectSettings;
using System;
using System.Globalization;

namespace WebAppServerApi.Helpers;

public class Converters
{
    public static double? ConvertToDouble(string value)
    {
        try
        {
            // A comma or dot that is not the current culture's decimal separator is swapped for
            // it. For example, "3,5" under a dot culture becomes "3.5" and parses as 3.5.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
            {
                if (value.Contains(","))
                {
                    value = value.Replace(",", ".");
                }
            }
            else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
            {
                if (value.Contains("."))
                {
                    value = value.Replace(".", ",");
                }
            }

            if (double.TryParse(value, out var result))
            {
                return result;
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static int? ConvertToInt(string value)
    {
        try
        {
            if (int.TryParse(value, out var result))
            {
                return result;
            }

            var result2 = ConvertToDouble(value);
            if (result2 != null)
            {
                // Convert.ToInt32 rounds halves to even, so "2.5" gives 2. Values outside int
                // range throw and end as null.
                return Convert.ToInt32(result2.Value);
            }
        }
        catch (Exception)
        {
        }

        return null;
    }

    public static DateTime? ConvertToDateTime(string value)
    {
        try
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // Only the exact project date-time format is accepted, and any mismatch returns null.
            return DateTime.ParseExact(value, ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture);
        }
        catch
        {
            return null;
        }
    }

    public static string ToString(double d)
    {
        // The current culture formats the number, and a comma decimal is turned into a dot.
        return d.ToString().Replace(",", ".");
    }
}
