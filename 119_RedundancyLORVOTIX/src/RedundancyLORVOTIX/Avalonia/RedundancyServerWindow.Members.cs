using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Interactivity;
using Avalonia.Media;
using ConfigSuite.Configuration;
using Kernel.AppClient;
using Kernel.Helpers;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace RedundancyLORVOTIX.Avalonia
{
    /// <summary>
    /// State and handlers the other parts of the window use: the shared master listener client,
    /// the last server status, the runtime process and the timers.
    /// </summary>
    public partial class RedundancyServerWindow : Window, INotifyPropertyChanged
    {
        private static MasterListenerClientHelper clientLocal;
        private static RedundancyHelper.StatusOfServer serverStatus = RedundancyHelper.StatusOfServer.NotAvailable;
        private static Process runtimeProcess;
        private PropertyChangedEventHandler propertyChanged;
        private RedundancyHelper.StatusOfRedundancy redundancyStatus = RedundancyHelper.StatusOfRedundancy.Stopped;
        private readonly ObservableCollection<RedundancyLoggerItem> lLoggerItems = new ObservableCollection<RedundancyLoggerItem>();
        private Timer pollTimer;
        private Timer statusTimer;

        internal Ellipse EllipseFlag, Server1Indicator, Server2Indicator;
        internal TextBlock Server1Label, Server2Label;
        internal ToggleButton RunStopToggle;
        internal TextBox RedundancyPortBox, ProjectPathBox, LogPathTextBox;
        internal Button ChangeProjectFolderButton, ChangeLoggerFolderButton, DownloadButton;

        public RedundancyServerWindow()
        {
            InitializeComponent();
            Loaded += OnWindowOpened;
            DataContext = this;
            UpdateStatusColors();
        }

        /// <summary>
        /// Builds the window (PopulateLayout) and looks up the named controls the code uses.
        /// </summary>
        public void InitializeComponent(bool loadXaml = true) { if (loadXaml) { PopulateLayout(null, this); } INameScope nameScope = this.FindNameScope(); EllipseFlag = nameScope?.Find<Ellipse>("eFlag"); RunStopToggle = nameScope?.Find<ToggleButton>("btnRunStop"); Server1Indicator = nameScope?.Find<Ellipse>("elServer1"); Server1Label = nameScope?.Find<TextBlock>("tbServer1"); Server2Indicator = nameScope?.Find<Ellipse>("elServer2"); Server2Label = nameScope?.Find<TextBlock>("tbServer2"); RedundancyPortBox = nameScope?.Find<TextBox>("txtRedundancyPort"); ProjectPathBox = nameScope?.Find<TextBox>("txtProjectPath"); ChangeProjectFolderButton = nameScope?.Find<Button>("btnChangeProjectFolder"); LogPathTextBox = nameScope?.Find<TextBox>("txtLoggerPath"); ChangeLoggerFolderButton = nameScope?.Find<Button>("btnChangeLoggerFolder"); DownloadButton = nameScope?.Find<Button>("btnDownload"); }

        /// <summary>
        /// Client of the local runtime's master listener; made again (on the current gRPC port)
        /// after ApplyConfiguration drops it.
        /// </summary>
        private static MasterListenerClientHelper ClientLocal
            => clientLocal ??= new MasterListenerClientHelper(NetworkHelper.LocalIPAddress);

        /// <summary>
        /// The local redundancy state, localized (the label beside the status ellipse).
        /// </summary>
        public string Status => RedundancyHelper.Localize(LocalRedundancyStatus.ToString());

        /// <summary>
        /// Lines of the redundancy log, newest first.
        /// </summary>
        public ObservableCollection<RedundancyLoggerItem> LogItems => lLoggerItems;

        /// <summary>
        /// True while the redundancy server is in a state other than stopped.
        /// </summary>
        private bool IsRunning => Toggle;

        /// <summary>
        /// The redundancy port as a number, as the viewer takes it.
        /// </summary>
        private static int RedundancySmallPort
            => int.TryParse(RedundancyHelper.RedundancyPort, out int port) ? port : ValroVoPorts.GrpcServerPort;

        /// <summary>
        /// Poll timer callback: asks the local master listener for the server status.
        /// </summary>
        private static void GetRedundancyServerStatus(object state)
        {
            StartServerSession();
        }

        /// <summary>
        /// Shows the running project's servers: the address of each, and its status (this
        /// machine's own for its address, the partner's for the other).
        /// </summary>
        /// <param name="status">Local redundancy state</param>
        /// <param name="info">GetRunningProjectInfo: redundant, project, IP1, IP2, port, other server status</param>
        private void UpdateOnMaster(RedundancyHelper.StatusOfRedundancy status, object[] info)
        {
            RedundancyHelper.RedundancyStatus = status;
            // An empty array is a failed call: the rows keep what they show.
            if (info.Length < 6)
            {
                return;
            }

            string ip1 = info[2] as string;
            string ip2 = info[3] as string;
            var other = (RedundancyHelper.StatusOfServer)Convert.ToInt32(info[5]);
            IBrush local = status == RedundancyHelper.StatusOfRedundancy.Active ? Brushes.LightGreen : Brushes.Blue;
            IBrush partner = other == RedundancyHelper.StatusOfServer.Running ? Brushes.LightGreen : Brushes.Red;
            bool firstIsLocal = NetworkHelper.GetLocalIpAddresses().Contains(ip1);

            Server1Label.Text = ip1;
            Server2Label.Text = ip2;
            Server1Indicator.Fill = firstIsLocal ? local : partner;
            Server2Indicator.Fill = firstIsLocal ? partner : local;
        }

        /// <summary>
        /// While the project is locked (the server holds it), it can't be downloaded over.
        /// </summary>
        private void SetProjectLocked(bool locked)
        {
            DownloadButton.IsEnabled = !locked;
        }

        /// <summary>
        /// Waits, off the interface thread, for the runtime to let the mutex go and end.
        /// </summary>
        private static Task StartMonitorAsync()
        {
            return Task.Run(EnsureSingleInstance);
        }

        /// <summary>
        /// The toggle's action while the server runs: stop it, after confirmation.
        /// </summary>
        private Task RunAsync()
        {
            return StopRedundancyButton_Click(this, null);
        }

        private void OnRunStopClick(object sender, RoutedEventArgs e)
        {
            ToggleRedundancyServer();
        }

        private void OnDownloadClick(object sender, RoutedEventArgs e)
        {
            RedundancyFetchProject_Clicked(sender, e);
        }
    }

    /// <summary>
    /// View model that gets the window back after a listener command.
    /// </summary>
    public class MainWindowViewModel
    {
        public RedundancyServerWindow FormProg0 { get; set; }
    }
}
