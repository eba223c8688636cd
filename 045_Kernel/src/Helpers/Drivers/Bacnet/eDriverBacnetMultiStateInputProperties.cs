namespace Kernel
{
    /// <summary>
    /// Property names for a multi-state input object. Values follow declaration order.
    /// </summary>
    public enum eDriverBacnetMultiStateInputProperties
    {
        Acked_Transitions,
        Alarm_Values,
        Description,
        Device_Type,
        Event_Detection_Enable,           
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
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
        State_Text,            
        Status_Flags,
        Time_Delay,            
        Time_Delay_Normal,
    }
}
