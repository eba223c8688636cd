namespace ReportEditor
{
    /// <summary>
    /// Handler the report view subscribes to document property changes (ScheduleDirtyCheck).
    /// </summary>
    public delegate void DocPropertiesArgs();
}
