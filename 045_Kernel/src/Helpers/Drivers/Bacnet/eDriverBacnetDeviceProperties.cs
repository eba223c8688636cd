namespace Kernel
{
    /// <summary>
    /// Property names for a device object. The first part is alphabetical; later names are appended
    /// so existing implicit values stay fixed.
    /// </summary>
    public enum eDriverBacnetDeviceProperties
    {
        Align_Intervals,
        Apdu_Segment_Timeout,
        Apdu_Timeout,
        Application_Software_Version,
        Backup_Failure_Timeout,
        Database_Revision,
        Daylight_Savings_Status,
        Description,
        Device_Address_Binding,
        Firmware_Revision,
        Interval_Offset,
        Last_Restart_Reason,
        Last_Restore_Time,
        Local_Date,
        Local_Time,
        Location,
        Max_APDU_Length_Accepted,
        Max_Segments_Accepted,
        Model_Name,
        Number_Of_APDU_Retries,
        Object_Identifier,
        Object_List,
        Object_Name,
        Object_Type,
        Profile_Name,
        Protocol_Object_Types_Supported,
        Protocol_Revision,
        Protocol_Services_Supported,
        Protocol_Version,
        Restart_Notification_Supported,
        Segmentation_Supported,
        System_Status,
        Time_Of_Device_Restart,
        Time_Synchronization_Interval,
        Utc_Offset,
        Vendor_Identifier,
        Vendor_Name,
        /// <summary>
        /// From here on, names are appended outside the alphabetical order. Sorting them in would
        /// renumber members from this point.
        /// </summary>
        Time_Synchronization_Recipients,
        Time_Synchronize,
        Utc_Time_Synchronization_Recipients,
        Active_Cov_Subscriptions,
        Configuration_Files,
        Structured_Object_List
    }
}
