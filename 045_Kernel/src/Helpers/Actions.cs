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
        // The OPC UA client's names: a document that only reads creates no writes (Create, D),
        // one that only writes takes no reads (Create_From_Model).
        Create = Read, D = Read,
        Write,
        WRITE_ONLY = Write,
        Create_From_Model = Write,
        ReadWrite,
        Update = ReadWrite,
        READ_WRITE = ReadWrite,
        WriteRead,
        WriteAndRead = WriteRead,
        NONE = 5,
        DoNothing = NONE,
        READ_ALL,
        WriteAndConfirm,
        Unsubscribe,
        // A VXL group whose values are being restored: its items may change whatever its logic says.
        Canceling
    }
}
