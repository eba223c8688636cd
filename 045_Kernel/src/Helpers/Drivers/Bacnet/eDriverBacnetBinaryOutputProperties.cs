namespace Kernel
{
    /// <summary>
    /// Property names for a binary output object. Values are positional, so keep the order if
    /// numbers are stored or compared anywhere.
    /// </summary>
    public enum eDriverBacnetBinaryOutputProperties
    {
        Acked_Transitions,
        Active_Text,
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
        Feedback_Value,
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
        Polarity,
        Profile_Name,
        Reliability,
        Relinquish_Default,
        Status_Flags,
        Time_Delay,
        Time_Delay_Normal,
        Time_Of_Active_Time_Reset,
        Time_Of_State_Count_Reset,
        /// <summary>
        /// Priority_Array is appended after the alphabetical run. Appending keeps the values of
        /// earlier members intact.
        /// </summary>
        Priority_Array
    }
}
