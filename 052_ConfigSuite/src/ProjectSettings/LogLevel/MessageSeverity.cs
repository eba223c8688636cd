namespace ConfigSuite.ProjectSettings.LogLevel
{
    /// <summary>
    /// Lower numbers are more severe, from CriticalError at 0 to Debug at 4.
    /// The other names are the spellings the parts use for the same five levels.
    /// </summary>
    public enum MessageSeverity
    {
        /// <summary>
        /// Filter level only: no message passes.
        /// </summary>
        None = -1,

        CriticalError = 0,
        Critical = CriticalError, CRITICAL = CriticalError, critical = CriticalError, CRITIC = CriticalError,
        CRITICAL_MSG = CriticalError, KERNEL_CRITICAL = CriticalError, Fatal = CriticalError,
        FATAL_ERROR = CriticalError, Severe = CriticalError, MemoryError = CriticalError,
        UnHandledException = CriticalError, MAJOR = CriticalError, High = CriticalError,

        Error = 1,
        ERROR = Error, error = Error, Err = Error, ERR = Error, err = Error, Exception = Error,
        MESG_ERROR = Error, msgError = Error, msgErrorEx = Error, Alarm = Error, ALARM = Error,
        Alert = Error, ALERT = Error, LEVEL_1 = Error,

        Warning = 2,
        WARNING = Warning, warning = Warning, Warn = Warning, WARN = Warning, warn = Warning,
        ExclamationMark = Warning, Medium = Warning, MedSev = Warning, Important = Warning,
        Notice = Warning, LEVEL_2 = Warning,

        Info = 3,
        INFO = Info, info = Info, Information = Info, INFORMATION = Info, information = Info,
        Informational = Info, Message = Info, MESSAGE = Info, message = Info, MESG_NOTIFY = Info,
        Normal = Info, NORMAL = Info, normal = Info, Ok = Info, Success = Info, Event = Info,
        System = Info, SystemMessages = Info, Report = Info, Job = Info, Low = Info, Minimal = Info,
        LEVEL_3 = Info,

        Debug = 4,
        DEBUG = Debug, debug = Debug, DEBUG2 = Debug, Trace = Debug, Trac = Debug, Verbose = Debug,
        verboseDebug = Debug, INTERNAL = Debug, All = Debug, ALL = Debug
    }
}
