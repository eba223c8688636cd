/*
 * Converts a raw value for one named file object property into its needed type, chosen by the
 * exact text of key: names, types and dates stay strings, counts and sizes become int, flags
 * become bool, and Object_Type becomes uint. A null value, a null key or an unknown name gives
 * null, and conversion errors go to the caller.
 */
using System;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        static object ConvertFileProperty(object key, object value)
        {
            object ret = null;

            if (value == null)
                return null;

            try
            {
                if (key != null)
                {
                    switch (key.ToString())
                    {
                        case "Object_Identifier":
                            ret = value.ToString();
                            break;
                        case "Object_Name":
                            ret = value.ToString();
                            break;
                        case "File_Access_Method":
                            // File_Access_Method, Record_Count and File_Size are signed int, so a
                            // value above 2147483647 throws OverflowException.
                            ret = Convert.ToInt32(value);
                            break;
                        case "Record_Count":
                            ret = Convert.ToInt32(value);
                            break;
                        case "Archive":
                            // Archive and Read_Only accept a bool, a number or the text True or
                            // False; other text throws FormatException.
                            ret = Convert.ToBoolean(value);
                            break;
                        case "File_Type":
                            ret = value.ToString();
                            break;
                        case "File_Size":
                            ret = Convert.ToInt32(value);
                            break;
                        case "Modification_Date":
                            // Modification_Date comes back as text and is not parsed into a date.
                            ret = value.ToString();
                            break;
                        case "Read_Only":
                            ret = Convert.ToBoolean(value);
                            break;
                        case "Object_Type":
                            ret = Convert.ToUInt32(value);
                            break;
                        case "Description":
                            ret = value.ToString();
                            break;
                        case "Profile_Name":
                            ret = value.ToString();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The original exception is passed on unchanged.
                throw;
            }

            // Null when key is null or no case matched.
            return ret;
        }
    }
}
