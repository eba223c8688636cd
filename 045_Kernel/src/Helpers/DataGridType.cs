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
        CSV
    }
}
