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
        WriteRead,
        Update,
        NONE,
        READ_ALL,
        WriteAndConfirm,
        Unsubscribe,

        // Names the OPC UA client wrapper uses for its pending action.
        DoNothing = NONE,
        READ_VALUE = Read,
        WriteAndRead = WriteRead
    }
}
