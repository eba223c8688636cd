namespace Editors.PropertyObjects
{
    /// <summary>
    /// The source of a data grid's rows (PropDataGridConfig.Type). Older projects stored only
    /// IsAudit, read back as AUDIT (0) or REPORT (1).
    /// </summary>
    public enum EnumDataGridType
    {
        AUDIT = 0,
        REPORT = 1,
        SQL = 2,
        CSV = 3
    }
}
