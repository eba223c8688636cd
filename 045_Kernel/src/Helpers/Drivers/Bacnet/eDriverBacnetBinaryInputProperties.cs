namespace Kernel
{
    /// <summary>
    /// Property names for a binary input object. Numbers come from declaration order, so a new
    /// member placed in the middle renumbers all later ones.
    /// </summary>
    public enum eDriverBacnetBinaryInputProperties
    {
        Acked_Transitions,
        Active_Text,
        Alarm_Value,
        Change_Of_State_Count,
        Change_Of_State_Time,
        Description,
        Device_Type,
        Elapsed_Active_Time,
        Event_Enable,
        Event_Detection_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Inactive_Text,
        Notification_Class,
        Notify_Type,            
        Object_Identifier,
        Object_Name,
        Object_Type,
        Out_Of_Service,
        Present_Value,
        Polarity,
        Profile_Name,
        Reliability,
        Status_Flags,
        Time_Delay,
        Time_Delay_Normal,
        Time_Of_Active_Time_Reset,
        /// <summary>
        /// This is the last member and has no trailing comma. Adding a member after it needs one.
        /// </summary>
        Time_Of_State_Count_Reset
    }
}
