/*
 * Converts a raw value to the type that goes with a given property name: names from a fixed set
 * get string, bool or uint conversion, and any other name yields null.
 */
using System;

namespace DorvaRex;

/// <summary>
/// The BacnetConverterHelper.
/// </summary>
public partial class BacnetConverterHelper
{
    /// <summary>
    /// Converters the specified f.
    /// </summary>
    /// <param name="f">The f.</param>
    /// <param name="s">The s.</param>
    /// <returns>A Result.</returns>
    private static object? ConvertCommandProperty(object? f, object? s)
    {
        // A null value returns null before the name is even checked.
        if (s == null)
        {
            return null;
        }

        object? t = null;
        
        try
        {
            if (f == null)
            {
                return null;
            }

            // Cases match only an exact, case-sensitive string, so a non-string f leaves t null.
            switch (f)
            {
                case "Object_Name":
                case "Action":
                case "Profile_Name":
                case "Action_Text":
                case "Description":
                case "Object_Identifier":
                    t = s.ToString();
                    break;
                
                case "All_Writes_Successful":
                case "In_Process":
                    t = System.Convert.ToBoolean(s);
                    break;
                
                case "Object_Type":
                case "Present_Value":
                    // For example, "42" gives 42u, while -1 or "abc" throws, and the catch
                    // rethrows it unchanged.
                    t = System.Convert.ToUInt32(s);
                    break;
            }

            return t;
        }

        catch (Exception)
        {
            throw;
        }
    }  
}
