namespace ConfigSuite.ProjectSettings.LogLevel
{
    /// <summary>
    /// Lower numbers are more severe, from CriticalError at 0 to Debug at 4.
    /// None is a filter level only (no message passes).
    /// </summary>
    public enum MessageSeverity
    {
        CriticalError = 0,

        Error = 1,

        Warning = 2,

        Info = 3,

        Debug = 4,

        None = -1
    }

    /// <summary>
    /// The history engine's names of the severities, with MessageSeverity's values.
    /// </summary>
    public enum LogSeverity { Error = MessageSeverity.Error, Debug = MessageSeverity.Debug }
}
