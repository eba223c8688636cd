/*
 * Converts a raw value for a named Binary Output property into the .NET type used for that
 * property: text, bool, uint, int, float or a BACnet bit string. The property name picks the
 * conversion through a chain of exact string comparisons. A null value or a name outside the chain
 * yields null, and conversion errors pass through to the caller.
 */
namespace DorvaRex;
using System;
using System.IO.BACnet;

/// <summary>
/// Helper for BACnet property value conversion
/// </summary>
public partial class BacnetConverterHelper
{
    /// <summary>
    /// propertyName is typed object but must hold a string, since each test casts it; any other
    /// type throws InvalidCastException at the first comparison, while a null name matches nothing
    /// and returns null.
    /// </summary>
    private static object ConvertBinaryOutputProperty(object propertyName, object value)
    {
        // Stays null when the value is null or the name is not listed, so callers cannot tell
        // those two cases apart from the return alone.
        object result = default;

        // Skipping a null value keeps ToString and Convert from being called on it.
        if (value != null)
        {
            try
            {
                // String == is ordinal and case-sensitive, so "present_value" matches no branch.
                // Event_Detection_Enable with "True" gives true, but the string "1" throws
                // FormatException. Notify_Type with -1 throws OverflowException because it
                // converts to UInt32. Present_Value and Relinquish_Default become float, while
                // Feedback_Value becomes int.
                if ((string) propertyName == "Active_Text")
                    result = value.ToString();
                else if ((string) propertyName == "Event_Detection_Enable")
                    result = Convert.ToBoolean(value);
                else if ((string) propertyName == "Acked_Transitions")
                    result = BacnetBitString.Parse(value.ToString());
                else if ((string) propertyName == "Event_Enable")
                    result = BacnetBitString.Parse(value.ToString());
                else if ((string) propertyName == "Notify_Type")
                    result = Convert.ToUInt32(value);
                else if ((string) propertyName == "Event_Time_Stamps")
                    result = value.ToString();
                else if ((string) propertyName == "Event_Message_Texts")
                    result = value.ToString();
                else if ((string) propertyName == "Object_Name")
                    result = value.ToString();
                else if ((string) propertyName == "Time_Delay_Normal")
                    result = Convert.ToUInt32(value);
                else if ((string) propertyName == "Description")
                    result = value.ToString();
                else if ((string) propertyName == "Object_Type")
                    result = Convert.ToUInt32(value);
                else if ((string) propertyName == "Object_Identifier")
                    result = value.ToString();
                else if ((string) propertyName == "Inactive_Text")
                    result = value.ToString();
                else if ((string) propertyName == "Priority_Array")
                    result = value.ToString();
                else if ((string) propertyName == "Event_State")
                    result = Convert.ToUInt32(value);
                else if ((string) propertyName == "Relinquish_Default")
                    result = Convert.ToSingle(value);
                else if ((string) propertyName == "Event_Message_Texts_Config")
                    result = value.ToString();
                else if ((string) propertyName == "Notification_Class")
                    result = Convert.ToUInt32(value);
                else if ((string) propertyName == "Reliability")
                    result = Convert.ToUInt32(value);
                else if ((string) propertyName == "Status_Flags")
                    result = BacnetBitString.Parse(value.ToString());
                else if ((string) propertyName == "Change_Of_State_Time")
                    result = value.ToString();
                else if ((string) propertyName == "Change_Of_State_Count")
                    result = Convert.ToUInt32(value);
                else if ((string) propertyName == "Elapsed_Active_Time")
                    result = Convert.ToUInt32(value);
                else if ((string) propertyName == "Profile_Name")
                    result = value.ToString();
                else if ((string) propertyName == "Polarity")
                    result = Convert.ToInt32(value);
                else if ((string) propertyName == "Time_Delay")
                    result = Convert.ToInt32(value);
                else if ((string) propertyName == "Minimum_On_Time")
                    result = Convert.ToInt32(value);
                else if ((string) propertyName == "Minimum_Off_Time")
                    result = Convert.ToInt32(value);
                else if ((string) propertyName == "Time_Of_Active_Time_Reset")
                    result = value.ToString();
                else if ((string) propertyName == "Present_Value")
                    result = Convert.ToSingle(value);
                else if ((string) propertyName == "Time_Of_State_Count_Reset")
                    result = value.ToString();
                else if ((string) propertyName == "Out_Of_Service")
                    result = Convert.ToBoolean(value);
                else if ((string) propertyName == "Device_Type")
                    result = value.ToString();
                else if ((string) propertyName == "Feedback_Value")
                    result = Convert.ToInt32(value);
            }
            catch (Exception)
            {
                // A bare throw rethrows the same exception with its stack trace, so format,
                // overflow and cast errors reach the caller unchanged.
                throw;
            }
        }

        // The value comes back boxed as object; callers must cast it to the type this method
        // picked for that property name.
        return result;
    }
}
