namespace Kernel.Helpers
{
    /// <summary>
    /// Access direction for an item.
    /// </summary>
    public enum Actions
    {
        Read,
        READ_VALUE = Read,
        Write,
        ReadWrite,
        Update = ReadWrite,
        WriteRead,
        WriteAndRead = WriteRead,
        NONE = 5,
        DoNothing = NONE,
        READ_ALL,
        WriteAndConfirm,
        Unsubscribe
    }
}
