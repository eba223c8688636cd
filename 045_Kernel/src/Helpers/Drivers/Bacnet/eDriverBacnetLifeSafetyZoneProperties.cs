namespace Kernel
{
    /// <summary>
    /// Property names for a life safety zone object. Implicit values are positional.
    /// </summary>
    public enum eDriverBacnetLifeSafetyZoneProperties
    {               
        Accepted_Modes,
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
        Life_Safety_Alarm_Values,
        Maintenance_Required,
        Mode,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Operation_Expected,            
        Out_Of_Service,            
        Present_Value,
        Profile_Name,
        Reliability,
        Silenced,
        Status_Flags,
        Time_Delay,  
        Time_Delay_Normal,
        Tracking_Value,            
        /// <summary>
        /// Member_Of and Zone_Members are appended after the alphabetical run, so earlier values
        /// stay fixed.
        /// </summary>
        Member_Of,
        Zone_Members        
    }
}
