namespace ConfigSuite.Backup
{
    /// <summary>
    /// The state of the project's automatic backup: whether a restore of it is running, so that
    /// readers of the project's files wait for it.
    /// </summary>
    public static class AutomaticBackup
    {
        public static bool IsRestoring { get; set; }
    }
}
