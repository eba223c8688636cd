/*
 * Sends find-tag messages and exceptions to the base Logger, tagged with MessageType.FindTag and
 * the file-logging flag. Each overload wraps its input with DiagnosticData(true) in a MessageData
 * and ends in Log(MessageData).
 */
using System;
using ConfigSuite;
using ConfigSuite.Internationalization;
using Kernel.Engine;
using Kernel.Messages;

namespace Kernel.Helpers;

public class FindTagLogger : Logger
{
    internal static MessageType messageType;
    /// <summary>
    /// Internal, so code in this assembly can change it after the static constructor runs.
    /// </summary>
    internal static bool disableFileLogging;

    static FindTagLogger()
    {
        messageType = MessageType.FindTag;
        disableFileLogging = false;
    }

    public static void Log(Exception e)
    {
        Log(new MessageData(e, DiagnosticData(true)));
    }

    public static void Log(string prefix, Exception e)
    {
        Log(new MessageData(prefix, e, DiagnosticData(true)));
    }

    /// <summary>
    /// A null engine throws here, because GetType is called on it.
    /// </summary>
    public static void Log(IEngine engine, object data, string msg)
    {
        Log(new MessageData(
            string.Format(StringTable.Logger_Format1,
                engine.GetType().Module.Name, msg, data),
                            DiagnosticData(true)
        ));
    }

    public static new void Log(string msg)
    {
        Log(new MessageData(msg, DiagnosticData(true)));
    }

    /// <summary>
    /// Hides Logger.Log, so calls made through FindTagLogger get the FindTag type.
    /// </summary>
    public static new void Log(MessageData msg)
    {
        Logger.Log(msg, messageType, disableFileLogging);
    }
}
