namespace Kernel
{
    /// <summary>
    /// Property names for a life safety point object. Values follow declaration order, so insert
    /// only at the end.
    /// </summary>
    public enum eDriverBacnetLifeSafetyPointProperties
    {
        Accepted_Modes,
        Acked_Transitions,
        Alarm_Values,
        Description,
        Device_Type,
        Direct_Reading,            
        Event_Enable,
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
        Out_Of_Services,                       
        Present_Value,               
        Profile_Name,
        Reliability,
        Setting,
        Silenced,
        Status_Flags,
        Time_Delay,                        
        Tracking_Value,          
        Units,
        /// <summary>
        /// Member_Of is appended last, outside the alphabetical order.
        /// </summary>
        Member_Of,          
    }
}
