
namespace DorvaRex
{
    /// <summary>
    /// Property names a driver can address on an accumulator object. Members take implicit values
    /// in declaration order, so inserting one shifts the number of every member after it.
    /// </summary>
    public enum eDriverBacnetAccumulatorProperties
    {
        Acked_Transitions,
        Description,
        Device_Type,
        Event_Enable,
        Event_State,
        Event_Time_Stamps,
        High_Limit,
        Limit_Enable,
        Limit_Monitoring_Interval,
        Max_Pres_Value,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Prescale,
        Present_Value,
        Profile_Name,
        Pulse_Rate,
        Reliability,
        Status_Flags,
        Time_Delay,
        Units,
        Value_Before_Change,
        Value_Change_Time,
        Value_Set,
        /// <summary>
        /// Scale sits after the alphabetical run. Putting it at the end left the numbers of the
        /// earlier members unchanged.
        /// </summary>
        Scale,
    }
}
