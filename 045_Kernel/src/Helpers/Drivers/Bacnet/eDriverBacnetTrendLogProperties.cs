namespace Kernel
{
    /// <summary>
    /// Property names for a trend log object. Values are implicit and follow declaration order.
    /// </summary>
    public enum eDriverBacnetTrendLogProperties
    {
        Acked_Transitions,
        Align_Intervals,
        Buffer_Size,
        Client_Cov_Increment,
        Cov_Resubscription_Interval,
        Description,
        Enable,
        Event_Detection_Enable,
        Event_Enable,
        Event_Message_Texts,
        Event_Message_Texts_Config,
        Event_State,
        Event_Time_Stamps,
        Interval_Offset,
        Last_Notify_Record,
        Log_Device_Object_Property,
        Logging_Type,
        Log_Interval,
        Notification_Class,
        Notification_Threshold,
        Notify_Type,
        Object_Identifier,
        Object_Name,
        Object_Type,
        Profile_Name,
        Record_Count,
        Records_Since_Notification,
        Reliability,
        Start_Time,
        Status_Flags,
        Stop_Time,
        Stop_When_Full,
        Total_Record_Count,
        Trigger
    }
}
