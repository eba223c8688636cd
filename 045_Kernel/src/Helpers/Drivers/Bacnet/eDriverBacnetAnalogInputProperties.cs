namespace Kernel
{
    /// <summary>
    /// Property names for an analog input object. Values are implicit and follow declaration order,
    /// so add new names only at the end if stored numbers must stay stable.
    /// </summary>
    public enum eDriverBacnetAnalogInputProperties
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
        Resolution,
        Status_Flags,
        Time_Delay,
        Units,
        Update_Interval,
        /// <summary>
        /// Priority_Array comes after the alphabetical list. Moving it would change its implicit
        /// value.
        /// </summary>
        Priority_Array,
    }
}
