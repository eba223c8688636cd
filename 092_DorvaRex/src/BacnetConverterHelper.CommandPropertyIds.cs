/*
 * Maps a command object's property name, given as an object holding a string, to its BACnet
 * property identifier. Names that match no case fall back to the object identifier.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static BacnetPropertyIds ConvertCommandProperty(object i)
        {
            // A non-string argument throws InvalidCastException at this cast. A null argument
            // becomes a null string and matches no case. Matching is exact and case-sensitive, so
            // "present_value" matches nothing.
            switch ((string)i)
            {
                case "Present_Value":
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Action":
                    return BacnetPropertyIds.PROP_ACTION;
                case "Action_Text":
                    return BacnetPropertyIds.PROP_ACTION_TEXT;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "All_Writes_Successful":
                    return BacnetPropertyIds.PROP_ALL_WRITES_SUCCESSFUL;
                case "In_Process":
                    return BacnetPropertyIds.PROP_IN_PROCESS;
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
            // Null and every unmatched name end up here, giving the same result as
            // "Object_Identifier".
            return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
    }
}
