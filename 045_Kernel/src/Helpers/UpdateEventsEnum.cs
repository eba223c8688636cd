namespace Kernel.Helpers
{
    /// <summary>
    /// Change type that triggers an update.
    /// </summary>
    public enum UpdateEventsEnum
    {
        Save,
        Remove,
    }
}
