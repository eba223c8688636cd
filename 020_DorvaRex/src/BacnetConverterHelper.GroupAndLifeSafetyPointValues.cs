/*
 * Converts a BACnet property value, given with its property name, into a typed value: a string,
 * UInt32, float, bool or BacnetBitString. Both methods have the same structure and differ only in
 * which names they recognise and what some names convert to. Each switches on the name's length,
 * then sometimes on one character, and always confirms with a full string comparison, so only
 * exact names convert. A null value, null name or unrecognised name gives null. Conversion
 * failures reach the caller.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Handles a small set of names. Present_Value comes back as a string here, while
        /// ConvertPropertyValueByName returns it as a float, so results differ depending on which
        /// method a caller uses.
        /// </summary>
        private static object ConvertPropertyValue5(object propertyName, object value)
        {
            // The null value check runs before the name is examined, so even a known name with a
            // null value yields null rather than an exception.
            if (value == null) return null;
            try
            {
                if (propertyName != null)
                {
                    // A non-string propertyName makes this cast throw InvalidCastException, which
                    // the catch below rethrows rather than turning into null.
                    var name = (string)propertyName;
                    // The length test rejects most names before any string comparison runs; the
                    // full equality check that follows still decides the match, so a name of the
                    // right length with different text falls through to null.
                    switch (name.Length)
                    {
                        case 11:
                            // Index 7 tells apart the three 11-character names: "Object_Name" has
                            // 'N' there, "Object_Type" has 'T' and "Description" has 't'. For
                            // example, "Object_Type" takes length 11, then 'T', then passes the
                            // equality test.
                            switch (name[7])
                            {
                                case 'N':
                                    if (name == "Object_Name")
                                    {
                                        return value.ToString();
                                    }
                                    break;
                                case 'T':
                                    if (name == "Object_Type")
                                    {
                                        // Convert.ToUInt32 throws OverflowException for negative
                                        // or too-large numbers and FormatException for non-numeric
                                        // strings; neither is caught here.
                                        return Convert.ToUInt32(value);
                                    }
                                    break;
                                case 't':
                                    if (name == "Description")
                                    {
                                        return value.ToString();
                                    }
                                    break;
                            }
                            break;
                        case 12:
                            if (name == "Profile_Name")
                            {
                                return value.ToString();
                            }
                            break;
                        case 13:
                            if (name == "Present_Value")
                            {
                                return value.ToString();
                            }
                            break;
                        case 17:
                            if (name == "Object_Identifier")
                            {
                                return value.ToString();
                            }
                            break;
                        case 21:
                            // "List_Of_Group_Members" is 21 characters, the only length-21 case,
                            // and it is returned as its string form.
                            if (name == "List_Of_Group_Members")
                            {
                                return value.ToString();
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // The bare throw keeps the original stack trace. Cast and conversion exceptions
                // therefore reach the caller unchanged instead of producing null.
                throw;
            }
            // Reached for any name that matches no case, including a name that differs only in
            // letter case, because every comparison here is ordinal and case-sensitive.
            return null;
        }
        /// <summary>
        /// Covers a wider set of names with the same length-then-character dispatch, choosing
        /// UInt32 for enumerated and numeric properties, float for readings, bool for
        /// Out_Of_Services and bit strings for flag properties.
        /// </summary>
        private static object ConvertPropertyValueByName(object propertyName, object value)
        {
            if (value == null) return null;
            try
            {
                if (propertyName != null)
                {
                    var name = (string)propertyName;
                    switch (name.Length)
                    {
                        case 4:
                            if (name == "Mode")
                            {
                                return Convert.ToUInt32(value);
                            }
                            break;
                        case 5:
                            if (name == "Units")
                            {
                                return Convert.ToUInt32(value);
                            }
                            break;
                        case 7:
                            if (name == "Setting")
                            {
                                return Convert.ToUInt32(value);
                            }
                            break;
                        case 8:
                            if (name == "Silenced")
                            {
                                return Convert.ToUInt32(value);
                            }
                            break;
                        case 9:
                            if (name == "Member_Of")
                            {
                                return value.ToString();
                            }
                            break;
                        case 10:
                            if (name == "Time_Delay")
                            {
                                return Convert.ToUInt32(value);
                            }
                            break;
                        case 11:
                            // Index 2 separates the 11-character names: 'e' in "Event_State", 'j'
                            // in both Object names, 'l' in "Reliability", 's' in "Description",
                            // 't' in "Notify_Type" and 'v' in "Device_Type".
                            switch (name[2])
                            {
                                case 'e':
                                    if (name == "Event_State")
                                    {
                                        return Convert.ToUInt32(value);
                                    }
                                    break;
                                case 'j':
                                    if (name == "Object_Name")
                                    {
                                        return value.ToString();
                                    }
                                    // "Object_Name" and "Object_Type" both have 'j' at index 2, so
                                    // they are told apart by testing the two names one after the
                                    // other.
                                    if (name == "Object_Type")
                                    {
                                        return Convert.ToUInt32(value);
                                    }
                                    break;
                                case 'l':
                                    if (name == "Reliability")
                                    {
                                        return Convert.ToUInt32(value);
                                    }
                                    break;
                                case 's':
                                    if (name == "Description")
                                    {
                                        return value.ToString();
                                    }
                                    break;
                                case 't':
                                    if (name == "Notify_Type")
                                    {
                                        return Convert.ToUInt32(value);
                                    }
                                    break;
                                case 'v':
                                    if (name == "Device_Type")
                                    {
                                        return value.ToString();
                                    }
                                    break;
                            }
                            break;
                        case 12:
                            // All five 12-character names start with different letters, so the
                            // first character picks at most one candidate. For example,
                            // "Status_Flags" (6+1+5 = 12) goes to 'S'.
                            switch (name[0])
                            {
                                case 'A':
                                    if (name == "Alarm_Values")
                                    {
                                        return Convert.ToUInt32(value);
                                    }
                                    break;
                                case 'E':
                                    if (name == "Event_Enable")
                                    {
                                        // The bit string is parsed from the value's string form,
                                        // so the value's ToString output must be something
                                        // BacnetBitString.Parse accepts. A parse failure
                                        // propagates through the rethrow.
                                        return BacnetBitString.Parse(value.ToString());
                                    }
                                    break;
                                case 'F':
                                    if (name == "Fault_Values")
                                    {
                                        return value.ToString();
                                    }
                                    break;
                                case 'P':
                                    if (name == "Profile_Name")
                                    {
                                        return value.ToString();
                                    }
                                    break;
                                case 'S':
                                    if (name == "Status_Flags")
                                    {
                                        return BacnetBitString.Parse(value.ToString());
                                    }
                                    break;
                            }
                            break;
                        case 13:
                            if (name == "Present_Value")
                            {
                                // Convert.ToSingle parses strings using the current culture, so a
                                // string reading with a decimal point may parse differently
                                // depending on the thread's culture settings.
                                return Convert.ToSingle(value);
                            }
                            break;
                        case 14:
                            // The three 14-character names are split by their first letter:
                            // "Accepted_Modes" (8+1+5), "Direct_Reading" (6+1+7) and
                            // "Tracking_Value" (8+1+5).
                            switch (name[0])
                            {
                                case 'A':
                                    if (name == "Accepted_Modes")
                                    {
                                        return Convert.ToUInt32(value);
                                    }
                                    break;
                                case 'D':
                                    if (name == "Direct_Reading")
                                    {
                                        return Convert.ToSingle(value);
                                    }
                                    break;
                                case 'T':
                                    if (name == "Tracking_Value")
                                    {
                                        return Convert.ToSingle(value);
                                    }
                                    break;
                            }
                            break;
                        case 15:
                            if (name == "Out_Of_Services")
                            {
                                // Convert.ToBoolean accepts "True" or "False" strings in any
                                // letter case and treats any non-zero number as true. Other
                                // strings throw FormatException.
                                return Convert.ToBoolean(value);
                            }
                            break;
                        case 17:
                            // The 17-character names start with 'A', 'E' or 'O'.
                            // "Acked_Transitions" becomes a bit string, while "Event_Time_Stamps"
                            // and "Object_Identifier" stay strings.
                            switch (name[0])
                            {
                                case 'A':
                                    if (name == "Acked_Transitions")
                                    {
                                        return BacnetBitString.Parse(value.ToString());
                                    }
                                    break;
                                case 'E':
                                    if (name == "Event_Time_Stamps")
                                    {
                                        return value.ToString();
                                    }
                                    break;
                                case 'O':
                                    if (name == "Object_Identifier")
                                    {
                                        return value.ToString();
                                    }
                                    break;
                            }
                            break;
                        case 18:
                            // "Notification_Class" (12+1+5) and "Operation_Expected" (9+1+8) both
                            // have 18 characters and both convert to UInt32, so the first letter
                            // is used only to choose which comparison to make.
                            switch (name[0])
                            {
                                case 'N':
                                    if (name == "Notification_Class")
                                    {
                                        return Convert.ToUInt32(value);
                                    }
                                    break;
                                case 'O':
                                    if (name == "Operation_Expected")
                                    {
                                        return Convert.ToUInt32(value);
                                    }
                                    break;
                            }
                            break;
                        case 20:
                            if (name == "Maintenance_Required")
                            {
                                return Convert.ToUInt32(value);
                            }
                            break;
                        case 24:
                            // "Life_Safety_Alarm_Values" is kept as its string form, while the
                            // shorter "Alarm_Values" converts to UInt32, so the two need different
                            // value shapes.
                            if (name == "Life_Safety_Alarm_Values")
                            {
                                return value.ToString();
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            // Any name not listed above, at any length, ends here and yields null rather than the
            // unchanged value.
            return null;
        }
    }
}
