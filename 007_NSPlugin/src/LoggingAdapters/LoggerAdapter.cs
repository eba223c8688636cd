using Kernel.Helpers;
using Kernel.Messages;

namespace LoggingAdapters
{
    /// <summary>Passes the OPC UA server library's log lines to the runtime log (source OPCUAServer).</summary>
    public class LoggerAdapter : LibUA.Core.ILogger
    {
        public void Log(string message)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.OPCUA_Server, message);
        }
    }
}
