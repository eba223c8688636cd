namespace Kernel.Helpers
{
    /// <summary>
    /// Data source kinds for a grid.
    /// </summary>
    public enum DataGridType
    {
        Audit,
        Table,
        History,
        CSV,
        // The grid object's (Graphics) names.
        Filter = Audit, Query = Table, TagStatistics = History, File = CSV
    }
}
