namespace TagsGroupEditor
{
    /// <summary>
    /// Values of NotificationItem.NotificationType, as AlarmNotificationItem stores them: 0 sends the
    /// notification by e-mail, 1 by WhatsApp.
    /// </summary>
    public static class NotificationItemType
    {
        public const int Email = 0;
        public const int WhatsApp = 1;
    }
}
