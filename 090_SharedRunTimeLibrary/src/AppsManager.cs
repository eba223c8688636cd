using System;
using System.Collections.Generic;
using Kernel.Helpers;
using Kernel.Messages;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace SharedRunTimeLibrary
{
    /// <summary>
    /// The applications the runtime hosts in its own process (the gRPC server, the web API): each
    /// is started once under its name, and all are stopped together when the runtime exits.
    /// </summary>
    public class AppsManager
    {
        private static readonly object s_lock = new object();
        private static AppsManager s_instance;
        private readonly Dictionary<string, Action> _stopActions = new Dictionary<string, Action>();

        public static AppsManager Singleton()
        {
            lock (s_lock)
            {
                if (s_instance == null)
                    s_instance = new AppsManager();

                return s_instance;
            }
        }

        public void Start(string name, Action start, Action stop)
        {
            lock (_stopActions)
            {
                if (_stopActions.ContainsKey(name))
                    return;

                start();
                _stopActions.Add(name, stop);
            }
        }

        public void StopAll()
        {
            lock (_stopActions)
            {
                foreach (KeyValuePair<string, Action> app in _stopActions)
                {
                    try
                    {
                        app.Value();
                    }
                    catch (Exception e)
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SharedRuntimeLibrary, app.Key, e);
                    }
                }

                _stopActions.Clear();
            }
        }
    }
}
