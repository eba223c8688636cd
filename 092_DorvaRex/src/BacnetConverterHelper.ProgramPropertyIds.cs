/*
 * Turns a property-name tag into the matching BACnet property identifier for a Program object,
 * covering the common object properties and the program-specific ones.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// The tag must be a string or null, because the cast throws InvalidCastException for any
        /// other type.
        /// </summary>
        static BacnetPropertyIds ConvertProgramProperty(object tag)
        {
            // Matching is exact and case-sensitive, so "object_name" matches no case and falls to
            // the default.
            switch ((string)tag)
            {
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;

                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Out_Of_Service":
                    return BacnetPropertyIds.PROP_OUT_OF_SERVICE;

                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;

                //Program Object
                case "Program_Change":
                    // Only this case and the next are mapped as the Program object's own
                    // properties.
                    return BacnetPropertyIds.PROP_PROGRAM_CHANGE;
                case "Program_Location":
                    return BacnetPropertyIds.PROP_PROGRAM_LOCATION;

                // Program optional   
                case "Description_Of_Halt":
                    return BacnetPropertyIds.PROP_DESCRIPTION_OF_HALT;

                case "Reason_For_Halt":
                    return BacnetPropertyIds.PROP_REASON_FOR_HALT;

                case "Instance_Of":
                    return BacnetPropertyIds.PROP_INSTANCE_OF;
                case "Program_State":
                    return BacnetPropertyIds.PROP_PROGRAM_STATE;

                // Unknown names and a null tag fall back to PROP_OBJECT_IDENTIFIER, so a caller
                // cannot tell them apart from a real "Object_Identifier" tag.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;

            }

        }
    }
}
