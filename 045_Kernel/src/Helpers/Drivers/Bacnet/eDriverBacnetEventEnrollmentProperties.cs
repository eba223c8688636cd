namespace Kernel
{
    /// <summary>
    /// Property names for an event enrollment object. Values are positional, starting at zero.
    /// </summary>
    public enum eDriverBacnetEventEnrollmentProperties
    {
        Acked_Transitions,
        Description,
        Event_Detection_Enable,
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Event_Type,
        Fault_Type,
        Notification_Class,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Property_Reference,
        Object_Type,
        Profile_Name,
        Reliability,
        Status_Flags,
        Time_Delay_Normal,
        /// <summary>
        /// Event_Parameters and Fault_Parameters are appended after the alphabetical run, which
        /// keeps the earlier numbers stable.
        /// </summary>
        Event_Parameters,
        Fault_Parameters
    }
}
