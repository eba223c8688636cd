namespace Kernel
{
    /// <summary>
    /// Property names for an analog value object. Each member's number is its position in the list,
    /// so insert only at the end.
    /// </summary>
    public enum eDriverBacnetAnalogValueProperties
    {
        Acked_Transitions,
        Cov_Increment,
        Deadband,
        Description,
        Device_Type,
        Event_Enable,
        Event_State,
        Event_Time_Stamps,
        High_Limit,
        Limit_Enable,
        Low_Limit,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Profile_Name,
        Reliability,
        Relinquish_Default,
        Status_Flags,
        Time_Delay,
        Units,
        /// <summary>
        /// Priority_Array comes last, after the alphabetical run, like in the analog output list.
        /// </summary>
        Priority_Array,
    }
}
