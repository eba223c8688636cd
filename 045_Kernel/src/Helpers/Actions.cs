namespace Kernel.Helpers
{
    /// <summary>
    /// Access direction for an item.
    /// </summary>
    public enum Actions
    {
        Read,
        Write,
        ReadWrite,
        WriteRead
    }
}
