namespace Kernel
{
    /// <summary>
    /// Property names for a pulse converter object. Values are positional, so add new names only at
    /// the end.
    /// </summary>
    public enum eDriverBacnetPulseConverterProperties
    {
        Acked_Transitions,
        Adjust_Value,
        Count,            
        Count_Before_Change,            
        Count_Change_Time,
        Cov_Increment,
        Deadband,        
        Description,            
        Event_Detection_Enable,
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        High_Limit,
        Input_Reference,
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
        Scale_Factor,           
        Status_Flags,            
        Time_Delay,
        Time_Delay_Normal,
        Units,
        Update_Time
    }
}
