/*
 * Hosts a tag tree viewer that tracks its connection to a runtime by polling. The constructor
 * starts a threaded DataWatcherEngine, sets up the tree model and marks the program configuration
 * as a remote runtime data watcher. Setting IP calls UpdateConnection on the UI thread. When a
 * connection is reported, UpdateConnection initialises the viewer tag manager and starts two
 * thread-pool timers, one of which runs MonitorConnection. MonitorConnection polls the runtime,
 * updates the addresses through the IP and StandByIP setters, and uses the dispatcher to run
 * reinitialisation or control resets on the UI thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using Aga.Controls.Tree;
using Editors.Controls;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using ConfigSuite;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using WPFHelpers.Controls;
using WPFHelpers.Dialogs;
using DataWatcherEngines;
using TagViewerModels;
using Process = System.Diagnostics.Process;

namespace DataTreeViewer
{
    /// <summary>
	/// User interaction logic for DataWatcher.xaml
	/// </summary>
	[Serializable]
    public partial class DataWatcher : UserControl, IEventHandler
    {
        public TreeListItem selNode;
        public string tagFullName;
        private DataWatcherEngine eventFactory;
        private string hostSuffix;
        /// <summary>
        /// Set while the viewer runs against a connection; MonitorConnection compares it with
        /// hasRuntimeConnection to detect a connection that has just been gained or lost.
        /// </summary>
        private bool hasStarted;
        private Timer connectionTimer;
        private Timer refreshTimer;
        private string mutexName;
        private EngineInfo engineInfo;
        private string remoteIp;
        private string standByIp;
        private bool hasRuntimeConnection;
        /// <summary>
        /// While true, MonitorConnection only refreshes the system-tag state and skips reconnect
        /// and disconnect handling; it is set when a lost connection is detected.
        /// </summary>
        private bool isInitializing;
        private bool isSynced;
        private bool isFaulted;
        /// <summary>
        /// Stops MonitorConnection from starting a new check while an earlier timer callback is
        /// still running.
        /// </summary>
        private bool isChecking;
        private EngineeringLogin engineeringLogin;
        private static readonly byte[] connectionStateCodes;
        private static object lockObject;
        private static Process connectionProcess;
        private bool pendingLoadTags;
        private string statusText;
        private string connectionLabel;
        private LoginState loginState;
        private bool? dialogResult;
        /// <summary>
        /// Stops the settings hash error dialog from reappearing on every poll until the project
        /// settings load again.
        /// </summary>
        private bool settingsErrorShown;
        private static DataWatcher currentInstance;
        // Whether the hosting window is kept on top (toggled by OnAlwaysOnTopChanged).
        private bool isAlwaysOnTop;

        #region Controls

        internal GridViewColumn TagColumn;
        internal GridViewColumn ValueColumn;
        internal GridViewColumn TimeStampColumn;
        internal GridViewColumn QualityColumn;

        #endregion

        public DataWatcher()
        {
            this.selNode = new TreeListItem();
            this.tagFullName = "";
            this.hostSuffix = "";
            this.mutexName = "dataWatcherMutex_" + new Guid().ToString();
            this.remoteIp = string.Empty;
            this.standByIp = string.Empty;
            this.statusText = "";
            this.connectionLabel = "";
            this.InitializeComponent();
            // The engine gets this control as its event handler and runs on its own thread before
            // the tree is set up.
            this.eventFactory = new DataWatcherEngine(this);
            this.eventFactory.Run(EngType.Threaded);
            tree.Model = new TagTreeModel();
            // Passing true for handledEventsToo lets ResizeColumnOnDrag receive thumb drags even
            // after a column header has marked the event handled.
            tree.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(ResizeColumnOnDrag), true);
            tree.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(SortTreeByColumn));
            tree.AddHandler(PreviewKeyDownEvent, new KeyEventHandler(key_down));
            RuntimeConfiguration.Program.IsDatawatcher = true;
            RuntimeConfiguration.Program.IsRuntime = true;
            RuntimeConfiguration.Program.IsRemote = true;
            this.hostSuffix += "@";
            if ((Thread.CurrentThread.CurrentCulture.Name == "fr-FR"))
            {
                this.bCleanDataWatcher.FontSize = 9;
            }
            this.dialogResult = false;
        }


        #region Properties and interface

        public string IP
        {
            get { return RuntimeConfiguration.Program.RemoteIP; }
            set
            {
                // Returns early for the same address, and for an empty value when "localhost" is
                // already stored, so repeated polls with an unchanged address do not rerun
                // UpdateConnection.
                if (value == this.remoteIp || (string.IsNullOrEmpty(value) && this.remoteIp == "localhost"))
                    return;
                // True only when the stored address was empty, as on the first assignment; after
                // that the field holds at least "localhost".
                bool isConnected = string.IsNullOrEmpty(this.remoteIp);
                // The getter reads RuntimeConfiguration, so it returns the raw value set here,
                // while the field may hold "localhost" instead.
                RuntimeConfiguration.Program.RemoteIP = value;
                this.remoteIp = value;
                base.Dispatcher.Invoke(delegate ()
                {
                    // An empty address is stored as "localhost" once on the UI thread; the check
                    // above treats a later empty value as the same address.
                    remoteIp = (string.IsNullOrEmpty(this.remoteIp) ? "localhost" : this.remoteIp);
                    UpdateConnection((!isConnected || !string.IsNullOrEmpty(this.remoteIp)), (!isConnected));
                    return;
                });
            }
        }

        public string StandByIP
        {
            get { return this.standByIp; }
            set { this.standByIp = value; }
        }

        #endregion

        #region Methods

        public void UpdateConnection(bool showConnection, bool hasConnection)
        {
            this.spConnection.Visibility = (showConnection ? Visibility.Visible : Visibility.Collapsed);
            this.hasRuntimeConnection = hasConnection;
            if (this.hasRuntimeConnection)
            {
                this.hasStarted = true;
                this.cbShowHideSystemTags.IsEnabled = true;
                // The permission flag is raised only while the tag manager initialises.
                Kernel.Security.PermissionHandler.IsInitializingTagManager = true;
                Kernel.Tag.ViewerTagManager.Init(TagEventType.Asynchronous);
                Kernel.Security.PermissionHandler.IsInitializingTagManager = false;
                // CollectGarbage first runs after 10 s and then every 5 s; MonitorConnection first
                // runs after 1 s and then every 750 ms, both on thread-pool threads.
                this.connectionTimer = new Timer(new TimerCallback(CollectGarbage), null, 10000, 5000);
                this.refreshTimer = new Timer(new TimerCallback(MonitorConnection), null, 1000, 750);
            }
            else
            {
                this.hasStarted = false;
                this.bLoadAllTags.IsEnabled = false;
                this.cbShowHideSystemTags.IsEnabled = false;
                // Change(-1, -1) suspends MonitorConnection callbacks without disposing the timer.
                if (this.refreshTimer != null)
                    this.refreshTimer.Change(-1, -1);

                // Forces the connection panel visible, overriding the showConnection value applied
                // above.
                this.spConnection.Visibility = (Visibility.Visible);
            }

            // If ShowEngineeringLogin returns false, the whole control is disabled.
            if (!this.ShowEngineeringLogin())
                base.IsEnabled = false;

            this.ptbPort.Valor = ValroVoPorts.GrpcServerPort.ToString();
            this.IpTextBox.Valor = (string.IsNullOrEmpty(RuntimeConfiguration.Program.RemoteIP) ? "localhost" : RuntimeConfiguration.Program.RemoteIP);
        }

        #endregion

        #region Background workers and UI update

        private void MonitorConnection(object o)
        {
            // Skips this tick if an earlier callback is still checking; the finally block clears
            // the flag.
            if (this.isChecking)
                return;

            try
            {
                this.isChecking = true;
                if (HelpersServiceClients.HasRuntimeConnection())
                {
                    // Item1 becomes the active address and Item2 the standby address; assigning IP
                    // can block here while UpdateConnection runs on the UI thread.
                    var redundancy = RedundancyHelper.SetRemoteIPBasedOnRedundancy();
                    this.IP = redundancy.Item1;
                    this.StandByIP = redundancy.Item2;
                    Paths.ProjectPath = HelpersServiceClients.GetAppPath();
                    Paths.ProjectFile = HelpersServiceClients.GetProjectFile();
                    // A failed settings load shows its error only once, and the connection is
                    // still marked as present.
                    if (!ProjectSettingsHandler.initProjectSettings(Paths.Project))
                    {
                        if (!this.settingsErrorShown)
                        {
                            this.settingsErrorShown = true;
                            base.Dispatcher.Invoke(new Action(() => CustomMessageBox.Show(StringTable.Error_HashDoesntMatch_DlgMsg, StringTable.Error_HashDoesntMatch_DlgTitle, MessageBoxButton.OK)));
                        }
                    }
                    else
                    {
                        this.settingsErrorShown = false;
                    }
                    this.hasRuntimeConnection = true;
                }
                else
                {
                    // Without a direct connection, the standby check decides whether the viewer
                    // counts as connected.
                    this.hasRuntimeConnection = this.CheckStandBy();
                }

                if (this.isInitializing)
                {
                    this.UpdateShowSystemTagsState(this.hasRuntimeConnection);
                    this.isChecking = false;
                    return;
                }

                this.UpdateShowSystemTagsState(this.hasRuntimeConnection);
                // A connection that appears while the viewer is neither started nor faulted runs
                // ReinitializeWatcher on the UI thread; losing the connection while started closes
                // connections, resets the controls and sets isInitializing.
                if (this.hasRuntimeConnection && !this.hasStarted && !this.isFaulted)
                {
                    base.Dispatcher.Invoke(new Action(ReinitializeWatcher));
                }
                else if (!this.hasRuntimeConnection && this.hasStarted)
                {
                    this.isInitializing = true;
                    this.hasStarted = false;
                    this.isFaulted = false;
                    this.CloseConnections();
                    base.Dispatcher.Invoke(new Action(ResetControlStates));
                }
                this.UpdateShowSystemTagsState(this.hasRuntimeConnection);
            }
            finally
            {
                this.isChecking = false;
            }
        }

        #endregion
    }
}
