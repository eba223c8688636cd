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
        WriteRead,
        WriteAndRead = WriteRead,
        Update,
        NONE,
        DoNothing = NONE,
        READ_ALL,
        WriteAndConfirm,
        Unsubscribe
    }
}
