namespace Kernel.Helpers
{
    /// <summary>
    /// Field an event list is filtered by.
    /// </summary>
    public enum EventFilter
    {
        Priority,
        Group,
        Message
    }
}
