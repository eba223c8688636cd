/*
 * Maps property names given as strings to BACnet property identifiers for two object kinds:
 * notification class and multi-state value. Each converter casts its argument to string and
 * switches first on the name's length. Where several names share a length, it then switches on one
 * character, and only then compares the whole text. Both methods return PROP_OBJECT_IDENTIFIER for
 * null or unrecognised input, so the result cannot tell an unknown name apart from
 * "Object_Identifier". The methods share no state and can be called in any order.
 */
using System;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// A null argument skips matching and gets the fallback. A non-null argument that is not a
        /// string throws InvalidCastException at the first cast.
        /// </summary>
        static System.IO.BACnet.BacnetPropertyIds ConvertNotificationClassProperty(Object p)
        {
            if (p != null)
            {
                // Length is the first filter, so a name whose length has no case here, such as 9
                // characters, goes straight to the fallback without any string comparison.
                int size = ((string)p).Length;
                switch (size)
                {
                    case 8:
                        // The character switches only narrow the candidates. This case-sensitive
                        // Equals is what actually confirms the match, so "priority" or "PRIORITY"
                        // falls through to the fallback.
                        if (((string)p).Equals("Priority")) return System.IO.BACnet.BacnetPropertyIds.PROP_PRIORITY;
                        break;
                    // Index 7 is used because both "Object_" names start with 'O'. At index 7,
                    // "Object_Name" has 'N', "Object_Type" has 'T' and "Description" has 't',
                    // which separates all three.
                    case 11: switch (((string)p)[7])
                        {
                            case 'N':
                                if (((string)p).Equals("Object_Name")) return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_NAME;
                                break;
                            case 'T':
                                if (((string)p).Equals("Object_Type")) return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_TYPE;
                                break;
                            case 't':
                                if (((string)p).Equals("Description")) return System.IO.BACnet.BacnetPropertyIds.PROP_DESCRIPTION;
                                break;
                        }
                        break;
                    // At length 12 the first letters 'A' and 'P' are enough to separate the two
                    // candidates.
                    case 12: switch (((string)p)[0])
                        {
                            case 'A':
                                if (((string)p).Equals("Ack_Required")) return System.IO.BACnet.BacnetPropertyIds.PROP_ACK_REQUIRED;
                                break;
                            case 'P':
                                if (((string)p).Equals("Profile_Name")) return System.IO.BACnet.BacnetPropertyIds.PROP_PROFILE_NAME;
                                break;
                        }
                        break;
                    case 14:
                        if (((string)p).Equals("Recipient_List")) return System.IO.BACnet.BacnetPropertyIds.PROP_RECIPIENT_LIST;
                        break;
                    // "Object_Identifier" is matched here too, and it maps to the same value that
                    // the fallback returns.
                    case 17:
                        if (((string)p).Equals("Object_Identifier")) return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                        break;
                    case 18:
                        if (((string)p).Equals("Notification_Class")) return System.IO.BACnet.BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                        break;
                }
            }
            // This is reached for null, an unmatched length, an unmatched character or a failed
            // Equals. Callers get the object identifier property rather than an error.
            return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
        /// <summary>
        /// Uses the same length-then-character scheme as ConvertNotificationClassProperty, but it
        /// dispatches on the first character in every branch and covers the larger multi-state
        /// value property set.
        /// </summary>
        static System.IO.BACnet.BacnetPropertyIds ConvertMultiStateValueProperty(Object p)
        {
            if (p != null)
            {
                int size = ((string)p).Length;
                switch (size)
                {
                    // "State_Text" and "Time_Delay" are both 10 characters long, so their first
                    // letters 'S' and 'T' choose the candidate.
                    case 10: switch (((string)p)[0])
                        {
                            case 'S':
                                if (((string)p).Equals("State_Text")) return System.IO.BACnet.BacnetPropertyIds.PROP_STATE_TEXT;
                                break;
                            case 'T':
                                if (((string)p).Equals("Time_Delay")) return System.IO.BACnet.BacnetPropertyIds.PROP_TIME_DELAY;
                                break;
                        }
                        break;
                    case 11: switch (((string)p)[0])
                        {
                            case 'D':
                                if (((string)p).Equals("Description")) return System.IO.BACnet.BacnetPropertyIds.PROP_DESCRIPTION;
                                break;
                            case 'E':
                                if (((string)p).Equals("Event_State")) return System.IO.BACnet.BacnetPropertyIds.PROP_EVENT_STATE;
                                break;
                            case 'N':
                                if (((string)p).Equals("Notify_Type")) return System.IO.BACnet.BacnetPropertyIds.PROP_NOTIFY_TYPE;
                                break;
                            // "Object_Name" and "Object_Type" share both their length and first
                            // letter. This branch therefore tries each full comparison in turn
                            // instead of looking at a later character. For example, "Object_Type"
                            // fails the first Equals and matches the second.
                            case 'O':
                                if (((string)p).Equals("Object_Name")) return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_NAME;
                                if (((string)p).Equals("Object_Type")) return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_TYPE;
                                break;
                            case 'R':
                                if (((string)p).Equals("Reliability")) return System.IO.BACnet.BacnetPropertyIds.PROP_RELIABILITY;
                                break;
                        }
                        break;
                    // There are five 12-character names, each with a distinct first letter, so one
                    // Equals at most runs per call.
                    case 12: switch (((string)p)[0])
                        {
                            case 'A':
                                if (((string)p).Equals("Alarm_Values")) return System.IO.BACnet.BacnetPropertyIds.PROP_ALARM_VALUES;
                                break;
                            case 'E':
                                if (((string)p).Equals("Event_Enable")) return System.IO.BACnet.BacnetPropertyIds.PROP_EVENT_ENABLE;
                                break;
                            case 'F':
                                if (((string)p).Equals("Fault_Values")) return System.IO.BACnet.BacnetPropertyIds.PROP_FAULT_VALUES;
                                break;
                            case 'P':
                                if (((string)p).Equals("Profile_Name")) return System.IO.BACnet.BacnetPropertyIds.PROP_PROFILE_NAME;
                                break;
                            case 'S':
                                if (((string)p).Equals("Status_Flags")) return System.IO.BACnet.BacnetPropertyIds.PROP_STATUS_FLAGS;
                                break;
                        }
                        break;
                    // Only one name in this set has 13 characters, so no character switch is
                    // needed.
                    case 13:
                        if (((string)p).Equals("Present_Value")) return System.IO.BACnet.BacnetPropertyIds.PROP_PRESENT_VALUE;
                        break;
                    case 14: switch (((string)p)[0])
                        {
                            case 'O':
                                if (((string)p).Equals("Out_Of_Service")) return System.IO.BACnet.BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                                break;
                            case 'P':
                                if (((string)p).Equals("Priority_Array")) return System.IO.BACnet.BacnetPropertyIds.PROP_PRIORITY_ARRAY;
                                break;
                        }
                        break;
                    case 16:
                        if (((string)p).Equals("Number_Of_States")) return System.IO.BACnet.BacnetPropertyIds.PROP_NUMBER_OF_STATES;
                        break;
                    // "Object_Identifier" returns the same value as the fallback. Its explicit
                    // check only keeps the list of known names complete.
                    case 17: switch (((string)p)[0])
                        {
                            case 'A':
                                if (((string)p).Equals("Acked_Transitions")) return System.IO.BACnet.BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                                break;
                            case 'E':
                                if (((string)p).Equals("Event_Time_Stamps")) return System.IO.BACnet.BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                                break;
                            case 'O':
                                if (((string)p).Equals("Object_Identifier")) return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                                break;
                        }
                        break;
                    // 'N' and 'R' separate "Notification_Class" from "Relinquish_Default", which
                    // are both 18 characters long.
                    case 18: switch (((string)p)[0])
                        {
                            case 'N':
                                if (((string)p).Equals("Notification_Class")) return System.IO.BACnet.BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                                break;
                            case 'R':
                                if (((string)p).Equals("Relinquish_Default")) return System.IO.BACnet.BacnetPropertyIds.PROP_RELINQUISH_DEFAULT;
                                break;
                        }
                        break;
                }
            }
            // This is the same fallback as in the other converter. A misspelled name such as
            // "Present_value" ends here and yields PROP_OBJECT_IDENTIFIER rather than
            // PROP_PRESENT_VALUE.
            return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
    }
}
