/*
 * Converts a life safety zone property value, chosen by its name, into a typed value: unsigned
 * integers for enumerations and counters, strings for names and lists, numbers or a boolean for
 * single values, and BACnet bit strings for flag sets.
 */
namespace DorvaRex;

using System.IO.BACnet;

public partial class BacnetConverterHelper {
    private static object ConvertLifeSafetyZoneProperty(object propertyName, object value) {
        if (value == null) {
            return null;
        }
        if (propertyName == null) {
            return null;
        }
        // The name must be a string at runtime or the cast throws, and matching is case-sensitive,
        // so "mode" falls to the default case.
        switch ((string)propertyName) {
        case "Mode":
        case "Silenced":
        case "Reliability":
        case "Notify_Type":
        case "Event_State":
        case "Object_Type":
        case "Alarm_Values":
        case "Fault_Values":
        case "Time_Delay_Normal":
        case "Notification_Class":
        case "Operation_Expected":
        case "Maintenance_Required":
            // Convert throws on text that is not numeric or is out of range, e.g. "-1" raises
            // OverflowException.
            return System.Convert.ToUInt32(value);
        case "Member_Of":
        case "Description":
        case "Device_Type":
        case "Object_Name":
        case "Profile_Name":
        case "Zone_Members":
        case "Accepted_Modes":
        case "Object_Identifier":
        case "Event_Time_Stamps":
        case "Event_Message_Texts":
        case "Life_Safety_Alarm_Values":
        case "Event_Message_Texts_Config":
            return value.ToString();
        case "Time_Delay":
            return System.Convert.ToInt32(value);
        case "Present_Value":
        case "Tracking_Value":
            return System.Convert.ToSingle(value);
        case "Out_Of_Service":
            return System.Convert.ToBoolean(value);
        case "Status_Flags":
        case "Event_Enable":
        case "Acked_Transitions":
            // The bit string is rebuilt from the value's string form, so ToString must give text
            // that Parse accepts.
            return BacnetBitString.Parse(value.ToString());
        // Unknown names return null, the same result as a null name or value.
        default:
            return null;
        }
    }
}
