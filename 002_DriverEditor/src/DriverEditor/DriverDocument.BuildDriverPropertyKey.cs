/*
 * Builds a key string for one driver property from a three-part array. Part 0 selects an object
 * type name from the codes "0" to "24", and part 2 indexes into the property names that JsonHelper
 * returns for the current DriverType and that type. Part 1 is copied through unchanged. The chosen
 * property name then sets a numeric value kind, and the four fields are joined with each one
 * preceded by "¨".
 */
using Editors;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Kernel.Helpers;
using System.IO;
using Kernel.Helpers.Drivers;

namespace DriverEditor
{
	public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
	{
		private string BuildDriverPropertyKey(string[] parts)
		{
			string result = string.Empty;
			// A null array, or one without exactly three parts, yields an empty string rather than
			// a partial key.
			if (parts == null || parts.Length != 3)
			{
				return result;
			}

			string propertyName = "";
			string objectTypeName = "";
			string objectTypeId = parts[0];

			// Codes outside "0" to "24", or written differently such as "01" or " 3", match no
			// case, so objectTypeName stays empty and the lookup below runs with an empty type
			// name.
			switch (objectTypeId)
			{
				case "0":
					objectTypeName = "Accumulator";
					break;
				case "1":
					objectTypeName = "Analog_Input";
					break;
				case "2":
					objectTypeName = "Analog_Output";
					break;
				case "3":
					objectTypeName = "Analog_Value";
					break;
				case "4":
					objectTypeName = "Averaging";
					break;
				case "5":
					objectTypeName = "Binary_Input";
					break;
				case "6":
					objectTypeName = "Binary_Output";
					break;
				case "7":
					objectTypeName = "Binary_Value";
					break;
				case "8":
					objectTypeName = "Calendar";
					break;
				case "9":
					objectTypeName = "Command";
					break;
				case "10":
					objectTypeName = "Device";
					break;
				case "11":
					objectTypeName = "Event_Enrollment";
					break;
				case "12":
					objectTypeName = "File";
					break;
				case "13":
					objectTypeName = "Group";
					break;
				case "14":
					objectTypeName = "Life_Safety_Point";
					break;
				case "15":
					objectTypeName = "Life_Safety_Zone";
					break;
				case "16":
					objectTypeName = "Loop";
					break;
				case "17":
					objectTypeName = "Multi_State_Input";
					break;
				case "18":
					objectTypeName = "Multi_State_Output";
					break;
				case "19":
					objectTypeName = "Multi_State_Value";
					break;
				case "20":
					objectTypeName = "Notification_Class";
					break;
				case "21":
					objectTypeName = "Program";
					break;
				case "22":
					objectTypeName = "Pulse_Converter";
					break;
				case "23":
					objectTypeName = "Schedule";
					break;
				case "24":
					objectTypeName = "Trend_Log";
					break;
			}

			List<string> propertyNames = JsonHelper.GetItemsDepedentValue(DriverType, objectTypeName);
			// The index must parse, be non-negative and fall inside the returned list; otherwise
			// propertyName stays empty. For example, "5" against a four-item list gives no name.
			if (int.TryParse(parts[2], out int propertyIndex) && propertyIndex >= 0 && propertyNames.Count > propertyIndex)
			{
				propertyName = propertyNames[propertyIndex];
			}

			int valueKind;
			switch (propertyName)
			{
				case "Prescale":
				case "Limit_Enable":
				case "Last_Restore_Time":
				case "Time_Of_Device_Restart":
				case "Time_Of_Active_Time_Reset":
				case "Time_Of_State_Count_Reset":
					valueKind = 2;
					break;
				case "Event_Enable":
				case "Acked_Transitions":
				case "Event_Time_Stamps":
				case "Event_Message_Texts":
				case "Device_Address_Binding":
				case "Event_Message_Texts_Config":
					valueKind = 3;
					break;
				case "Status_Flags":
				case "Object_Property_Reference":
					valueKind = 4;
					break;
				case "Protocol_Services_Supported":
					valueKind = 44;
					break;
				case "Protocol_Object_Types_Supported":
					valueKind = 60;
					break;
				case "Object_List":
					valueKind = 61;
					break;
				// Any name not listed above, including the empty name left by a failed lookup,
				// gets kind 1.
				default:
					valueKind = 1;
					break;
			}

			// For {"1","7","2"}, if the list's third entry is "Units", the result is
			// "¨Analog_Input¨7¨Units¨1".
			result = string.Concat(new string[] { "¨", objectTypeName, "¨", parts[1], "¨", propertyName, "¨", valueKind.ToString() });
			return result;
		}
	}
}
