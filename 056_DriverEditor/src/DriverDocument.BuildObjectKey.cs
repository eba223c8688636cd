/*
 * Turns a three-part string array into a key string. The first element is a numeric code that
 * picks an object type name, and the second is copied into the key as is. The third is an index
 * into the property names that JsonHelper returns for the current DriverType and that object type.
 * The chosen property name sets a priority number, and all four parts are joined with "¨"
 * separators.
 */
using System.Collections.Generic;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        private string BuildObjectKey(string[] d)
        {
            string listItemValue = string.Empty;  // Инициализация по умолчанию
            // Any input that is null or does not have exactly three elements gives an empty key,
            // not a partial one.
            if (d == null || d.Length != 3) {
                return listItemValue;
            }

            string listItem = "";
            string property = "";
            // A code outside "0" to "24" leaves property empty, and that empty name is still
            // passed to the lookup below.
            switch (d[0]) {
                case "0": property = "Accumulator"; break;
                case "1": property = "Analog_Input"; break;
                case "2": property = "Analog_Output"; break;
                case "3": property = "Analog_Value"; break;
                case "4": property = "Averaging"; break;
                case "5": property = "Binary_Input"; break;
                case "6": property = "Binary_Output"; break;
                case "7": property = "Binary_Value"; break;
                case "8": property = "Calendar"; break;
                case "9": property = "Command"; break;
                case "10": property = "Device"; break;
                case "11": property = "Event_Enrollment"; break;
                case "12": property = "File"; break;
                case "13": property = "Group"; break;
                case "14": property = "Life_Safety_Point"; break;
                case "15": property = "Life_Safety_Zone"; break;
                case "16": property = "Loop"; break;
                case "17": property = "Multi_State_Input"; break;
                case "18": property = "Multi_State_Output"; break;
                case "19": property = "Multi_State_Value"; break;
                case "20": property = "Notification_Class"; break;
                case "21": property = "Program"; break;
                case "22": property = "Pulse_Converter"; break;
                case "23": property = "Schedule"; break;
                case "24": property = "Trend_Log"; break;
            }

            // The property list depends on both the driver type and the object type, so the same
            // index in d[2] can name different properties.
            List<string> JsonItems = JsonHelper.GetItemsDepedentValue(DriverType, property);
            int listItemSize;

            // If d[2] is not an integer or is past the end of the list, listItem stays empty and
            // falls to the default priority.
            if (int.TryParse(d[2], out listItemSize) && JsonItems.Count > listItemSize) {
                listItem = JsonItems[listItemSize];
            }

            int priority;
            switch (listItem) {
                case "Prescale":
                case "Limit_Enable":
                case "Last_Restore_Time":
                case "Time_Of_Device_Restart":
                case "Time_Of_Active_Time_Reset":
                case "Time_Of_State_Count_Reset":
                    priority = 2;
                    break;
                case "Event_Enable":
                case "Acked_Transitions":
                case "Event_Time_Stamps":
                case "Event_Message_Texts":
                case "Event_Message_Texts_Config":
                case "Device_Address_Binding":
                    priority = 3;
                    break;
                case "Status_Flags":
                case "Object_Property_Reference":
                    priority = 4;
                    break;
                case "Protocol_Services_Supported":
                    priority = 44;
                    break;
                case "Protocol_Object_Types_Supported":
                    priority = 60;
                    break;
                case "Object_List":
                    priority = 61;
                    break;
                // This also covers an empty listItem.
                default:
                    priority = 1;
                    break;
            }

            // The key begins with a separator. For example, d = {"1","5","0"}, where item 0 of the
            // list is "Status_Flags", gives "¨Analog_Input¨5¨Status_Flags¨4".
            listItemValue = "¨" + property + "¨" + d[1] + "¨" + listItem + "¨" + priority.ToString();
            return listItemValue;
        }
    }
}
