namespace Kernel.Helpers
{
    /// <summary>
    /// Notification channels.
    /// </summary>
    public enum NotitificationsTypes
    {
        Email,
        email = Email,
        WhatsApp,
        whatsApp = WhatsApp
    }
}
