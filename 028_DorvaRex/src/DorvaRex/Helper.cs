/*
 * Static helpers turn tag metadata into usable values. One splits a bit position off a tag name,
 * one maps numeric type codes to type names, and one gives a size per type. GetTagSize first
 * passes its input through GetTagType, so it accepts either a code such as "4" or a type name.
 */
using ErrorMessages;
using DorvaRex;
using System;
using System.Linq;

namespace DorvaRex
{
    public abstract class Helper
    {
        /// <summary>
        /// Returns 0 when there is no dot, so "Motor" and "Motor.0" give the same result. Returns
        /// int.MinValue as the failure marker for a bad suffix.
        /// </summary>
        public static int GetBitPosition(string tagName)
        {
            if (tagName == null)
            {
                return 0;
            }
            if (!tagName.Contains("."))
            {
                return 0;
            }
            string[] array = tagName.Split('.');
            // Only the form "name.bit" is accepted. "A.B.3" has three parts and fails, while
            // "Motor.3" gives 3.
            if (array.Length > 2)
            {
                return int.MinValue;
            }
            // A suffix that is not an integer, as in "Motor.x", falls through to int.MinValue.
            if (int.TryParse(array[array.Length - 1], out int result))
            {
                return result;
            }
            return int.MinValue;
        }

        /// <summary>
        /// Codes "0" to "12" map to type names. Any other input is returned unchanged, so a name
        /// such as "REAL" passes through, and null comes back as null.
        /// </summary>
        public static string GetTagType(string tagTypeIndex)
        {
            switch (tagTypeIndex)
            {
                case "0":
                    return "BOOL";
                case "1":
                    return "SINT";
                case "2":
                    return "INT";
                case "3":
                    return "DINT";
                case "4":
                    return "REAL";
                case "5":
                    return "STRING";
                case "6":
                    return "LINT";
                case "7":
                    return "USINT";
                case "8":
                    return "UINT";
                case "9":
                    return "UDINT";
                case "10":
                    return "ULINT";
                case "11":
                    return "LREAL";
                case "12":
                    return "DWORD";
                default:
                    return tagTypeIndex;
            }
        }

        public static int GetTagSize(string tagType)
        {
            // A null input reaches ToUpper as null and throws. Upper-casing makes names
            // case-insensitive, so "lreal" gives 8 and "4" becomes REAL and gives 4.
            string text = GetTagType(tagType).ToUpper();
            switch (text)
            {
                case "LREAL":
                case "LINT":
                case "ULINT":
                    return 8;
                case "REAL":
                case "DINT":
                case "UDINT":
                case "DWORD":
                    return 4;
                case "BOOL":
                case "USINT":
                case "SINT":
                    return 1;
                case "STRING":
                    return 250;
                case "UINT":
                case "INT":
                    return 2;
                default:
                    // An unknown type name gets the same size as INT.
                    return 2;
            }
        }
    }
}
