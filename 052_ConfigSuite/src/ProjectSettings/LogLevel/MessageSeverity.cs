namespace ConfigSuite.ProjectSettings.LogLevel
{
    /// <summary>
    /// Lower numbers are more severe, from CriticalError at 0 to Debug at 4.
    /// The other names are the spellings the parts use for the same five levels. Each level's own
    /// name stands where the lookup behind ToString finds it, so keep that order when adding one.
    /// None is a filter level only (no message passes) and stays last.
    /// </summary>
    public enum MessageSeverity
    {
        Critical = CriticalError, CRITICAL = CriticalError, critical = CriticalError,
        CRITIC = CriticalError, CRITICAL_MSG = CriticalError, KERNEL_CRITICAL = CriticalError,
        Fatal = CriticalError, FATAL_ERROR = CriticalError, CriticalError = 0,
        Severe = CriticalError, MemoryError = CriticalError, UnHandledException = CriticalError,
        MAJOR = CriticalError, High = CriticalError,

        ERROR = Error, error = Error, Err = Error, ERR = Error, Error = 1, err = Error,
        Exception = Error, MESG_ERROR = Error, msgError = Error, msgErrorEx = Error, Alarm = Error,
        ALARM = Error, Alert = Error, ALERT = Error, LEVEL_1 = Error,

        WARNING = Warning, warning = Warning, Warn = Warning, WARN = Warning, warn = Warning,
        ExclamationMark = Warning, Medium = Warning, MedSev = Warning, Important = Warning,
        Warning = 2, Notice = Warning, LEVEL_2 = Warning,

        INFO = Info, info = Info, Information = Info, INFORMATION = Info, information = Info,
        Informational = Info, Message = Info, MESSAGE = Info, message = Info, MESG_NOTIFY = Info,
        Normal = Info, NORMAL = Info, normal = Info, Ok = Info, Success = Info, Event = Info,
        Info = 3, System = Info, SystemMessages = Info, Report = Info, Job = Info, Low = Info,
        Minimal = Info, LEVEL_3 = Info,

        DEBUG = Debug, debug = Debug, Debug = 4, DEBUG2 = Debug, Trace = Debug, Trac = Debug,
        Verbose = Debug, verboseDebug = Debug, INTERNAL = Debug, All = Debug, ALL = Debug,

        None = -1
    }

    /// <summary>
    /// The history engine's names of the severities, with MessageSeverity's values.
    /// </summary>
    public enum LogSeverity { Error = MessageSeverity.Error, Debug = MessageSeverity.Debug }
}
