namespace ConfigSuite.RuntimeConfiguration
{
    /// <summary>
    /// Run mode of the current process, set by the program that starts it (runtime, viewer,
    /// data watcher) and read by every part that behaves differently in each mode.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Lock held while helper processes are killed or started.
        /// </summary>
        public static readonly string _processLock = "ConfigSuite.RuntimeConfiguration.ProcessLock";

        public static readonly object _tagDocLocker = new object();

        /// <summary>
        /// One value per process, appended to names of shared objects (mutexes, pipes).
        /// </summary>
        public static readonly string ProcessGuid = System.Guid.NewGuid().ToString();

        public static bool IsRuntime;

        /// <summary>
        /// The process is a client of a runtime (viewer, data watcher).
        /// </summary>
        public static bool IsRemote;

        public static bool IsViewer;

        public static bool IsDatawatcher;

        public static bool ViewerOpenedByRuntime;

        public static bool StopViewer;

        public static bool AbortAllGraphicsThreads;

        /// <summary>
        /// Address of the runtime a client connects to; empty when it runs on this machine.
        /// </summary>
        public static string RemoteIP;

        public static int RemotePort;

        public static bool IsRemoteViewer => IsViewer && IsRemote;

        public static bool IsLocal => !IsRemote || string.IsNullOrEmpty(RemoteIP);
    }
}
