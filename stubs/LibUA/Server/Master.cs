// Stand-in for LibUA.Server (the outside OPC UA library's server). The OPC UA protocol itself is
// not here: Start serves nothing and reports failure.
using LibUA.Core;

namespace LibUA.Server
{
    /// <summary>Base of the address space a server publishes.</summary>
    public class Application
    {
    }

    public class Master
    {
        public Application App { get; }
        public int Port { get; }

        public Master(Application app, int port, int timeout, int backlog, int maxClients, ILogger logger, int maximumMessageSize)
        {
            App = app;
            Port = port;
        }

        public bool Start() => false;

        public void Stop()
        {
        }
    }
}

namespace LibUA.Core
{
    /// <summary>Receives the server's log lines (no level enum here: the tree's LogLevel names stay unambiguous).</summary>
    public interface ILogger
    {
        void Log(string message);
    }
}
