namespace AlarmsEditor
{
    /// <summary>
    /// Where an alarm document (ADocument.AlarmType) and the events (ProjectSettingsHandler.SaveType)
    /// keep their history: daily .ALR files or a database table.
    /// </summary>
    public enum AlarmTypes
    {
        File = 0,
        Database = 1
    }
}
