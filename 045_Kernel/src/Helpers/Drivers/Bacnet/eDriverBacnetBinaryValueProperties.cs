namespace Kernel
{
    /// <summary>
    /// Property names for a binary value object. Implicit values follow declaration order starting
    /// at zero, so reordering renumbers members.
    /// </summary>
    public enum eDriverBacnetBinaryValueProperties
    {
        Acked_Transitions,
        Active_Text,
        Alarm_Value,
        Change_Of_State_Count,
        Change_Of_State_Time,
        Description,        
        Elapsed_Active_Time,
        Event_Enable,        
        Event_State,
        Event_Time_Stamps,
        Inactive_Text,
        Minimum_Off_Time,
        Minimum_On_Time,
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
        Time_Of_Active_Time_Reset,
        Time_Of_State_Count_Reset,
        /// <summary>
        /// Priority_Array is kept last, outside the alphabetical order, so earlier values do not
        /// move.
        /// </summary>
        Priority_Array
    }
}
