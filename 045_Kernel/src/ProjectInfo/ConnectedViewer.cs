/*
 * Holds the connection details of one viewer: whether it is a web viewer, the viewer string, its
 * IP, when it connected and when it last pinged. Timeout decides whether the viewer has gone quiet
 * by comparing the time since the last ping with ProjectSettingsHandler.TimeoutWebViewer, in
 * seconds.
 */
namespace Kernel.ProjectInfo
{
    using ConfigSuite.ProjectSettings;
    using System;

    public class ConnectedViewer
    {
        private bool IsWebLocal;
        private string ViewerLocal;
        private string IpLocal;
        private DateTime ConnectionTimeLocal;
        private DateTime LastPingTimeLocal;

        public bool IsWeb
        {
            get
            {
                return this.IsWebLocal;
            }
            set
            {
                this.IsWebLocal = value;
            }
        }

        public string Viewer
        {
            get
            {
                return this.ViewerLocal;
            }
            set
            {
                this.ViewerLocal = value;
            }
        }

        public string Ip
        {
            get
            {
                return this.IpLocal;
            }
            set
            {
                this.IpLocal = value;
            }
        }

        public DateTime ConnectionTime
        {
            get
            {
                return this.ConnectionTimeLocal;
            }
            set
            {
                this.ConnectionTimeLocal = value;
            }
        }

        public DateTime LastPingTime
        {
            get
            {
                return this.LastPingTimeLocal;
            }
            set
            {
                this.LastPingTimeLocal = value;
            }
        }

        /// <summary>
        /// Uses DateTime.Now, so LastPingTime must be set in local time. An unset LastPingTime is
        /// DateTime.MinValue, which reports a timeout at once. The check is strictly greater, so
        /// with a limit of 30, a gap of 30.0 s is not timed out but 30.5 s is.
        /// </summary>
        public bool Timeout()
        {
            TimeSpan timeDif = DateTime.Now - this.LastPingTimeLocal;

            return timeDif.TotalSeconds > ProjectSettingsHandler.TimeoutWebViewer;
        }
    }
}
