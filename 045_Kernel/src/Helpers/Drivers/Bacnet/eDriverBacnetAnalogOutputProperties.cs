namespace Kernel
{
    /// <summary>
    /// Property names for an analog output object. The implicit numbering starts at zero with
    /// Acked_Transitions, so reordering changes every value.
    /// </summary>
    public enum eDriverBacnetAnalogOutputProperties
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
        Max_Pres_Value,
        Min_Pres_Value,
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
        Resolution,
        Status_Flags,
        Time_Delay,
        Units,
        /// <summary>
        /// Priority_Array is kept last, outside the alphabetical order, so earlier values do not
        /// move.
        /// </summary>
        Priority_Array,
    }
}
