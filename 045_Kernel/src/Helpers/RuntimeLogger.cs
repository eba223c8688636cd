/*
 * Filters runtime messages by configured severity and source, then passes the ones that survive to
 * the message window, to the Linux console, and to a file-writing queue. Each Log overload wraps
 * its input in a MessageData carrying a RuntimeReference and calls Log(severity, MessageData),
 * which applies the checks and calls AddLogToRunTimeLogFile. That method formats the text,
 * enqueues it under a remote key (empty for the local log) and starts LogWritingTask when no entry
 * is being written. LogWritingTask drains the shared queue and appends each entry to a per-key,
 * per-day text file.
 */
using System;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Threading;
using Logger = Kernel.Helpers.Logger;
using Kernel.Tag;
using ConfigSuite.Internationalization;


namespace Kernel.Helpers
{
    /// <summary>
    ///     A class that helps add <see cref="MessageData"/> that occur during runtime to the log file. 
    /// </summary>
    public abstract class RuntimeLogger
    {
        #region Private Members
        /// <summary>
        /// Message type for logger.
        /// </summary>
        internal readonly static Kernel.Messages.MessageType RuntimeLogMessageType = Kernel.Messages.MessageType.RuntimeLog;
        /// <summary>
        /// Passed as the display flag on every Logger.addMessage call in this class.
        /// </summary>
        internal readonly static bool ShowLogMessageOnMessageWindow = true;
        #endregion

        /// <summary>
        /// Severity of the debug lines that go to the runtime log file only.
        /// </summary>
        public const LogLevel.MessageSeverity TARGET_LOG_FILE = LogLevel.MessageSeverity.Debug;

        #region Private Methods

        private static int LogWritingTaskCount;
        /// <summary>
        /// Chosen lazily on the first AddLogToRunTimeLogFile call; null means not chosen yet, and
        /// once set it is reused for every later timestamp.
        /// </summary>
        internal static CultureInfo CustomCulture = null;
        /// <summary>
        /// Filled by AddLogToRunTimeLogFile and drained by LogWritingTask; the remote part selects
        /// the file, and an empty string means the local runtime log.
        /// </summary>
        private static readonly ConcurrentQueue<(string remote, string message)> _logQueue = new ConcurrentQueue<(string, string)>();
        /// <summary>
        /// Holds remote keys, not file paths, so the version header is written once per key for the
        /// life of the process, even when later entries go to a new day's file.
        /// </summary>
        private static readonly ConcurrentBag<string> writedLogFiles = new ConcurrentBag<string>();
        /// <summary>
        /// Counts entries being written right now; AddLogToRunTimeLogFile starts a new drain task
        /// only when this is zero.
        /// </summary>
        private static int _logCount = 0;

        /// <summary>
        ///     Static Constructor
        /// </summary>
        static RuntimeLogger()
        {
            LogWritingTaskCount = 0;
        }

        /// <summary>
        /// RuntimeLoggerSourceAll overrides every per-source flag. Sources not listed in the
        /// switch, such as RuntimeSource.Logger, fall to the default and always pass.
        /// </summary>
        private static bool IsInRuntimeLoggerSourceFilterRange(RuntimeSource c) =>
            ProjectSettingsHandler.RuntimeLoggerSourceAll ||
            c switch
            {
                RuntimeSource.Tags => ProjectSettingsHandler.RuntimeLoggerSourceTags,
                RuntimeSource.Driver => ProjectSettingsHandler.RuntimeLoggerSourceDriver,
                RuntimeSource.DriverWrite => ProjectSettingsHandler.RuntimeLoggerSourceDriverWrite,
                RuntimeSource.DriverRead => ProjectSettingsHandler.RuntimeLoggerSourceDriverRead,
                RuntimeSource.OPC => ProjectSettingsHandler.RuntimeLoggerSourceOPC,
                RuntimeSource.OPCWrite => ProjectSettingsHandler.RuntimeLoggerSourceOPCWrite,
                RuntimeSource.OPCRead => ProjectSettingsHandler.RuntimeLoggerSourceOPCRead,
                RuntimeSource.VXL => ProjectSettingsHandler.RuntimeLoggerSourceVXL,
                RuntimeSource.OPCUA_Client => ProjectSettingsHandler.RuntimeLoggerSourceOpcUaClient,
                RuntimeSource.OPCUA_Server => ProjectSettingsHandler.RuntimeLoggerSourceOpcUaServer,
                RuntimeSource.System => ProjectSettingsHandler.RuntimeLoggerSourceSystem,
                RuntimeSource.Reports => ProjectSettingsHandler.RuntimeLoggerSourceReport,
                RuntimeSource.Web => ProjectSettingsHandler.RuntimeLoggerSourceWeb,
                RuntimeSource.Alarm => ProjectSettingsHandler.RuntimeLoggerSourceAlarm,
                RuntimeSource.History => ProjectSettingsHandler.RuntimeLoggerSourceHistory,
                RuntimeSource.Database => ProjectSettingsHandler.RuntimeLoggerSourceDatabase,
                RuntimeSource.Recipe => ProjectSettingsHandler.RuntimeLoggerSourceRecipe,
                RuntimeSource.Security => ProjectSettingsHandler.RuntimeLoggerSourceSecurity,
                RuntimeSource.Audit => ProjectSettingsHandler.RuntimeLoggerSourceAudit,
                RuntimeSource.UserMessage => ProjectSettingsHandler.RuntimeLoggerSourceUserMessage,
                RuntimeSource.Trigger => ProjectSettingsHandler.RuntimeLoggerSourceTrigger,
                RuntimeSource.Viewer => ProjectSettingsHandler.RuntimeLoggerSourceViewer,
                RuntimeSource.PI => ProjectSettingsHandler.RuntimeLoggerSourcePI,
                RuntimeSource.PIRead => ProjectSettingsHandler.RuntimeLoggerSourcePIRead,
                RuntimeSource.PIWrite => ProjectSettingsHandler.RuntimeLoggerSourcePIWrite,
                RuntimeSource.Tunneling => ProjectSettingsHandler.RuntimeLoggerSourceTunneling,
                RuntimeSource.DriverProtocolAnalyzer => ProjectSettingsHandler.RuntimeLoggerSourceDriverProtocolAnalyzer,
                RuntimeSource.Graphics => ProjectSettingsHandler.RuntimeLoggerSourceGraphics,
                RuntimeSource.OPCHDA => ProjectSettingsHandler.RuntimeLoggerSourceOPCHDA,
                RuntimeSource.Service => ProjectSettingsHandler.RuntimeLoggerSourceService,
                _ => true
            };
        #endregion

        #region Public Methods

        /// <summary>
        /// With this method, you can write exceptions to the log file
        /// </summary>
        /// <param name="severity">Log <see cref="MessageData.m_Severity"/> </param>
        /// <param name="source">Log <see cref="RuntimeSource"/> </param>
        /// <param name="e">Exception Object</param>
        /// <returns></returns>
        public static object Log(LogLevel.MessageSeverity severity, RuntimeSource source, Exception e)
        {
            // The source goes into a RuntimeReference because Log(severity, MessageData) reads it
            // back from m_Reference for filtering.
            return Log(severity, new MessageData(e, "", new RuntimeReference() {Source = source}));
        }

        /// <summary>
        /// With this method, you can write exceptions to the log file
        /// </summary>
        /// <param name="severity">Log <see cref="MessageData.m_Severity"/> </param>
        /// <param name="source">Log <see cref="RuntimeSource"/> </param>
        /// <param name="e">Exception Object</param>
        /// <returns></returns>
        public static object Log(LogLevel.MessageSeverity severity, RuntimeSource source, string prefix, Exception e)
        {
            return Log(severity, new MessageData(prefix, e, "", new RuntimeReference() { Source = source }));
        }

        /// <summary>
        /// This method is developed to write POU's log messages.
        /// </summary>
        /// <param name="severity">Log <see cref="MessageData.m_Severity"/> </param>
        /// <param name="source">Log <see cref="RuntimeSource"/> </param>
        /// <param name="engine">The POU from which the log originates <see cref="Kernel.Engine.IEngine"/> </param>
        /// <param name="data">Event Or Tag</param>
        /// <param name="msg">Log message</param>
        /// <returns></returns>
        public static object Log(LogLevel.MessageSeverity severity, RuntimeSource source, Kernel.Engine.IEngine engine, object data, string msg)
        {
            // The text comes from a string-table template filled with the engine's module name,
            // the message and the data object, in that order.
            return Log(severity, new MessageData(string.Format(StringTable.Logger_Format1, engine.GetType().Module.Name, msg, data), "", new RuntimeReference() { Source = source }));
        }

        /// <summary>
        /// This method is developed to write POU's log invalid event messages
        /// </summary>
        /// <param name="severity">Log <see cref="MessageData.m_Severity"/> </param>
        /// <param name="source">Log <see cref="RuntimeSource"/> </param>
        /// <param name="ev">Event</param>
        /// <returns></returns>
        public static object LogInvalidEvent(LogLevel.MessageSeverity severity, RuntimeSource source, IEvent ev)
        {
            // Stays empty when the event has no sender or the sender has no engine, so the
            // template still gets a value.
            var where = "";
            if (ev.From != null)
                where = ev.From.Engine != null ? ev.From.Engine.GetType().Module.Name : "";

            // The template is filled with the sending module, the receiving module and the event
            // id.
            return Log(severity, new MessageData(string.Format(StringTable.Logger_Format2, where, ev.To.GetType().Module.Name, ev.Id.ToString()), "", new RuntimeReference() { Source = source }));
        }

        /// <summary>
        ///     Writes <see cref="string"/> to Run-Time Log.
        /// </summary>
        public static object Log(LogLevel.MessageSeverity severity, RuntimeSource source, string msg)
        {
            return Log(severity, new MessageData(msg, "", new RuntimeReference() { Source = source }));
        }

        /// <summary>
        ///     Writes <see cref="MessageData"/> to Run-Time Log.
        /// </summary>
        public static object Log(LogLevel.MessageSeverity severity, MessageData msg)
        {
            // Every path through this method returns null; the object return type carries no
            // result.
            if (msg == null)
                return null;

            RuntimeSource source;
            // References that are not RuntimeReference are filtered and labelled as System.
            RuntimeReference runtimeReferences = msg.m_Reference as RuntimeReference;
            if (runtimeReferences != null)
                source = runtimeReferences.Source;
            else
                source = RuntimeSource.System;

            // A message is dropped when its numeric severity is greater than the configured level,
            // so verbosity follows the order of the MessageSeverity values; for example, with the
            // level set to Warning, a message passes only if its value is not above Warning's.
            if ((int)ProjectSettingsHandler.LogLevel < (int)severity)
                return null;

            if (!IsInRuntimeLoggerSourceFilterRange(source))
                return null;

            // Stamped before any output so the message window, console and file all see the
            // severity that was passed in.
            msg.m_Severity = severity;
            // The message window receives the message even when file saving is turned off below.
            Logger.addMessage(msg, RuntimeLogMessageType, ShowLogMessageOnMessageWindow);

            // Fire-and-forget, so the caller does not wait on console output.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                _ = Task.Run(() => ShowRunTimeLogOnConsoleAsync(msg, source));

            if (!ProjectSettingsHandler.SaveRuntimeLogFiles)
                return null;

            // A null remote key makes AddLogToRunTimeLogFile write to the local RuntimeLog file.
            AddLogToRunTimeLogFile(msg.m_sMessage, msg.m_Severity, source, msg.m_dtMessageDate, null);

            return null;
        }

        /// <summary>
        ///     Writes <see cref="MessageData"/> to the console.
        /// </summary>
        public static async Task ShowRunTimeLogOnConsoleAsync(MessageData msg, RuntimeSource runtimeSource)
        {
            // Only CriticalError gets a coloured background; it is drawn as black text on dark
            // red.
            Console.BackgroundColor = msg.m_Severity switch
            {
                LogLevel.MessageSeverity.CriticalError => ConsoleColor.DarkRed,
                _ => ConsoleColor.Black,
            };
            Console.ForegroundColor = msg.m_Severity switch
            {
                LogLevel.MessageSeverity.CriticalError => ConsoleColor.Black,
                LogLevel.MessageSeverity.Error => ConsoleColor.Red,
                LogLevel.MessageSeverity.Warning => ConsoleColor.Yellow,
                LogLevel.MessageSeverity.Info => ConsoleColor.Blue,
                LogLevel.MessageSeverity.Debug => ConsoleColor.DarkYellow,
                _ => ConsoleColor.Green,
            };

            // Writes a four-letter tag in the severity colour; CriticalError and Error share
            // "fail", and unknown severities show "info".
            Console.Write(msg.m_Severity switch
            {
                LogLevel.MessageSeverity.CriticalError => "fail",
                LogLevel.MessageSeverity.Error => "fail",
                LogLevel.MessageSeverity.Warning => "warn",
                LogLevel.MessageSeverity.Info => "info",
                LogLevel.MessageSeverity.Debug => "dbug",
                _ => "info"
            });
            // Reset here so only the tag is coloured and the rest of the entry uses the default
            // console colours.
            Console.ResetColor();

            // The date is formatted with DateTime's default ToString, so it follows the current
            // culture, not the project date format.
            var id = $": {runtimeSource} [{msg.m_dtMessageDate}]";
            Console.WriteLine(id);
            Console.WriteLine("      " + msg.m_sMessage);

            // Nothing is awaited in practice, so the task completes synchronously.
            await Task.CompletedTask;
        }

        /// <summary>
        /// An empty or null part code creates the runtime log folder; any other value creates the
        /// remote log folder. Exceptions are swallowed, so a folder that can't be created shows up
        /// later as a failed write inside LogWritingTask.
        /// </summary>
        private static void CreateFolders(object partCode)
        {
            try
            {
                if (!Directory.Exists(Paths.DefaultLogFolderPath))
                    Directory.CreateDirectory(Paths.DefaultLogFolderPath);

                if (string.IsNullOrEmpty((string)partCode))
                {
                    if (!Directory.Exists(Paths.DefaultRuntimeLogPath))
                        Directory.CreateDirectory(Paths.DefaultRuntimeLogPath);
                }
                else
                {
                    if (!Directory.Exists(Paths.DefaultRemoteLogPath))
                        Directory.CreateDirectory(Paths.DefaultRemoteLogPath);
                }
            }
            catch { }
        }

        private static string GetFilePath(DateTime t, object partCode)
        {
            // The date separator is replaced with "-" so the date can appear in a file name; for
            // example, "dd/MM/yyyy" with separator "/" becomes "dd-MM-yyyy".
            string format = ProjectSettingsHandler.DateFormat.Replace(ProjectSettingsHandler.DateSeparator, "-");

            string path;
            if (string.IsNullOrEmpty((string)partCode))
                path = Paths.DefaultRuntimeLogPath;
            else
                path = Paths.DefaultRemoteLogPath;

            // For example, key "A" gives "RemoteLog_A_<day>.txt" in the remote folder, and an
            // empty key gives "RuntimeLog_<day>.txt" in the runtime folder.
            string sPartCode = string.IsNullOrEmpty((string)partCode) ? "RuntimeLog" : "RemoteLog_" + (string)partCode;

            string today = t.ToString(format);
            return Path.Combine(path, $"{sPartCode}_{today}.{"txt"}");
        }

        /// <summary>
        /// Drains the _logQueue and appends each entry to its log file
        /// </summary>
        public static void LogWritingTask()
        {
            // Runs until the queue is empty; entries enqueued after that point cause
            // AddLogToRunTimeLogFile to start a new task.
            while (_logQueue.TryDequeue(out var msg))
            {
                // Raised before writing so that AddLogToRunTimeLogFile sees work in progress and
                // does not start a second drainer.
                Interlocked.Increment(ref _logCount);
                try
                {
                    (string remote, string message) = msg;
                    // Writers for the same key string instance take turns on the file.
                    lock (remote)
                    {
                        // The day comes from DateTime.Now at write time, not from the message
                        // timestamp, so an entry queued just before midnight can land in the next
                        // day's file.
                        string filePath = GetFilePath(DateTime.Now, remote);
                        StreamWriter sw;
                        if (writedLogFiles.Contains(remote))
                        {
                            sw = new StreamWriter(filePath, true);
                        }
                        else
                        {
                            // Folders are created only on the first entry for a key; later entries
                            // assume the folder still exists.
                            CreateFolders(remote);
                            sw = new StreamWriter(filePath, true);
                            // The header is the suite version followed by a blank line and a
                            // separator line.
                            sw.WriteLine("Version: " + ConfigSuite.Configuration.Version.PhiSuiteVersion);
                            sw.WriteLine();
                            sw.WriteLine("---------------------------------------------------------------------------");
                            writedLogFiles.Add(remote);
                        }
                        sw.WriteLine(message);
                        sw.WriteLine("---------------------------------------------------------------------------");
                        // The file is opened and closed for every entry, so no handle stays open
                        // between entries.
                        sw.Close();
                    }
                }
                catch { }
                // Lowered even when the write failed and the exception was swallowed, so a later
                // call can start a drain task again.
                Interlocked.Decrement(ref _logCount);
            }
        }

        /// <summary>
        /// Add visualized logs (runtime, remote) to according log file 
        /// </summary>
        public static void AddLogToRunTimeLogFile(string message, LogLevel.MessageSeverity severity, RuntimeSource source, DateTime timestamp, string remoteIp)
        {
            // Above 5000 pending entries, new entries are discarded rather than queued. A warning
            // goes to the message window and console instead, and nothing about it is written to a
            // file.
            if (_logQueue.Count > 5000)
            {
                MessageData thresholdMessage = new MessageData(StringTable.RuntimeLogger_LogThresholdReached, "", new RuntimeReference() { Source = RuntimeSource.Logger });
                thresholdMessage.m_Severity = LogLevel.MessageSeverity.Warning;
                // Uses the same severity rule as Log; RuntimeSource.Logger then passes the source
                // check through the switch default.
                if ((int)ProjectSettingsHandler.LogLevel >= (int)thresholdMessage.m_Severity)
                {
                    if (IsInRuntimeLoggerSourceFilterRange(RuntimeSource.Logger))
                    {
                        Logger.addMessage(thresholdMessage, RuntimeLogMessageType, ShowLogMessageOnMessageWindow);

                        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                            _ = Task.Run(() => ShowRunTimeLogOnConsoleAsync(thresholdMessage, RuntimeSource.Logger));
                    }
                }
                return;
            }

            // "tt" is the AM/PM designator in .NET format strings. en-US is chosen when it appears
            // so the designator renders; otherwise the current thread culture is used. The choice
            // is cached in CustomCulture.
            if (CustomCulture == null)
            {
                if (ProjectSettingsHandler.CurrentProjectSetting != null && ProjectSettingsHandler.DateTimeFormatWithSeparator.IndexOf("tt", 0, ProjectSettingsHandler.DateTimeFormatWithSeparator.Length) > -1)
                    CustomCulture = CultureInfo.CreateSpecificCulture("en-US");
                else
                    CustomCulture = Thread.CurrentThread.CurrentCulture;
            }

            // Combines the project date format and the time-with-milliseconds format into one
            // pattern for the timestamp.
            var sTime = timestamp.ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormatWithMillisecond, CustomCulture);
            var now = $"{sTime}";

            // The template receives the message, severity, source and formatted time, in that
            // order.
            var logMessage = string.Format(StringTable.RuntimeLogSaveWithTime, message, severity, source, now);
            // A null remote IP is turned into an empty key, which GetFilePath and CreateFolders
            // map to the local runtime log.
            _logQueue.Enqueue(new(remoteIp ?? string.Empty, logMessage));

            // Starts a drainer only when no entry is being written; otherwise the running loop is
            // relied on to pick up this entry.
            if (_logCount == 0)
                _ = Task.Run(() => LogWritingTask());
        }
        #endregion
    }
}
