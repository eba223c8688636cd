/*
 * Translates a trend log property name, given as text, into the matching BACnet property
 * identifier from the System.IO.BACnet enumeration. Each recognised name is written as capitalised
 * words joined by underscores. The match is exact and case-sensitive, so "enable" or "Enable "
 * hits no case. Any text without a case falls back to the object identifier property rather than
 * failing.
 */
using System.IO.BACnet;

namespace DorvaRex
{
   public partial class BacnetConverterHelper
   {
      /// <summary>
      /// Takes object rather than string, so the argument is cast before matching. Every branch
      /// returns a defined member of the enumeration.
      /// </summary>
      private static BacnetPropertyIds ConvertTrendLogProperty(object name)
      {
         // A null argument casts to a null string and lands in the default branch. An argument of
         // any other type, such as a boxed number, makes the cast throw InvalidCastException
         // before any matching happens.
         switch ((string)name)
         {
            case "Enable":
               return BacnetPropertyIds.PROP_ENABLE;
            case "Trigger":
               return BacnetPropertyIds.PROP_TRIGGER;
            case "Stop_Time":
               return BacnetPropertyIds.PROP_STOP_TIME;
            case "Start_Time":
               return BacnetPropertyIds.PROP_START_TIME;
            case "Buffer_Size":
               return BacnetPropertyIds.PROP_BUFFER_SIZE;
            case "Description":
               return BacnetPropertyIds.PROP_DESCRIPTION;
            case "Event_State":
               return BacnetPropertyIds.PROP_EVENT_STATE;
            case "Notify_Type":
               return BacnetPropertyIds.PROP_NOTIFY_TYPE;
            case "Object_Name":
               return BacnetPropertyIds.PROP_OBJECT_NAME;
            case "Object_Type":
               return BacnetPropertyIds.PROP_OBJECT_TYPE;
            case "Reliability":
               return BacnetPropertyIds.PROP_RELIABILITY;
            case "Log_Interval":
               return BacnetPropertyIds.PROP_LOG_INTERVAL;
            case "Profile_Name":
               return BacnetPropertyIds.PROP_PROFILE_NAME;
            case "Logging_Type":
               return BacnetPropertyIds.PROP_LOGGING_TYPE;
            case "Event_Enable":
               return BacnetPropertyIds.PROP_EVENT_ENABLE;
            case "Record_Count":
               return BacnetPropertyIds.PROP_RECORD_COUNT;
            case "Status_Flags":
               return BacnetPropertyIds.PROP_STATUS_FLAGS;
            case "Stop_When_Full":
               return BacnetPropertyIds.PROP_STOP_WHEN_FULL;
            case "Align_Intervals":
               return BacnetPropertyIds.PROP_ALIGN_INTERVALS;
            case "Interval_Offset":
               return BacnetPropertyIds.PROP_INTERVAL_OFFSET;
            case "Acked_Transitions":
               return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
            case "Event_Time_Stamps":
               return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
            // Returns the same identifier as the default branch, so a caller cannot tell this name
            // apart from an unrecognised one by the result alone.
            case "Object_Identifier":
               return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            case "Last_Notify_Record":
               return BacnetPropertyIds.PROP_LAST_NOTIFY_RECORD;
            case "Notification_Class":
               return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
            case "Total_Record_Count":
               return BacnetPropertyIds.PROP_TOTAL_RECORD_COUNT;
            case "Event_Message_Texts":
               return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
            case "Client_Cov_Increment":
               return BacnetPropertyIds.PROP_CLIENT_COV_INCREMENT;
            case "Event_Detection_Enable":
               return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
            case "Notification_Threshold":
               return BacnetPropertyIds.PROP_NOTIFICATION_THRESHOLD;
            case "Event_Message_Texts_Config":
               return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
            case "Log_Device_Object_Property":
               return BacnetPropertyIds.PROP_LOG_DEVICE_OBJECT_PROPERTY;
            case "Records_Since_Notification":
               return BacnetPropertyIds.PROP_RECORDS_SINCE_NOTIFICATION;
            case "Cov_Resubscription_Interval":
               return BacnetPropertyIds.PROP_COV_RESUBSCRIPTION_INTERVAL;
            // Reached for null, empty or unknown names, including near misses such as "Buffer
            // Size" with a space instead of an underscore.
            default:
               return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
         }
      }
   }
}
