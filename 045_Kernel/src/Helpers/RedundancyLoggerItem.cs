using ConfigSuite.ProjectSettings;
using System;
using System.Threading;

namespace Kernel.Helpers
{
    /// <summary>
    /// Contains system log item to be persisted in DB for
    /// synchronizing primary and backup redundancy instance
    /// system logs.
    /// </summary>
    public class RedundancyLoggerItem
    {
        private string _message;
        private DateTime _timestamp;

        public RedundancyLoggerItem(string msg)
        {
            // The timestamp is local time taken when the item is created, not when it is
            // serialized or stored.
            Timestamp = DateTime.Now;
            Message = msg;
        }

        // Properties
        public string Message { 
            get => _message;
            set { _message = value; }
        }

        public DateTime Timestamp {
            get => _timestamp;
            set { _timestamp = value; }
        }

        public string Serialize()
        {
            // Format comes from project settings and the current thread culture, so two servers
            // with different settings or cultures produce different text for the same instant.
            string ts = _timestamp.ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormatWithMillisecond,
                                            Thread.CurrentThread.CurrentCulture);
            return $"{ts} {_message}";
        }

    }
}
