/*
 * Translates underscore-separated property names from a fixed list into BacnetPropertyIds values,
 * using one stateless lookup, GetPropertyId.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// The argument is cast to string, so a non-string value throws InvalidCastException, while
        /// a null reference passes the cast and reaches the default branch. Matching in the switch
        /// is exact and case-sensitive, and each listed name maps to exactly one identifier.
        /// </summary>
        private static BacnetPropertyIds GetPropertyId(object i)
        {
            switch ((string)i)
            {
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Effective_Period":
                    return BacnetPropertyIds.PROP_EFFECTIVE_PERIOD;
                case "Exception_Schedule":
                    return BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE;
                case "List_Of_Object_Property_References":
                    return BacnetPropertyIds.PROP_LIST_OF_OBJECT_PROPERTY_REFERENCES;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Out_Of_Service":
                    return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                case "Present_Value":
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Priority_For_Writing":
                    return BacnetPropertyIds.PROP_PRIORITY_FOR_WRITING;
                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Weekly_Schedule":
                    return BacnetPropertyIds.PROP_WEEKLY_SCHEDULE;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Schedule_Default":
                    return BacnetPropertyIds.PROP_SCHEDULE_DEFAULT;
                // Object_Identifier shares its result with every unlisted name, so a miss such as
                // "present_value" (wrong case) quietly returns PROP_OBJECT_IDENTIFIER instead of
                // raising an error.
                case "Object_Identifier":
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
