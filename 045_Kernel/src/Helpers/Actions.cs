namespace Kernel.Helpers
{
    /// <summary>
    /// Access direction for an item.
    /// </summary>
    public enum Actions
    {
        Read,
        READ_VALUE = Read,
        READ_ONLY = Read,
        Write,
        WRITE_ONLY = Write,
        ReadWrite,
        Update = ReadWrite,
        READ_WRITE = ReadWrite,
        WriteRead,
        WriteAndRead = WriteRead,
        NONE = 5,
        DoNothing = NONE,
        READ_ALL,
        WriteAndConfirm,
        Unsubscribe
    }
}
