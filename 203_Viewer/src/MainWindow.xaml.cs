using ConnectionDialogs;
using Viewer.Splash;

namespace Viewer
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using ConfigSuite.ProjectSettings;
    using GraphicsEngine;
    using Kernel.Engine;
    using Kernel.Helpers;
    using System.ComponentModel;
    using Shapes = System.Windows.Shapes;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// List of engines loaded on the object list.
        /// </summary>
        private IList<IEngine> engineList = new List<IEngine>();

        /// <summary>
        /// The graphics engine
        /// </summary>
        public GEngine m_graphicsEngine;

        /// <summary>
        /// Indicates if the viewer has open by runtime
        /// </summary>
        private bool isRuntimeOpened;

        /// <summary>
        /// Stored point in time
        /// </summary>
        private DateTime timestamp;

        /// <summary>
        /// True if the viewer has been opened by redundancy
        /// </summary>
        private bool isRedundant;

        /// <summary>
        /// Polling timer
        /// </summary>
        private System.Threading.Timer pollTimer;

        /// <summary>
        /// Monitoring timer
        /// </summary>
        private System.Threading.Timer monitorTimer;

        /// <summary>
        /// Window shown when the connection is lost
        /// </summary>
        private ConnectionLostWindow childWindow;

        /// <summary>
        /// Flag to indicate that the viewer is busy
        /// </summary>
        private bool isBusy;

        /// <summary>
        /// Indicates the viewer IP address
        /// </summary>
        private string ipAddress = "";

        /// <summary>
        /// Indicates the server IP address
        /// </summary>
        private string serverAddress = "";

        /// <summary>
        /// NotifyIcon to show the Viewer system tray icon
        /// </summary>
        private NotifyIcon trayIcon;

        /// <summary>
        /// List of context menu strips
        /// </summary>
        private List<ToolStripItem> ToolStripItems;

        /// <summary>
        /// Splash screen helper
        /// </summary>
        private Viewer.Splash.SplashHelper splashHelper;

        /// <summary>
        /// Flag to indicate that the viewer is connected
        /// </summary>
        private bool isConnected;

        /// <summary>
        /// Flag to indicate that the child window is open
        /// </summary>
        private bool isChildOpen;

        /// <summary>
        /// Flag to indicate that the window is closing
        /// </summary>
        private bool isClosing;

        private bool isPending;

        /// <summary>
        /// Flag to indicate that the application is shutting down
        /// </summary>
        private bool isShuttingDown;

        /// <summary>
        /// Third startup argument
        /// </summary>
        private static string extraArgument;

        /// <summary>
        /// Cancellation token
        /// </summary>
        private System.Threading.CancellationTokenSource cancellation;

        /// <summary>
        /// Background task
        /// </summary>
        private Task backgroundTask;

        /// <summary>
        /// PropertyChangedEventHandler event.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged for the named property (bound by the window's controls).
        /// </summary>
        public void SetChanged(string propertyName)
        {
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Context menu item of the selected resolution
        /// </summary>
        private ToolStripMenuItem selectedResolutionItem;

        /// <summary>
        /// Fills devMode with the display mode at index modeNum, which the return value reports as
        /// present or absent.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref Graphics.DEVMODE devMode);

        /// <summary>
        /// List of the available window sizes
        /// </summary>
        private List<Size> windowSizeEntries = new List<Size>();

        private Size resolution;

        /// <summary>
        /// Default custom resolution of 1280 by 720.
        /// </summary>
        private double resolutionWidth = 1280;

        private double resolutionHeight = 720;

        private bool isReady;

        private string ipText;

        /// <summary>
        /// Checked context menu item
        /// </summary>
        private ToolStripMenuItem CheckedMenuItem;

        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
        }

        public bool IsConnectedEnable
        {
            get
            {
                // The inverse of IsConnected, so connection inputs are enabled only while
                // disconnected.
                return !(isConnected);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        /// <param name="openedByRuntime">Indicates if the viewer has open by runtime</param>
        /// <param name="openedByRedundancy">Indicates if the viewer has been opened by redundancy</param>
        public MainWindow(bool openedByRuntime, bool openedByRedundancy) : this()
        {
            // Set the open by runtime flag
            isRuntimeOpened = openedByRuntime;
            isRedundant = openedByRedundancy;

            // A window opened by the runtime keeps its XAML visibility and taskbar settings; only
            // a user launch forces it visible and normal.
            if (!openedByRuntime)
            {
                ShowActivated = true;
                ShowInTaskbar = true;
                Visibility = Visibility.Visible;
                WindowState = WindowState.Normal;
            }

        }

        public MainWindow()
        {
            this.InitializeComponent();

            // Initialize the toolstrip items
            ToolStripItems = new List<ToolStripItem>();

            this.GotFocus += new RoutedEventHandler(OnGotFocus);
            this.PreviewMouseDown += new MouseButtonEventHandler(this.OnPreviewMouseDown);
            PreviewGotKeyboardFocus += OnPreviewGotKeyboardFocus;

            // Runs after InitializeComponent and the focus handlers so the tray icon is set up on
            // a fully built window.
            InitializeTrayIcon();

            // Make sure one of the resolution options is selected
            if (FirstRadioButton.IsChecked != true && SecondRadioButton.IsChecked != true)
                SecondRadioButton.IsChecked = true;
        }

        /// <summary>
        /// Keeps the connection lost window in view when the keyboard focus changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // While the connection lost window is visible, keyboard focus is redirected to it and
            // the event is marked handled, so the main window cannot be operated behind the
            // dialog.
            if (childWindow != null && childWindow.IsVisible)
            {
                childWindow.BringIntoView();
                childWindow.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event handler for main window receiving focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus cannot be cancelled here, so the dialog is only brought forward and focused
            // again.
            if (childWindow != null && childWindow.IsVisible)
            {
                childWindow.BringIntoView();
                childWindow.Focus();
            }
        }

        /// <summary>
        /// Event handler for window mouse down to keep the connection lost window in view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mouse input to the main window is swallowed while the dialog is visible, which makes
            // the dialog behave modally.
            if (childWindow != null && childWindow.IsVisible)
            {
                childWindow.BringIntoView();
                childWindow.Focus();
                e.Handled = true;
            }

        }

        /// <summary>
        /// Initialize the IP address and the port using the parameters
        /// </summary>
        /// <param name="e">Startup event args</param>
        public void InitializeIPsAndPort(StartupEventArgs e)
        {
            string viewerIp, caseRuntimeIp, portText;
            string previousIp;
            string[] ips;
            int debugPort; int casePort;
            bool ipFound;

            var path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"QUAMELIN ValroVo\Viewer_IPs.txt");
            // This stays false until a branch below sets it, so the argument branch leaves it
            // false.
            SaveConfiguration = false;

            // Get the IPs and port from the saved file only when the viewer was not opened by runtime or redundancy
            if (System.IO.File.Exists(path) && !this.isRuntimeOpened && !this.isRedundant)
            {
                previousIp = IP;

                ips = RetrieveIPsAndPort().Split(',');
                viewerIp = ips.Length > 0 ? ips[0] : null;
                caseRuntimeIp = ips.Length > 1 ? ips[1] : null;
                portText = ips.Length > 2 ? ips[2] : null;

                if (portText != null)
                {
                    // A port that fails to parse sets Port to 0, because TryParse writes 0 on
                    // failure and the result is assigned regardless.
                    int.TryParse(portText, out casePort);
                    Port = casePort;
                }

                ipFound = false;

                if (viewerIp != null && this.ValidateIP(viewerIp))
                {
                    IP = viewerIp;
                    ipAddress = viewerIp;
                    serverAddress = caseRuntimeIp;
                    ipFound = true;
                }

                // If the first field is not a valid IP but the second is, the two fields are used
                // swapped: the second becomes the viewer IP and the first becomes the server
                // address.
                if (!ipFound && caseRuntimeIp != null && this.ValidateIP(caseRuntimeIp))
                {
                    IP = caseRuntimeIp;
                    ipAddress = caseRuntimeIp;
                    serverAddress = viewerIp;
                    ipFound = true;
                }

                // When neither field parses, the IP that was set before reading the file is kept,
                // so a corrupt file never replaces a working address with an invalid one.
                if (!ipFound)
                {
                    IP = previousIp;
                    ipAddress = previousIp;
                    serverAddress = caseRuntimeIp ?? "";
                }

                SaveConfiguration = true;
            }
            else if (e.Args.Length != 0)
            {
                // Get the IP
                IP = e.Args[0];
                // The first argument is taken as given without ValidateIP, unlike the values from
                // the saved file.
                ipAddress = e.Args[0];

                // Set the port
                if (e.Args.Length > 1 && int.TryParse(e.Args[1], out debugPort))
                {
                    Port = debugPort;
                }
                else
                {
                    if (e.Args.Length > 1)
                        Logger.LogDumpFile("Invalid port param: " + e.Args[1], "InitializeIPsAndPort");
                    else
                        Logger.LogDumpFile("No port at params", "InitializeIPsAndPort");

                    // Falls back to port 9002 when the second argument is absent or not an
                    // integer, for example "abc" or "90a2".
                    Port = 9002;
                }
            }
            else
            {
                ipAddress = IP;
                SaveConfiguration = true;
            }

            // Set the resolution from the project settings
            Resolution = new Size(ProjectSettingsHandler.ResolutionWidth, ProjectSettingsHandler.ResolutionHeight);
            // A project resolution that is not among the available window sizes is replaced by the
            // first entry. With an empty list the project value is kept unchanged.
            if (WindowSizeEntries.Count > 0 && !WindowSizeEntries.Contains(Resolution))
                Resolution = WindowSizeEntries[0];

            // This is read from the startup arguments even when the IP came from the saved file.
            if (e.Args.Length > 2)
                extraArgument = e.Args[2];
        }

        /// <summary>
        /// Validates the given IP address
        /// </summary>
        /// <param name="ip">IP to validate</param>
        /// <returns>true if it is valid</returns>
        public bool ValidateIP(string ip)
        {
            try
            {
                // Null and empty strings are rejected here before parsing. Any exception from
                // parsing also yields false, so callers only ever get a boolean.
                if (string.IsNullOrEmpty(ip))
                    return false;

                return IPAddress.TryParse(ip, out _);
            }
            catch
            {
                return false;
            }
        }
    }
}
