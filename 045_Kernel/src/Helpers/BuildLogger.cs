/*
 * Routes build-time messages to the base Logger, tagging each with the message type and flag held
 * in two static fields, which the static constructor sets to BuildOutput and false.
 */
namespace Kernel.Helpers
{
    public class BuildLogger : Logger
    {
        internal static Kernel.Messages.MessageType s_MessageType;
        internal static bool s_Flag;

        static BuildLogger() { s_MessageType = Kernel.Messages.MessageType.BuildOutput; s_Flag = false; }

        public static void Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity severity, string msg) { Log(severity, new Kernel.Messages.MessageData(msg, DiagnosticData(true))); }
        public static void Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity severity, Kernel.Messages.MessageData msg)
        {
            // Overwrites the severity on the caller's MessageData object itself.
            msg.m_Severity = severity;
            Logger.Log(msg, s_MessageType, s_Flag);
        }

        public static void Log(Kernel.Messages.MessageData msg) { Logger.Log(msg, s_MessageType, s_Flag); }
    }
}
