namespace Kernel
{
    /// <summary>
    /// Property names for a notification class object. Values follow declaration order.
    /// </summary>
    public enum eDriverBacnetNotificationClassProperties
    {
        Ack_Required,            
        Description,
        Notification_Class,
        Object_Identifier,
        Object_Name,
        Object_Type,                        
        Priority,
        Profile_Name,
        Recipient_List
    }
}
