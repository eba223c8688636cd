namespace Kernel.Helpers
{
    /// <summary>
    /// Notification channels.
    /// </summary>
    public enum NotitificationsTypes
    {
        Email,
        WhatsApp,

        // Names the notifications dialog uses.
        email = Email,
        whatsApp = WhatsApp
    }
}
