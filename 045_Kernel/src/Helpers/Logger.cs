using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;

namespace Kernel.Helpers
{
    /// <summary>
    /// Base logger of the editors and engines: hands each message to the window that shows its
    /// kind (output, runtime log, find results, build output), keeps the engineering log file and
    /// the dump file, and tells the registered handlers when the application crashes.
    /// </summary>
    public class Logger
    {
        public delegate void AppCrashEventHandler(MessageData msg);

        private static event AppCrashEventHandler s_OnAppCrash;
        private static bool s_CrashHooked;
        private static readonly object s_FileLock = new object();

        /// <summary>
        /// Folder and name given by SetLog; when set, every message is also written there.
        /// </summary>
        private static string s_LogFolder;
        private static string s_LogName;

        #region Messages

        public static void Log(LogLevel.MessageSeverity severity, string msg)
        {
            Log(severity, new MessageData(msg, DiagnosticData(true)));
        }

        public static void Log(LogLevel.MessageSeverity severity, Exception e)
        {
            Log(severity, new MessageData(e, DiagnosticData(true)));
        }

        public static void Log(LogLevel.MessageSeverity severity, Exception e, string where)
        {
            Log(severity, new MessageData(where, e, DiagnosticData(true)));
        }

        public static void Log(LogLevel.MessageSeverity severity, string msg, Exception e)
        {
            Log(severity, new MessageData(msg, DiagnosticData(true), e));
        }

        public static void Log(LogLevel.MessageSeverity severity, MessageData msg)
        {
            if (msg == null)
                return;
            msg.m_Severity = severity;
            Log(msg, MessageType.OutputLog, false);
        }

        public static void Log(string msg)
        {
            Log(new MessageData(msg, DiagnosticData(true)));
        }

        public static void Log(MessageData msg)
        {
            Log(msg, MessageType.OutputLog, false);
        }

        /// <summary>
        /// Shows the message in the window of its type and, unless disableFileLogging is set,
        /// writes it to the log file.
        /// </summary>
        public static void Log(MessageData msg, MessageType messageType, bool disableFileLogging)
        {
            if (msg == null)
                return;
            addMessage(msg, messageType, true);
            if (!disableFileLogging)
                WriteToLogFile(msg);
        }

        /// <summary>
        /// Stamps the message with its type and, when show is set, raises the event of the window
        /// that lists that type.
        /// </summary>
        public static void addMessage(MessageData msg, MessageType messageType, bool show)
        {
            if (msg == null)
                return;
            msg.m_Type = messageType;
            if (!show)
                return;

            switch (messageType)
            {
                case MessageType.RuntimeLog:
                    MessageData.onRuntimeMessage(msg);
                    break;
                case MessageType.FindTag:
                    MessageData.onFindTagMessage(msg);
                    break;
                case MessageType.FindAllReferences:
                    MessageData.onFindAllRefMessage(msg);
                    break;
                case MessageType.BuildOutput:
                    MessageData.onBuildMessage(msg);
                    break;
                default:
                    MessageData.onOutputMessage(msg);
                    break;
            }
        }

        /// <summary>
        /// Debug trace: logged only when the project's log level reaches the given level.
        /// </summary>
        public static void DebugLog(int level, string msg)
        {
            if ((int)ProjectSettingsHandler.LogLevel < level)
                return;
            Log((LogLevel.MessageSeverity)level, msg);
        }

        /// <summary>
        /// Where the caller of the logger stands ("Type.Method"), used as the file of a message.
        /// </summary>
        protected static string DiagnosticData(bool skipLoggers)
        {
            try
            {
                StackTrace trace = new StackTrace(1, false);
                foreach (StackFrame frame in trace.GetFrames())
                {
                    var method = frame.GetMethod();
                    Type type = method?.DeclaringType;
                    if (type == null)
                        continue;
                    if (skipLoggers && (typeof(Logger).IsAssignableFrom(type) || type == typeof(RuntimeLogger)))
                        continue;
                    return type.Name + "." + method.Name;
                }
            }
            catch { }
            return "";
        }

        #endregion

        #region Files

        /// <summary>
        /// Makes every later message also go to "folder/Logs/name_date.txt".
        /// </summary>
        public static void SetLog(string folder, string name)
        {
            s_LogFolder = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "Logs");
            s_LogName = name;
        }

        private static void WriteToLogFile(MessageData msg)
        {
            string folder;
            string name;
            if (s_LogFolder != null)
            {
                folder = s_LogFolder;
                name = s_LogName;
            }
            else
            {
                if (string.IsNullOrEmpty(Paths.ProjectPath) || !ProjectSettingsHandler.SaveEngineeringLogFiles)
                    return;
                folder = Paths.DefaultEngineeringLogPath;
                name = "EngineeringLog";
            }
            AppendToFile(folder, $"{name}_{DateTime.Now:yyyy-MM-dd}.txt", Format(msg));
        }

        public static void LogDumpFile(Exception e, string where)
        {
            AddExceptionToDumpFile(new MessageData(where, e, DiagnosticData(true)));
        }

        public static void LogDumpFile(string msg, string where)
        {
            AddExceptionToDumpFile(new MessageData(msg, where));
        }

        /// <summary>
        /// Appends the message to the dump file: the project's DumpFiles folder, or the install
        /// folder's when no project is open.
        /// </summary>
        public static void AddExceptionToDumpFile(MessageData msg)
        {
            if (msg == null)
                return;
            string folder = string.IsNullOrEmpty(Paths.ProjectPath) ? Paths.ViewerDumpFilesPath : Paths.DumpFilesPath;
            AppendToFile(folder, $"Dump_{DateTime.Now:yyyy-MM-dd}.txt", Format(msg));
        }

        private static string Format(MessageData msg)
        {
            string text = $"{msg.m_dtMessageDate:yyyy-MM-dd HH:mm:ss.fff} [{(int)msg.m_Severity}] {msg.m_sFile}: {msg.m_sMessage}";
            if (!string.IsNullOrEmpty(msg.m_sExceptionStackTrace))
                text += Environment.NewLine + msg.m_sExceptionStackTrace;
            return text;
        }

        private static void AppendToFile(string folder, string fileName, string text)
        {
            try
            {
                if (string.IsNullOrEmpty(folder))
                    return;
                lock (s_FileLock)
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, fileName), text + Environment.NewLine);
                }
            }
            catch { }
        }

        #endregion

        #region Runtime logger settings

        /// <summary>
        /// The runtime logger settings of the open project: level, file saving and the
        /// RuntimeLoggerSource* source filters by name.
        /// </summary>
        public static GrpcProto.Protos.UpdateRuntimeLoggerRequest CreateUpdateRuntimeLoggerRequest()
        {
            var request = new GrpcProto.Protos.UpdateRuntimeLoggerRequest
            {
                LogLevel = (int)ProjectSettingsHandler.LogLevel,
                SaveRuntimeLogFiles = ProjectSettingsHandler.SaveRuntimeLogFiles
            };
            foreach (PropertyInfo property in RuntimeLoggerSourceProperties())
                request.Sources[property.Name] = (bool)property.GetValue(null);
            return request;
        }

        /// <summary>
        /// Applies runtime logger settings received from another process; only the values that
        /// differ are written (each write saves the project settings).
        /// </summary>
        public static void UpdateRuntimeLogger(GrpcProto.Protos.UpdateRuntimeLoggerRequest request)
        {
            if (request == null || ProjectSettingsHandler.CurrentProjectSetting == null)
                return;
            if ((int)ProjectSettingsHandler.LogLevel != request.LogLevel)
                ProjectSettingsHandler.LogLevel = (LogLevel.MessageSeverity)request.LogLevel;
            if (ProjectSettingsHandler.SaveRuntimeLogFiles != request.SaveRuntimeLogFiles)
                ProjectSettingsHandler.SaveRuntimeLogFiles = request.SaveRuntimeLogFiles;
            foreach (PropertyInfo property in RuntimeLoggerSourceProperties())
            {
                if (request.Sources.TryGetValue(property.Name, out bool value) && (bool)property.GetValue(null) != value)
                    property.SetValue(null, value);
            }
        }

        private static IEnumerable<PropertyInfo> RuntimeLoggerSourceProperties()
        {
            return typeof(ProjectSettingsHandler).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.Name.StartsWith("RuntimeLoggerSource") && p.PropertyType == typeof(bool) && p.CanWrite);
        }

        #endregion

        #region Application crash

        /// <summary>
        /// Calls the handler with the exception of an unhandled crash, after it is written to the
        /// dump file.
        /// </summary>
        public static void RegisterOnAppCrash(AppCrashEventHandler handler)
        {
            lock (s_FileLock)
            {
                if (!s_CrashHooked)
                {
                    AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
                    s_CrashHooked = true;
                }
            }
            s_OnAppCrash += handler;
        }

        public static void UnregisterOnAppCrash(AppCrashEventHandler handler)
        {
            s_OnAppCrash -= handler;
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            MessageData msg = e.ExceptionObject is Exception ex
                ? new MessageData(ex, DiagnosticData(false))
                : new MessageData(Convert.ToString(e.ExceptionObject), "");
            msg.m_Severity = LogLevel.MessageSeverity.CriticalError;
            AddExceptionToDumpFile(msg);
            try
            {
                s_OnAppCrash?.Invoke(msg);
            }
            catch { }
        }

        #endregion
    }
}
