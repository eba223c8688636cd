namespace Kernel.Helpers
{
    /// <summary>
    /// Notification channels.
    /// </summary>
    public enum NotitificationsTypes
    {
        Email,
        WhatsApp
    }
}
