using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using ConfigSuite.Configuration;

namespace Viewer
{
    /// <summary>
    /// The runtime address the viewer connects to and its saved copy (Viewer_IPs.txt: "viewer IP,
    /// server address,port", read by InitializeIPsAndPort).
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// The runtime address the gRPC clients connect to.
        /// </summary>
        public string IP
        {
            get { return ConfigSuite.RuntimeConfiguration.Program.RemoteIP; }
            set
            {
                ConfigSuite.RuntimeConfiguration.Program.RemoteIP = value;
                SetChanged("IP");
            }
        }

        private int port = ValroVoPorts.GrpcServerPort;

        /// <summary>
        /// The runtime's gRPC port; Connect hands it to ValroVoPorts.GrpcServerPort.
        /// </summary>
        public int Port
        {
            get { return port; }
            set
            {
                port = value;
                SetChanged("Port");
            }
        }

        /// <summary>
        /// Whether a successful connection saves the address (UpdateViewerConfiguration).
        /// </summary>
        public bool SaveConfiguration { get; set; }

        private static string ViewerIPsPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QUAMELIN ValroVo", "Viewer_IPs.txt"); }
        }

        /// <summary>
        /// The saved "viewer IP,server address,port" line, or "" when there is none.
        /// </summary>
        private string RetrieveIPsAndPort()
        {
            return File.Exists(ViewerIPsPath) ? File.ReadAllText(ViewerIPsPath).Trim() : "";
        }

        /// <summary>
        /// Saves the address the viewer is connected to, for the next start.
        /// </summary>
        private void UpdateViewerConfiguration()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ViewerIPsPath));
            File.WriteAllText(ViewerIPsPath, string.Join(",", IP, serverAddress, Port.ToString()));
        }

        /// <summary>
        /// Shows the wait cursor while the viewer connects or disconnects, the normal one after.
        /// </summary>
        private void UpdateCursor(bool wait)
        {
            Dispatcher.Invoke(new Action(() => Mouse.OverrideCursor = wait ? Cursors.Wait : null));
        }

        /// <summary>
        /// The viewer is a client of a running project: its tag pickers create no new tags (as
        /// the runtime's own TagPicker_CanCreateNewTag).
        /// </summary>
        private bool TagsPickerFeeder_CanCreateNewTagWithDialog()
        {
            return false;
        }

        /// <summary>
        /// Removes the tray icon when the application ends.
        /// </summary>
        public void DisposeIcon()
        {
            if (trayIcon == null)
                return;
            trayIcon.Visible = false;
            trayIcon.Dispose();
            trayIcon = null;
        }
    }
}
