/*
 * Turns a BACnet property name, passed as an object holding a string, into the matching
 * BacnetPropertyIds value. Two private static lookups cover different property sets: the first
 * knows twenty-two names, among them Present_Value, Priority_Array, State_Text and
 * Number_Of_States; the second knows nine, among them Priority, Ack_Required and Recipient_List.
 * Each lookup tests the names in turn and returns on the first exact match. A name that is not in
 * its list gives PROP_OBJECT_IDENTIFIER.
 */
using System;
using System.Data.Common;
using System.IO.BACnet;
 
namespace DorvaRex{
   public partial class BacnetConverterHelper {

   /// <summary>
   /// Compares the argument against each known name in order. Its result also depends on how the
   /// argument is cast: a null argument matches no name and falls through to the default, while a
   /// non-string argument makes the cast throw InvalidCastException.
   /// </summary>
   private static BacnetPropertyIds ResolvePropertyIdByName(Object i) {

             // String == compares ordinally and is case-sensitive, so "Present_Value" gives
             // PROP_PRESENT_VALUE but "present_value" or "Present Value" reaches the fallback.
             if ((String)i == "Object_Name") {
               return BacnetPropertyIds.PROP_OBJECT_NAME;
             }
             if ((String)i == "Object_Identifier") {
               return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
             }
             if ((String)i == "Object_Type") {
               return BacnetPropertyIds.PROP_OBJECT_TYPE;
             }
             if ((String)i == "Description") {
               return BacnetPropertyIds.PROP_DESCRIPTION;
             }
             if ((String)i == "Present_Value") {
               return BacnetPropertyIds.PROP_PRESENT_VALUE;
             }
             if ((String)i == "Notification_Class") {
               return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
             }
             if ((String)i == "Time_Delay") {
               return BacnetPropertyIds.PROP_TIME_DELAY;
             }
             if ((String)i == "Event_Enable") {
               return BacnetPropertyIds.PROP_EVENT_ENABLE;
             }
             if ((String)i == "Acked_Transitions") {
               return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
             }
             if ((String)i == "Notify_Type") {
               return BacnetPropertyIds.PROP_NOTIFY_TYPE;
             }
             if ((String)i == "Event_Time_Stamps") {
               return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
             }
             if ((String)i == "Event_State") {
               return BacnetPropertyIds.PROP_EVENT_STATE;
             }
             if ((String)i == "Out_Of_Service") {
               return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
             }
             if ((String)i == "Reliability") {
               return BacnetPropertyIds.PROP_RELIABILITY;
             }
             if ((String)i == "Status_Flags") {
               return BacnetPropertyIds.PROP_STATUS_FLAGS;
             }
             if ((String)i == "Profile_Name") {
               return BacnetPropertyIds.PROP_PROFILE_NAME;
             }
             if ((String)i == "Alarm_Values") {
               return BacnetPropertyIds.PROP_ALARM_VALUES;
             }
             if ((String)i == "Fault_Values") {
               return BacnetPropertyIds.PROP_FAULT_VALUES;
             }
             if ((String)i == "Priority_Array") {
               return BacnetPropertyIds.PROP_PRIORITY_ARRAY;
             }
             if ((String)i == "Relinquish_Default") {
               return BacnetPropertyIds.PROP_RELINQUISH_DEFAULT;
             }
             if ((String)i == "State_Text") {
               return BacnetPropertyIds.PROP_STATE_TEXT;
             }
             if ((String)i == "Number_Of_States") {
               return BacnetPropertyIds.PROP_NUMBER_OF_STATES;
             }
             // This fallback is the same value that "Object_Identifier" maps to, so a
             // PROP_OBJECT_IDENTIFIER result alone does not show whether the name was recognised.
             return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
   }

   /// <summary>
   /// Follows the same cast, compare and fallback rules as ResolvePropertyIdByName, but over a
   /// smaller set of names. Priority, Ack_Required and Recipient_List resolve only here, while the
   /// twenty-two names known only to the other lookup fall to the default here.
   /// </summary>
   private static BacnetPropertyIds ResolveNotificationPropertyId (object i) {
           
             if ((String) i == "Object_Name") {
               return BacnetPropertyIds.PROP_OBJECT_NAME;
             }
             if ((String) i == "Object_Identifier") {
               return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
             }
             if ((String) i == "Object_Type") {
               return BacnetPropertyIds.PROP_OBJECT_TYPE;
             }
             if ((String) i == "Description") {
               return BacnetPropertyIds.PROP_DESCRIPTION;
             }
             if ((String) i == "Priority") {
               return BacnetPropertyIds.PROP_PRIORITY;
             }
             if ((String) i == "Notification_Class") {
               return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
             }
             if ((String) i == "Ack_Required") {
               return BacnetPropertyIds.PROP_ACK_REQUIRED;
             }
             if ((String) i == "Recipient_List") {
               return BacnetPropertyIds.PROP_RECIPIENT_LIST;
             }
             if ((String) i == "Profile_Name") {
               return BacnetPropertyIds.PROP_PROFILE_NAME;
             }
             // An unmatched or null name resolves to the object identifier here too.
             return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
             
   }
}
}
