using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.AppClient;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.License;
using Kernel.Messages;
using Kernel.Tag;
using LicenseControl;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Dialogs;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        #region Fields

        private Kernel.ProjectInfo.ProjectInfo projectInfo;
        private readonly List<IEngine> _engines = new List<IEngine>();
        private List<string> localIps = new List<string>();
        private Mutex _singleInstance;
        private Mutex _runningSignal;
        private string m_sSuitePath;
        private Thread threadSplash;
        private Window splashScreen;
        private ProgressBar splashProgress;
        private TextBlock splashText;
        private System.Windows.Forms.NotifyIcon m_oNotifyIcon;
        private Timer m_tGarbageCollector;
        private Timer m_timerLicense;
        private Timer m_timerClientsAlive;
        private Timer m_timerStop;
        private Timer m_timerSystemTags;
        private Timer Clock;
        private System.Timers.Timer m_oVerifyRedundancyTimer;
        private readonly object lockVerifyRedundant = new object();
        private DateTime dtActivateRedundancyTime;
        private int licenseCheckTries;
        private bool _alreadyCheckedRedundancyLicense;
        private int ActiveRuntimeTime;
        /// <summary>
        /// Milliseconds the memory watch waits with more than 95% of the memory in use before it
        /// calls ShutdownApp.
        /// </summary>
        private int timeToCloseApp = 60000;

        #endregion

        #region Operating system

        /// <summary>
        /// WPF and Windows Forms are not installed on Linux, and a method whose body names one of
        /// their types cannot be compiled there at all, whatever branch it takes. Statements that
        /// need them are handed over in a lambda (a method of its own) and run on Windows only.
        /// </summary>
        private static void OnWindows(Action windowsOnly)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                windowsOnly();
        }

        /// <summary>
        /// Shows a start error: in a message box on Windows, on the console of the Linux runtime
        /// (in red, as its other start errors are written).
        /// </summary>
        private void HandleErrorByOS(string message, string title)
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                Console.ForegroundColor = ConsoleColor.DarkRed;
                Console.WriteLine(message);
                Console.ResetColor();
                return;
            }

            CloseSplash();
            OnWindows(() => CustomMessageBox.Show(message, title));
        }

        #endregion

        #region Splash

        /// <summary>
        /// Runs on threadSplash: shows the splash window until CloseSplash. The Linux runtime has
        /// none; UpdateSplash writes its steps to the console there.
        /// </summary>
        private void InitSplash()
        {
            OnWindows(ShowSplash);
        }

        private void ShowSplash()
        {
            splashText = new TextBlock { Text = StringTable.RuntimeSplash_Starting, Margin = new Thickness(12, 4, 12, 4) };
            splashProgress = new ProgressBar { Minimum = 0, Maximum = 100, Height = 14, Margin = new Thickness(12, 4, 12, 12) };

            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = Paths.ProjectFile, FontWeight = FontWeights.Bold, Margin = new Thickness(12, 12, 12, 4) });
            panel.Children.Add(splashText);
            panel.Children.Add(splashProgress);

            splashScreen = new Window
            {
                Content = panel,
                Width = 420,
                SizeToContent = SizeToContent.Height,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false,
                Topmost = true
            };
            splashScreen.ShowDialog();
        }

        /// <summary>
        /// Advances the splash progress by the given percentage and shows the step.
        /// </summary>
        private void UpdateSplash(double progress, string message)
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                Console.WriteLine(message);
                return;
            }

            OnWindows(() => splashScreen?.Dispatcher.BeginInvoke(new Action(() =>
            {
                splashProgress.Value += progress;
                splashText.Text = message;
            })));
        }

        private void CloseSplash()
        {
            OnWindows(() =>
            {
                if (splashScreen != null)
                {
                    splashScreen.Dispatcher.Invoke(new Action(CloseSplash2));
                    splashScreen = null;
                }
            });
        }

        #endregion

        #region Servers

        private void StartGrpcServer()
        {
            GrpcService.Services.LoggerService.Register();
            AppsManager.Singleton().Start("gRPC", () => GrpcService.Program.Main(new string[0]), GrpcService.Program.StopServer);
        }

        private void StartWebApiServer()
        {
            AppsManager.Singleton().Start("WebApi", () => WebAppServerApi.Program.Main(new string[0]), WebAppServerApi.Program.StopServer);
        }

        /// <summary>
        /// True when a program of this machine listens on the TCP port already. Both the gRPC port
        /// (isWebPort false) and the web port are checked the same way.
        /// </summary>
        private bool IsPortInUse(int port, bool isWebPort)
        {
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(endPoint => endPoint.Port == port);
        }

        private string GetLocalIP()
        {
            return NetworkHelper.GetRedundancyLocalIp();
        }

        private string GetOtherServerIP()
        {
            return MasterListenerClientHelper.GetOtherServerIP();
        }

        /// <summary>
        /// Opens the viewer of this machine on this runtime (the viewer follows the runtime
        /// process, third argument true).
        /// </summary>
        private void OpenViewer()
        {
            string viewerPath = Paths.AppendInstallPath("Viewer.exe");
            if (!File.Exists(viewerPath))
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.SharedRuntimeLibrary, StringTable.Viewer_NotExist);
                return;
            }

            try
            {
                ConfigSuite.RuntimeConfiguration.Program.ViewerOpenedByRuntime = true;
                Process.Start(viewerPath, "localhost " + ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort + " true");
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SharedRuntimeLibrary, StringTable.OpenViewer_Crash, e);
            }
        }

        #endregion

        #region Engines and exit

        /// <summary>
        /// A request (script, gRPC) to start an engine by its name.
        /// </summary>
        private void StartEngineHandler(string engine)
        {
            foreach (IEngine e in _engines)
            {
                if ((e.EngineName == engine || e.TrueEngineName == engine) && !e.IsRunning)
                {
                    e.Run(EngType.Threaded);
                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.SharedRuntimeLibrary, string.Format(StringTable.StartedEngine, engine));
                }
            }
        }

        private void StopEngineHandler(string engine)
        {
            foreach (IEngine e in _engines)
            {
                if ((e.EngineName == engine || e.TrueEngineName == engine) && e.IsRunning)
                {
                    e.Stop();
                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.SharedRuntimeLibrary, string.Format(StringTable.StoppedEngine, engine));
                }
            }
        }

        /// <summary>
        /// A request (script, gRPC) to stop the runtime; the callers check the permission.
        /// </summary>
        private void StopAppHandler(string message)
        {
            KillRuntime(message, true, MessageSeverity.Info);
        }

        /// <summary>
        /// Ends the runtime's work before the process exits: timers, engines, the servers it hosts
        /// and the tray icon.
        /// </summary>
        public void Application_Exit()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.SharedRuntimeLibrary, StringTable.Runtime_Exiting);

            foreach (Timer timer in new[] { m_timerLicense, m_timerClientsAlive, m_timerStop, m_timerSystemTags, m_tGarbageCollector, Clock })
                timer?.Dispose();
            m_oVerifyRedundancyTimer?.Stop();

            foreach (IEngine engine in _engines)
            {
                try
                {
                    engine.Stop();
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SharedRuntimeLibrary, e);
                }
            }

            AppsManager.Singleton().StopAll();
            NSPlugin.SVOpcUAServer.Stop();

            OnWindows(() => m_oNotifyIcon?.Dispose());

            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.NotAvailable;

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.SharedRuntimeLibrary, StringTable.Runtime_Exited);
        }

        #endregion

        #region License

        /// <summary>
        /// A redundancy licence ("RED") may run only the redundancy server.
        /// </summary>
        private bool IsRedundancyLicense
        {
            get { return Kernel.ProjectInfo.LicenseInfo.LicenseType == "RED"; }
        }

        /// <summary>
        /// Reads the licence per OS, as the redundancy server start does: LicenseManager
        /// (license.lic or its trial) on Linux, the licence service through LicenseApi elsewhere.
        /// Engineering licences and the first trial run the runtime for two hours.
        /// </summary>
        private bool CheckLicense(ref string licenseError)
        {
            bool canRun;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                canRun = LicenseManager.CanRunValroVoRuntime();
            }
            else
            {
                LicenseApi.CheckLicenseWaiting();
                canRun = LicenseApi.CanExecuteQuamelinValroVo();
                if (canRun)
                {
                    LicenseApi.FillLicenseInformations();
                    if (!LicenseApi.CheckLicenseVersion())
                    {
                        licenseError = StringTable.Runtime_license_error_version;
                        return false;
                    }
                }
            }

            if (!canRun)
            {
                licenseError = StringTable.Runtime_license_error;
                return false;
            }

            if (Kernel.ProjectInfo.LicenseInfo.CheckEngineeringLicense() || LicenseApi.LicenseStatus == LicenseApi.Status.FirstTrial)
                new Thread(KillRuntimeAfter2hoursThread) { IsBackground = true }.Start();

            return true;
        }

        /// <summary>
        /// The project's tags must fit in the licence.
        /// </summary>
        private bool CheckLicenseNumberOfTags(ref string licenseError)
        {
            if (TagManager.findNumberOfTags() <= Kernel.ProjectInfo.LicenseInfo.NumberOfTags)
                return true;

            licenseError = StringTable.Runtime_license_error;
            return false;
        }

        /// <summary>
        /// The standby server's licence must cover the master's: as many tags and clients, and the
        /// same version.
        /// </summary>
        private bool CheckRedundancyLicense()
        {
            RedundancyLicenseInfo master = Client.GetRedundancyLicenseInfo();
            string error = null;

            if (master == null)
                error = StringTable.RedundancyLicense_Error_FailedOtherServer;
            else if (Kernel.ProjectInfo.LicenseInfo.NumberOfTags < master.NumberOfTags)
                error = StringTable.RedundancyLicense_Error_NumberOfTags;
            else if (Kernel.ProjectInfo.LicenseInfo.NumberOfViewers < master.NumberOfClients)
                error = StringTable.RedundancyLicense_Error_NumberOfClients;
            else if (Kernel.ProjectInfo.LicenseInfo.LicenseVersion != master.LicenseVersion)
                error = StringTable.RedundancyLicense_Error_Version;

            if (error == null)
                return true;

            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.RedundancyLORVOTIX, error);
            return false;
        }

        /// <summary>
        /// Timer callback while the licence expires later than a timer can wait (int.MaxValue ms):
        /// waits again, or checks the licence at the expiration.
        /// </summary>
        public void WaitLicenseCallback(object sender)
        {
            m_timerLicense?.Dispose();

            TimeSpan untilExpiration = LicenseApi.ExpirationDate.GetValueOrDefault(DateTime.Now).Subtract(DateTime.Now);

            if (untilExpiration.TotalMilliseconds > int.MaxValue)
                m_timerLicense = new Timer(WaitLicenseCallback, sender, int.MaxValue, 300000);
            else
                m_timerLicense = new Timer(CheckLicenseCallback, sender, (int)Math.Max(0, untilExpiration.TotalMilliseconds), 300000);
        }

        #endregion

        #region Redundancy

        /// <summary>
        /// The partner server runs another project as master. On Windows the user may make this
        /// project the master; otherwise this server runs alone and keeps probing the partner.
        /// </summary>
        private void HandleWindowsRedundancyConfiguration(Kernel.ProjectInfo.ProjectInfo project)
        {
            bool takeMaster = false;
            OnWindows(() => takeMaster = CustomMessageBox.Show(StringTable.Redundancy_ResetConfiguration, StringTable.Main_ProjectSettings_Redundancy_Title, MessageBoxButton.YesNo) == MessageBoxResult.Yes);

            if (takeMaster)
            {
                Client.SetMasterServer(project, NetworkHelper.GetRedundancyLocalIp(), int.Parse(RedundancyHelper.RedundancyPort));
                Client.SetProjectName(Paths.ProjectFile);
                ProjectHelper.SendRedundancyProject();
            }
            else
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_not_Configurated);
            }

            EnableVerifyRedundancyTime();
        }

        #endregion

        #region Process start (091)

        /// <summary>
        /// protobuf-net learns sub-classes from [ProtoInclude] only. The data contracts sent by the
        /// runtime name theirs with [KnownType] (EditorReference) or not at all (EventEngItem,
        /// sent as EventItem), so they are made known here once per process.
        /// </summary>
        private static void AddTypesToProtoBufRuntimeTypeModel()
        {
            int fieldNumber = 500;

            foreach (KnownTypeAttribute known in typeof(EditorReference).GetCustomAttributes(typeof(KnownTypeAttribute), false))
            {
                if (known.Type != null && known.Type.BaseType == typeof(EditorReference))
                    AddSubType(typeof(EditorReference), known.Type, fieldNumber++);
            }

            AddSubType(typeof(Kernel.Alarm.EventItem), typeof(Kernel.Alarm.EventEngItem), fieldNumber);

            // A sub-class the model knows already ([ProtoInclude]) is left as it is.
            static void AddSubType(Type baseType, Type subType, int number)
            {
                MetaType metaType = RuntimeTypeModel.Default[baseType];
                if (!metaType.GetSubtypes().Any(known => known.DerivedType.Type == subType))
                    metaType.AddSubType(number, subType);
            }
        }

        /// <summary>
        /// Sets the environment variables listed in the ".env" file of the install folder (one
        /// NAME=value a line, '#' starts a comment) that the environment does not set already.
        /// </summary>
        private static void ReadEnvFile()
        {
            string envFile = Path.Combine(Paths.InstallPath, ".env");
            if (!File.Exists(envFile))
                return;

            foreach (string line in File.ReadAllLines(envFile))
            {
                string entry = line.Trim();
                int equal = entry.IndexOf('=');
                if (entry.StartsWith("#") || equal <= 0)
                    continue;

                string name = entry.Substring(0, equal).Trim();
                if (Environment.GetEnvironmentVariable(name) == null)
                    Environment.SetEnvironmentVariable(name, entry.Substring(equal + 1).Trim().Trim('"'));
            }
        }

        #endregion
    }
}
