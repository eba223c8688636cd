namespace ConfigSuite.ProjectSettings.LogLevel
{
    /// <summary>
    /// Lower numbers are more severe, from CriticalError at 0 to Debug at 4.
    /// </summary>
    public enum MessageSeverity
    {
        CriticalError = 0,

        Error = 1,

        Warning = 2,

        Info = 3,

        Debug = 4
    }
}
