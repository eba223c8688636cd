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
        NONE = 5,
        READ_ALL,
        WriteAndConfirm,
        Unsubscribe,
        // A VXL group whose values are being restored: its items may change whatever its logic says.
        Canceling
    }
}
