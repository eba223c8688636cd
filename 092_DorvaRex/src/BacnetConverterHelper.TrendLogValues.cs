/*
 * Turns a raw trend-log property value into the typed object for its property name: booleans,
 * unsigned integers, dates, text, a float or a BacnetBitString.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// A non-string propertyName throws InvalidCastException at the cast, while a null name
        /// falls to the default case.
        /// </summary>
        private static object ConvertTrendLogProperty(object propertyName, object value)
        {
            // A null value returns before any conversion.
            if (value == null) return null;
            try
            {
                switch ((string)propertyName)
                {
                    case "Stop_When_Full" :
                    case "Enable" :
                    case "Align_Intervals" :
                    case "Event_Detection_Enable" :
                    // A string must read "true" or "false" in any case, or FormatException is
                    // thrown; numbers give true when nonzero.
                    case "Trigger" : return Convert.ToBoolean(value);
                    
                    case "Record_Count" : 
                    case "Total_Record_Count" : 
                    case "Last_Notify_Record" : 
                    case "Cov_Resubscription_Interval" : 
                    case "Reliability" : 
                    case "Records_Since_Notification" : 
                    case "Event_State" : 
                    case "Notify_Type" : 
                    case "Object_Type" : 
                    case "Buffer_Size" : 
                    case "Log_Interval" : 
                    case "Logging_Type" : 
                    case "Notification_Threshold" : 
                    case "Interval_Offset" : 
                    // Enumerated properties such as Event_State come back as plain uint, and
                    // negative or oversized input throws OverflowException.
                    case "Notification_Class" : return Convert.ToUInt32(value);
                    
                    case "Start_Time" : 
                    // Parsing follows the current culture, so the accepted date text varies by
                    // machine.
                    case "Stop_Time" : return DateTime.Parse(value.ToString());
                    
                    case "Object_Name" : 
                    case "Object_Identifier" : 
                    case "Profile_Name" : 
                    case "Description" : 
                    case "Event_Time_Stamps" : 
                    case "Event_Message_Texts_Config" :
                    case "Event_Message_Texts" : 
                    // These values are passed on as text without parsing.
                    case "Log_Device_Object_Property" : return value.ToString();
                    
                    case "Client_Cov_Increment" : return Convert.ToSingle(value);
                    
                    case "Event_Enable" :
                    case "Status_Flags" :
                    case "Acked_Transitions" : return BacnetBitString.Parse(value.ToString());
                    
                    // Unlisted names return null, the same result as a null value.
                    default : return null;
                }
            }
            catch(Exception)
            {
                // The rethrow keeps the stack trace, so conversion errors reach the caller
                // unchanged.
                throw;
            }       
        }
    }
}
