namespace Kernel
{
    /// <summary>
    /// Property names for a multi-state output object. Values follow declaration order, starting at
    /// zero.
    /// </summary>
    public enum eDriverBacnetMultiStateOutputProperties
    {
        Acked_Transitions,
        Current_Command_Priority,
        Description,
        Device_Type,
        Event_Detection_Enable,           
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Feedback_Value,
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
        Time_Delay_Normal,
        /// <summary>
        /// Priority_Array is kept last, outside the alphabetical order.
        /// </summary>
        Priority_Array
    }
}
