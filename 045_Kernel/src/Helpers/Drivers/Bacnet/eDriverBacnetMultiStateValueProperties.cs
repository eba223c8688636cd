namespace Kernel
{
    /// <summary>
    /// Property names for a multi-state value object. Values are positional.
    /// </summary>
    public enum eDriverBacnetMultiStateValueProperties
    {
        Acked_Transitions,          
        Alarm_Values,
        Description,                      
        Event_Enable,           
        Event_State,
        Event_Time_Stamps,
        Fault_Values,            
        Notification_Class,
        Notify_Type,                       
        Number_Of_States,           
        Object_Identifier,
        Object_Name,
        Object_Type,           
        Out_Of_Service,                       
        Present_Value,
        Profile_Name,
        Reliability,
        Relinquish_Default,           
        State_Text,            
        Status_Flags,
        Time_Delay,                       
        /// <summary>
        /// Priority_Array is kept last, after the alphabetical run.
        /// </summary>
        Priority_Array
    }
}
