namespace Kernel.Helpers
{
    /// <summary>
    /// Column source; Table splits into table-query and free-query variants.
    /// </summary>
    public enum DataGridColumnType
    {
        Audit,
        Table_TableQuery,
        Table_FreeQuery,
        History,
        CSV
    }
}
