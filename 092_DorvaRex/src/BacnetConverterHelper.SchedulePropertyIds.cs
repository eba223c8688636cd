/*
 * Translates a schedule property name, written as text, into the BACnet library's property
 * identifier enum value so callers can address schedule object properties by name.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Accepts object but expects a string: a non-string argument throws InvalidCastException
        /// at the cast, while null passes the cast and reaches the default branch.
        /// </summary>
        private static BacnetPropertyIds ConvertScheduleProperty(object propertyName)
        {
            // Matching is exact and case-sensitive, so "Present_Value" yields PROP_PRESENT_VALUE
            // but "present_value" or "Present Value" falls through to the default.
            switch ((string)propertyName)
            {
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "List_Of_Object_Property_References":
                    return BacnetPropertyIds.PROP_LIST_OF_OBJECT_PROPERTY_REFERENCES;
                case "Present_Value":
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Schedule_Default":
                    return BacnetPropertyIds.PROP_SCHEDULE_DEFAULT;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Weekly_Schedule":
                    return BacnetPropertyIds.PROP_WEEKLY_SCHEDULE;
                case "Effective_Period":
                    return BacnetPropertyIds.PROP_EFFECTIVE_PERIOD;
                case "Exception_Schedule":
                    return BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE;
                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Priority_For_Writing":
                    return BacnetPropertyIds.PROP_PRIORITY_FOR_WRITING;
                case "Out_Of_Service":
                    return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                // Any unmatched name, including null, yields PROP_OBJECT_IDENTIFIER, the same
                // value the "Object_Identifier" case returns, so the result alone does not show
                // whether the name was recognised.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
