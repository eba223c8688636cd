namespace Kernel.Helpers
{
    /// <summary>
    /// Whether history goes in one table per tag or one shared table.
    /// </summary>
    public enum HistoryTableType
    {
        OneTablePerTag,
        SingleTable
    }
}
