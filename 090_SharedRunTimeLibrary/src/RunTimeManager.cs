/*
 * Starts the runtime process and brings it either to a standby redundancy state or to a fully
 * running application. It first checks permissions, admin rights, single-instance mutexes and the
 * project file. It then loads project info and settings, resolves ports and starts a splash
 * thread, the gRPC server and the web API server, and builds the ordered engine list. A redundancy
 * server registers master-listener callbacks and returns in standby. Otherwise tags are
 * initialised, the license is checked and scheduled for rechecks, the peer is queried, and this
 * instance becomes master, standby or runs alone. Shared state lives in static helpers
 * (RedundancyHelper, ProjectSettingsHandler, Paths, TagManager) and in instance fields such as
 * _engines, the timers and the two mutexes.
 */
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using GrpcService.Services;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.License;
using Kernel.Messages;
using Kernel.Security;
using Kernel.Tag;
using LicenseControl;
using MigratorVersionHelper;
using SharedRunTimeLibrary.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using WebAppServerApi;
using WPFHelpers.Dialogs;
using WPFHelpers.Utils;
using Internationalization = ConfigSuite.Internationalization;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        /// <summary>
        /// Parameters steer the branches below. projectPath becomes Paths.Project, and grpcPort is
        /// only a default that a port in the project settings replaces. IsRedundancyServer selects
        /// the early standby path. IsDebugContext skips the admin check. isTestContext skips the
        /// migrator check and several timers. openViewer is only passed on to
        /// MainServer_ApplicationStartup, and args is read only by the Windows permission check.
        /// </summary>
        public void RunApplication(string projectPath, bool isTestContext, int grpcPort, bool IsRedundancyServer, bool IsDebugContext, bool openViewer, string[] args)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // A refusal here returns before any handler, mutex or timer exists, so nothing has
                // to be undone.
                if (!Kernel.Helpers.ProcessHelper.HasPermissionToRun(args))
                    return;
            }

            // These initial values hold until one of the successful paths sets StandBy, or Running
            // with Active at the very end.
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Starting;
            RedundancyHelper.RedundancyStatus = RedundancyHelper.StatusOfRedundancy.Stopped;

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            localIps = Kernel.Helpers.NetworkHelper.GetLocalIpAddresses();

            // OnWindows runs its action only on Windows, as the WPF-dependent steps below rely on.
            OnWindows(() => Kernel.Helpers.Logger.RegisterOnAppCrash(AppCrashWindowExecute));

            // Set first because the project file check, the ProjectInfo path derivation and the
            // settings initialisation all read Paths.Project.
            Paths.Project = projectPath;

            LanguageEditor.LanguageRuntime.RegisterHandlers();

            // This command-line port is kept only if the project settings carry no port of their
            // own.
            ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort = grpcPort;

            RedundancyHelper.IsRedundancyServer = IsRedundancyServer;

            // The admin requirement applies only outside a debug context.
            if (!IsDebugContext)
            {
                if (!LinuxHelper.IsCurrentProcessAdmin())
                {
                    KillRuntime(Internationalization.StringTable.PrivilegesNonAdmin, false, MessageSeverity.Error);
                }
            }

            if (LinuxHelper.HasOthersRunTimeRunning())
            {
                KillRuntime(Internationalization.StringTable.Runtime_Error_AlreadyRunning_Msg, false, MessageSeverity.Error);
            }

            // Fires GarbageCollectorTimer every 5000 ms, with the first call also after 5000 ms.
            m_tGarbageCollector = new System.Threading.Timer(GarbageCollectorTimer, null, 5000, 5000);

            try
            {
                // Any exception while detecting PI-SDK, for example a missing
                // PROCESSOR_ARCHITECTURE variable, leaves the flag false. WPFHelper is a WPF
                // class, so the detection runs on Windows only.
                ConfigSuite.Configuration.ConfigHelper.HasPIInstalled = false;
                OnWindows(() => ConfigSuite.Configuration.ConfigHelper.HasPIInstalled = WPFHelpers.WPFHelper.IsProgramInstalled("PI-SDK", System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE").ToString().Equals("x86")));
            }
            catch (Exception)
            {
                ConfigSuite.Configuration.ConfigHelper.HasPIInstalled = false;
            }

            bool isMainServer = false;

            // Registered before any engine type below is constructed.
            AppDomain.CurrentDomain.AssemblyResolve += WPFHelpers.Utils.Events.currentDomain_AssemblyResolve;

            // Only a main server needs an existing project file, and a redundancy server skips
            // this check. The WPF exit code 2 marks this failure.
            if (!RedundancyHelper.IsRedundancyServer && !File.Exists(Paths.Project))
            {
                HandleErrorByOS(Internationalization.StringTable.Runtime_Error_ProjectNotFound_Msg, Internationalization.StringTable.Runtime_Error_ProjectNotFound_Title);

                OnWindows(() => Application.Current.Shutdown(2));

                return;
            }

            // Selects the executable path for this role. It is switched again later if a main
            // server falls back to standby.
            if (RedundancyHelper.IsRedundancyServer)
                m_sSuitePath = Paths.AppendInstallPath("RedundancyServerLORVOTIX.exe");
            else
                m_sSuitePath = Paths.AppendInstallPath("Suite.exe");

            // The temp folder check asks in a message box, so it runs on Windows only.
            bool tempsCleaned = true;
            // On other platforms tempsCleaned stays true, so a false result can only come from the
            // Windows dialog and stops the start.
            OnWindows(() => tempsCleaned = WPFHelpers.ConfigurationHelper.CleanTemps(true));
            if (!tempsCleaned)
                return;

            bool createdNew = false;

            // The first mutex is requested as initially owned. createdNew is false when another
            // process already has a mutex of that name. That case reports the error, exits with
            // code 3 and clears the field, so this instance never releases a mutex it does not
            // own.
            _singleInstance = new Mutex(true, "FC2D50D3-44E9-4a94-B84A-C32AD9FD2154", out createdNew);

            if (!createdNew)
            {
                HandleErrorByOS(Internationalization.StringTable.Runtime_Error_AlreadyRunning_Msg, "QUAMELIN ValroVo");

                OnWindows(() => Application.Current.Shutdown(3));

                _singleInstance = null;

                return;
            }

            // Blocks until this process owns the second mutex: WaitOne returns true once the other
            // holder releases it. From here on, createdNew means this process still holds
            // _runningSignal. It is cleared when the mutex is released on the standby paths and is
            // passed to MainServer_ApplicationStartup.
            _runningSignal = new Mutex(true, "2B8997F1-23D0-4852-A968-340E2A9304DE", out createdNew);

            while (!createdNew)
                createdNew = _runningSignal.WaitOne();

            Kernel.Security.SecurityHandler.init();

            ConfigSuite.RuntimeConfiguration.Program.IsRuntime = true;

            if (!RedundancyHelper.IsRedundancyServer)
            {
                projectInfo = new Kernel.ProjectInfo.ProjectInfo();

                // Keeps everything up to and including the last '/' and appends the ProjectInfo
                // path. For example, "C:/Proj/App.proj" gives
                // "C:/Proj/ProjectInfo/ProjectInfo.proj". With no '/' at all, LastIndexOf returns
                // -1, the substring is empty and the path becomes relative.
                string projectInfoPath = Paths.Project.Substring(0, Paths.Project.LastIndexOf('/') + 1) + "ProjectInfo/ProjectInfo.proj";

                projectInfo.Open(projectInfoPath);

                Kernel.ProjectInfo.ProjectInfo.Info = projectInfo;

                // A false result is logged and reported as a hash mismatch of the project
                // settings.
                if (!ConfigSuite.ProjectSettings.ProjectSettingsHandler.initProjectSettings(Paths.Project))
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.RedundancyLORVOTIX, Internationalization.StringTable.Error_HashDoesntMatch_DlgMsg);
                    HandleErrorByOS(Internationalization.StringTable.Error_HashDoesntMatch_DlgMsg, Internationalization.StringTable.Error_HashDoesntMatch_DlgTitle);
                }

                // MasterInfo starts with this machine's IP and the redundancy port. If this
                // instance later goes to standby, MasterIP is overwritten with the peer's address.
                RedundancyHelper.MasterInfo = new Kernel.ProjectInfo.MasterInfo(projectInfo, GetLocalIP(), Convert.ToInt32(RedundancyHelper.RedundancyPort));

                if (!isTestContext)
                {
                    OnWindows(() => new MigratorVersionHelper.Migrator(null).CheckVersions());
                }
            }

            // The port, web port and redundancy waits apply only when project settings were
            // loaded.
            if (ProjectSettingsHandler.CurrentProjectSetting != null)
            {
                int? port = ProjectSettingsHandler.Port;

                if (port.HasValue)
                    ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort = ProjectSettingsHandler.Port.Value;

                // The gRPC port is checked after any settings override, so the message shows the
                // port actually in use. Either busy port ends the start before the splash and the
                // servers exist.
                if (IsPortInUse(ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort, false))
                {
                    HandleErrorByOS(string.Format(Internationalization.StringTable.ViewPort_PortAreadyInUse, ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort), Internationalization.StringTable.VXLView_ServerPortFieldName);

                    return;
                }

                if (IsPortInUse(ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort, true))
                {
                    HandleErrorByOS(string.Format(Internationalization.StringTable.WebPort_PortAreadyInUse, ConfigSuite.ProjectSettings.ProjectSettingsHandler.WebPort), Internationalization.StringTable.VXLView_ServerPortFieldName);

                    return;
                }

                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsAppRedundant)
                {
                    // The peer status is read once, with a 10000 argument. When it is Waiting, the
                    // loop sleeps one second per pass until wait_time reaches 5, which pauses
                    // startup for about five seconds.
                    RedundancyHelper.StatusOfServer otherServerStatus = Client.ServerStatus(10000);

                    int wait_time = 0;
                    while (wait_time < 5 && otherServerStatus == RedundancyHelper.StatusOfServer.Waiting)
                    {
                        System.Threading.Thread.Sleep(1000);
                        wait_time++;
                    }
                }
            }

            // The splash window runs on its own STA thread, as WPF windows require. The 50 ms
            // sleep lets that thread start before the first UpdateSplash call.
            threadSplash = new System.Threading.Thread(InitSplash);
            threadSplash.TrySetApartmentState(ApartmentState.STA);
            threadSplash.Start();

            System.Threading.Thread.Sleep(50);

            // Function libraries are checked and compiled before the gRPC server and the engines
            // start.
            FunctionLibrary.FunctionLibraryManager.CheckAndCompile();

            StartGrpcServer();

            // When permissions refuse the start, NumberOfViewers is zeroed and a login dialog is
            // shown on Windows. Permission is then checked again. On Linux loggedIn stays null, so
            // the start is always refused there.
            if (!Kernel.Security.PermissionHandler.CanStartApp())
            {
                UpdateSplash(100, Internationalization.StringTable.RuntimeSplash_Finishing);

                Kernel.ProjectInfo.LicenseInfo.NumberOfViewers = 0;

                // There is no login dialog on Linux, so there loggedIn stays null and the start is
                // refused below.
                bool? loggedIn = null;
                OnWindows(() =>
                {
                    LoginDialog loginDialog = new LoginDialog(null, false, false, null, null, null, "");
                    loginDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    loggedIn = loginDialog.ShowDialog();
                });

                // A refusal exits with code 5, releases the running mutex, closes the splash, and
                // reports and logs the missing privileges.
                if (!(loggedIn.HasValue && loggedIn.Value) || !Kernel.Security.PermissionHandler.CanStartApp())
                {
                    OnWindows(() => Application.Current.Shutdown(5));

                    _runningSignal.ReleaseMutex();

                    CloseSplash();

                    HandleErrorByOS(Internationalization.StringTable.Runtime_Error_InsufficientPrivileges_Msg, Internationalization.StringTable.Runtime_Error_InsufficientPrivileges_Title);

                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, Internationalization.StringTable.Runtime_Error_InsufficientPrivileges_Msg);

                    return;
                }
            }

            // The web API server starts only after the permission check has passed.
            StartWebApiServer();

            // Engine start, stop and application stop requests from AbstractEngine are routed to
            // this manager's handlers.
            AbstractEngine.StartEngine += StartEngineHandler;
            AbstractEngine.StopEngine += StopEngineHandler;
            AbstractEngine.StopApp += StopAppHandler;

            // Alarm changes are watched only when redundancy is in play, either as a redundant
            // application or as the redundancy server.
            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsAppRedundant || RedundancyHelper.IsRedundancyServer)
            {
                //Subscribe to changes in alarms
                GrpcService.Services.AlarmsService.RegisterOnSetEvent(OnSetEvent);
            }

            // Engines are constructed into _engines in this fixed order, which is also the order
            // used for listener registration below. The OPC HDA engine is added without a splash
            // step of its own.
            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Tunneling"));
            _engines.Add(new TunnelingEngine.TunEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "History"));
            _historyEngine = new HistoryEngine.HistoryEngine();
            _engines.Add(_historyEngine);

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Service"));
            _engines.Add(new ScriptEngine.SEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Simulation"));
            _engines.Add(new SimulationEngine.SimEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "OPC Client"));

            _engines.Add(new OPCDAClientEngine.OPCDAEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "OPC UA Client"));

            _engines.Add(new OPCUAClientEngine.OPCUAClientEngine());

            _engines.Add(new OPCHDAClientEngine.OPCHDAEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Driver"));
            _engines.Add(new DriverEngine.DriverEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Database"));
            _engines.Add(new DatabaseEngine.DBEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "VXL"));
            _engines.Add(new VXLEngine.VXLEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Trigger"));
            _engines.Add(new EventsEngine.EvEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Alarms"));
            _alarmEngine = new AlarmsEngine.AEngine();
            _engines.Add(_alarmEngine);

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Report"));
            _engines.Add(new ReportEngine.RepEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Recipe"));
            _engines.Add(new RecipeEngine.RecipeEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Rule Based System"));
            _engines.Add(new RuleBasedSystemEngine.RuleBasedSystemEngine());

            UpdateSplash(5, string.Format(Internationalization.StringTable.RuntimeSplash_StartingEngines, "Rule Based Advanced System"));
            _engines.Add(new RuleBasedSystemAdvancedEngine.RuleBasedSystemAdvancedEngine());

            UpdateSplash(10, Internationalization.StringTable.RuntimeSplash_InitializingTags);

            // Only engines with ListensTagManagerChanges register their ListenerRule. On the main
            // path this happens before TagManager.Init, so the listeners are in place when the
            // tags load.
            foreach (IEngine engine in _engines)
            {
                if (engine.ListensTagManagerChanges)
                {
                    TagManager.AddListener(engine.ListenerRule);
                }
            }

            // The redundancy server path registers master-listener callbacks, sets its paths, icon
            // and timers, checks the license and returns in StandBy. It never reaches
            // TagManager.Init or the license checks below.
            if (RedundancyHelper.IsRedundancyServer)
            {
                UpdateSplash(5, Internationalization.StringTable.RuntimeSplash_LoadingRedundancyServer);

                GrpcService.Services.MasterListenerService.RegisterOnActivateRuntime(ActivateRedundancyRuntime);
                GrpcService.Services.MasterListenerService.UnregisterOnDeactivateRuntime(DeactivateRedundancyRuntime);
                GrpcService.Services.MasterListenerService.RegisterOnProjectSaved(ProjectSaved);
                GrpcService.Services.MasterListenerService.RegisterOnStandBy(OnStandBy);
                GrpcService.Services.MasterListenerService.RegisterStartSecondaryAloneHandler(StartRedundancyAlone);

                RedundancyHelper.RedundancyProjectsPath = SharedRunTimeLibrary.Helpers.RedundancyConfigHelper.RedundancyProjectsPath;

                RedundancyHelper.RedundancyLoggerPath = SharedRunTimeLibrary.Helpers.RedundancyConfigHelper.RedundancyLoggerPath;

                OnWindows(() => Application.Current.Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted));

                OnWindows(CreateIcon);

                // The running mutex is released once this instance is waiting, and createdNew is
                // cleared to record that it is no longer held.
                if (createdNew)
                {
                    _runningSignal.ReleaseMutex();
                    createdNew = false;
                }

                UpdateSplash(99, Internationalization.StringTable.RuntimeSplash_Finishing);

                if (!isTestContext)
                {
                    // Both timers first fire after 500 ms and then every second. The mutex check
                    // runs on Windows only, and neither timer is created in a test context.
                    OnWindows(() => m_timerStop = new System.Threading.Timer(checkOnMutex, null, 500, 1000));

                    m_timerSystemTags = new System.Threading.Timer(timerTagsTime, null, 500, 1000);
                }

                // On Linux the license is checked through LicenseManager, and elsewhere the
                // license information is filled through LicenseApi.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    LicenseControl.LicenseManager.CanRunValroVoRuntime();
                else
                    LicenseApi.FillLicenseInformations();

                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, Internationalization.StringTable.Runtime_Started);

                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, Internationalization.StringTable.RedundancyServer_Started);
                CloseSplash();

                // The server becomes StandBy, and the redundancy status is set to StandBy through
                // the helper that also logs it.
                RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.StandBy;

                RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.StandBy);

                UpdateSplash(100, Internationalization.StringTable.RedundancyServer_Waiting);

                return;
            }

            // The culture is cloned to get a writable copy that can take the project's date and
            // time patterns. For example, DateFormat "dd/MM/yyyy" becomes the ShortDatePattern,
            // and empty settings keep the machine defaults.
            CultureInfo current = System.Threading.Thread.CurrentThread.CurrentCulture.Clone() as CultureInfo;

            if (current != null)
            {
                if (!string.IsNullOrEmpty(ProjectSettingsHandler.DateFormat))
                    current.DateTimeFormat.ShortDatePattern = ProjectSettingsHandler.DateFormat;

                if (!string.IsNullOrEmpty(ProjectSettingsHandler.DateSeparator))
                    current.DateTimeFormat.DateSeparator = ProjectSettingsHandler.DateSeparator;

                if (!string.IsNullOrEmpty(ProjectSettingsHandler.TimeFormat))
                    current.DateTimeFormat.LongTimePattern = ProjectSettingsHandler.TimeFormat;

                // Both UI and formatting cultures change for this thread only.
                Thread.CurrentThread.CurrentUICulture = current;
                Thread.CurrentThread.CurrentCulture = current;
            }

            UpdateSplash(5, Internationalization.StringTable.RuntimeSplash_CheckingLicenseTags);

            // The flag is raised only for the duration of TagManager.Init and lowered right after
            // it.
            Kernel.Security.PermissionHandler.IsInitializingTagManager = true;
            TagManager.Init(false, isTestContext);
            Kernel.Security.PermissionHandler.IsInitializingTagManager = false;

            // System tags are created only when Init did not load a "SystemTags" manager.
            if (TagManager.GetManager("SystemTags", false) == null)
            {
                TagManager.CreateSystemTags();
            }

            // Both license checks fill licenseError by reference, and that text is shown as the
            // failure message.
            string licenseError = "";

            if (!CheckLicense(ref licenseError))
            {
                HandleErrorByOS(licenseError, Internationalization.StringTable.Runtime_Error_LicenseError_Title);
                return;
            }

            if (!CheckLicenseNumberOfTags(ref licenseError))
            {
                HandleErrorByOS(licenseError, Internationalization.StringTable.Runtime_Error_LicenseError_Title);
                return;
            }

            // On an invalid license, Windows users are asked Yes/No. Yes launches
            // LicenseRegister.exe with the project path, if the file exists. The runtime is then
            // killed with a critical error whatever the answer.
            if (!Kernel.License.LicenseApi.CanExecuteQuamelinValroVo())
            {
                bool openLicenseRegister = false;
                OnWindows(() => openLicenseRegister = WPFHelpers.Dialogs.CustomMessageBox.Show(Internationalization.StringTable.License_Invalid, Internationalization.StringTable.Runtime_Error_LicenseError_Title, MessageBoxButton.YesNo) == MessageBoxResult.Yes);
                if (openLicenseRegister)
                {
                    string licenseRegisterPath = Paths.AppendInstallPath("LicenseRegister.exe");

                    if (File.Exists(licenseRegisterPath))
                    {
                        // Quoting keeps a project path with spaces as one argument, for example
                        // "C:/My Proj/App.proj".
                        Process.Start(licenseRegisterPath, "\"" + Paths.Project + "\"");
                    }
                }

                KillRuntime(Internationalization.StringTable.License_NotValid_Anymore, true, MessageSeverity.CriticalError);
                return;
            }

            // A redundancy license cannot run a main server, so the start stops here.
            if (IsRedundancyLicense && !RedundancyHelper.IsRedundancyServer)
            {
                HandleErrorByOS(Internationalization.StringTable.License_Redundancy_Error, Internationalization.StringTable.Runtime_Error_LicenseError_Title);
                return;
            }

            // A Timeout status rechecks the license every 300000 ms (5 min), with the first check
            // also after 5 min. Activated or Trial licenses with an expiry date schedule the check
            // at the expiry moment.
            if (Kernel.License.LicenseApi.LicenseStatus == Kernel.License.LicenseApi.Status.Timeout)
            {
                m_timerLicense = new System.Threading.Timer(CheckLicenseCallback, false, 300000, 300000); //a cada 5 min verificar licensa
            }
            else if (Kernel.License.LicenseApi.LicenseStatus == Kernel.License.LicenseApi.Status.Activated || Kernel.License.LicenseApi.LicenseStatus == Kernel.License.LicenseApi.Status.Trial)
            {
                if (Kernel.License.LicenseApi.ExpirationDate.HasValue)
                {
                    DateTime expirationDate = Kernel.License.LicenseApi.ExpirationDate.Value;
                    TimeSpan untilExpiration = expirationDate.Subtract(DateTime.Now);

                    // A Timer due time in ms cannot exceed int.MaxValue, about 24.8 days. Expiry
                    // in 10 days is 864,000,000 ms, so CheckLicenseCallback fires then and every 5
                    // min after. Expiry in 30 days is 2,592,000,000 ms, so WaitLicenseCallback
                    // fires after int.MaxValue ms instead.
                    if (untilExpiration.TotalMilliseconds > int.MaxValue)
                        m_timerLicense = new System.Threading.Timer(WaitLicenseCallback, true, int.MaxValue, 300000);
                    else
                        m_timerLicense = new System.Threading.Timer(CheckLicenseCallback, true, (int)untilExpiration.TotalMilliseconds, 300000);
                }
            }

            TagsGroupEditor.Util.TagsGroupUtil.PopulateTagsGroupDic();

            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuditEnabled)
            {
                Kernel.Helpers.AuditHelper.TryAddAuditDatabase();
            }

            // Client liveness is checked immediately and then every second.
            m_timerClientsAlive = new System.Threading.Timer(VerifyClientsAlive, null, 0, 1000); //a cada 1 seg iremos verificar se o cliente ta vivo

            UpdateSplash(5, Internationalization.StringTable.RuntimeSplash_LoadingRedundancyServer);

            // The peer status is queried again and stored. It decides the redundancy branch below
            // and whether tag values are sent after startup.
            RedundancyHelper.OtherServerStatus = Client.ServerStatus(10000);

            // For a redundant application, settings changes and dynamic-tag add, clear and remove
            // events are forwarded to the peer.
            if (ProjectSettingsHandler.CurrentProjectSetting != null && ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
            {
                ProjectSettingsHandler.RegisterSendToRedundant(ProjectSetting_SendToRedundant);

                TagManager.RegisterAddDynamicTagToRedundantEvent(AddDynamicTagRedundant);

                TagManager.RegisterClearDynamicTagToRedundantEvent(ClearDynamicTagRedundant);

                TagManager.RegisterRemoveDynamicTagToRedundantEvent(RemoveDynamicTagRedundant);

                // With no peer reachable, this instance runs alone with redundancy verification
                // enabled. If neither configured server IP is local, the settings are flagged as
                // wrong and an error is logged.
                if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.NotAvailable)
                {
                    EnableVerifyRedundancyTime();

                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, Internationalization.StringTable.Redundancy_Failed);

                    List<string> currentIps = Kernel.Helpers.NetworkHelper.GetLocalIpAddresses();

                    if (!currentIps.Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.Server1) && !currentIps.Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.Server2))
                    {
                        ConfigSuite.ProjectSettings.ProjectSettingsHandler.RedundancyWrongIps = true;

                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, Internationalization.StringTable.Redundancy_Error_NoLocalIp);
                    }
                }
                else
                {
                    // The key is the project ID the peer has as master. Guid.Empty means no master
                    // is configured yet, so this instance registers itself, sends the project name
                    // and project, registers again and sets the RedundancyActivated tag.
                    KeyValuePair<Guid, int> master = Client.HasMasterConfigured();

                    Guid LastProjectID = master.Key;

                    if (LastProjectID.CompareTo(Guid.Empty) == 0)
                    {
                        Client.SetMasterServer(projectInfo, Kernel.Helpers.NetworkHelper.GetRedundancyLocalIp(), int.Parse(RedundancyHelper.RedundancyPort));

                        Client.SetProjectName(Paths.ProjectFile);
                        ProjectHelper.SendRedundancyProject();

                        Client.SetMasterServer(projectInfo, Kernel.Helpers.NetworkHelper.GetRedundancyLocalIp(), int.Parse(RedundancyHelper.RedundancyPort));

                        ITag _redundancyOn = TagManager.GetSystemTag("RedundancyActivated");
                        if (_redundancyOn != null)
                        {
                            _redundancyOn.Value.Value = true;
                        }

                        EnableVerifyRedundancyTime();
                    }
                    else if (LastProjectID.CompareTo(projectInfo.ProjectID) != 0)
                    {
                        HandleWindowsRedundancyConfiguration(projectInfo);
                    }
                    else
                    {
                        ITag _redundancyOn = TagManager.GetSystemTag("RedundancyActivated");
                        if (_redundancyOn != null)
                        {
                            _redundancyOn.Value.Value = true;
                        }

                        string mainServer = "";

                        // DefaultMainServer "Server 1" or "Server 2" picks the configured IP. For
                        // any other value mainServer stays "", which is not among the local IPs,
                        // so the standby branch is taken.
                        if (ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "Server 1")
                            mainServer = ProjectSettingsHandler.CurrentProjectSetting.Server1;
                        else if (ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "Server 2")
                            mainServer = ProjectSettingsHandler.CurrentProjectSetting.Server2;

                        List<string> machineIps = Kernel.Helpers.NetworkHelper.GetLocalIpAddresses();

                        // When the default main server is this machine, it runs, switches over
                        // with projectInfo, and is marked as main for the file synchronisation
                        // below.
                        if (machineIps.Contains(mainServer))
                        {
                            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Running;

                            SwitchOver(projectInfo, true);

                            isMainServer = true;

                            EnableVerifyRedundancyTime();
                        }
                        else
                        {
                            // Otherwise this instance becomes the standby redundancy server, and
                            // its master is the other configured server. For example, if Server1
                            // is local, MasterIP becomes Server2. It then registers the
                            // master-listener callbacks, releases the running mutex and returns
                            // without starting the application.
                            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.StandBy;

                            RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.StandBy);

                            RedundancyHelper.IsRedundancyServer = true;

                            RedundancyHelper.MasterInfo.MasterIP = machineIps.Contains(ProjectSettingsHandler.CurrentProjectSetting.Server1) ? ProjectSettingsHandler.CurrentProjectSetting.Server2 : ProjectSettingsHandler.CurrentProjectSetting.Server1;

                            m_sSuitePath = Paths.AppendInstallPath("RedundancyServerLORVOTIX.exe");

                            GrpcService.Services.MasterListenerService.RegisterOnActivateRuntime(ActivateRedundancyRuntime);
                            GrpcService.Services.MasterListenerService.UnregisterOnDeactivateRuntime(DeactivateRedundancyRuntime);
                            GrpcService.Services.MasterListenerService.RegisterOnProjectSaved(ProjectSaved);
                            GrpcService.Services.MasterListenerService.RegisterOnStandBy(OnStandBy);

                            UpdateSplash(100, Internationalization.StringTable.RuntimeSplash_Finishing);

                            OnWindows(() => Application.Current.Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted));

                            OnWindows(CreateIcon);

                            if (createdNew)
                            {
                                _runningSignal.ReleaseMutex();
                                createdNew = false;
                            }

                            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, Internationalization.StringTable.Runtime_Started);

                            SetSystemTags(false, false, true, false);

                            EnableVerifyRedundancyTime();

                            return;
                        }
                    }
                }
            }

            // createdNew tells MainServer_ApplicationStartup whether this process still holds the
            // running mutex.
            UpdateSplash(10, Internationalization.StringTable.RuntimeSplash_StartingApplication);

            MainServer_ApplicationStartup(createdNew, isTestContext, openViewer);

            // Tag values and project settings are pushed only when a peer is available, this
            // instance is not the main server and its status is Running.
            if (RedundancyHelper.OtherServerStatus != RedundancyHelper.StatusOfServer.NotAvailable && !isMainServer && RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Running)
            {
                SendTagValues();

                Client.SendProjectSettings();
            }

            // The main server reads the sizes keyed by name for History, Alarm and Event from the
            // master listener service. It synchronises those history files and then the recipe
            // files, passing false in each call.
            if (isMainServer && !RedundancyHelper.IsRedundancyServer)
            {
                UpdateSplash(5, Internationalization.StringTable.RuntimeSplash_Finishing);

                Dictionary<string, long> historyFiles = GrpcService.Services.MasterListenerService.GetPrioritaryInfo(PrioritaryTypesEnum.History);
                Dictionary<string, long> alarmFiles = GrpcService.Services.MasterListenerService.GetPrioritaryInfo(PrioritaryTypesEnum.Alarm);
                Dictionary<string, long> eventFiles = GrpcService.Services.MasterListenerService.GetPrioritaryInfo(PrioritaryTypesEnum.Event);

                SyncronizeHistoryFiles(projectInfo, historyFiles, false);
                SyncronizeAlarmHistoryFiles(projectInfo, alarmFiles, false);
                SyncronizeEventsHistoryFiles(projectInfo, eventFiles, false);

                List<string> recipeFilesList = RecipeEditor.Utils.RecipeUtil.GetRecipesFilesToSync();

                SyncronizeRecipeFiles(projectInfo, recipeFilesList, false);
            }

            UpdateSplash(100, Internationalization.StringTable.RuntimeSplash_Finishing);

            // Running and Active are set last, after startup and synchronisation
            // finish.
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Running;

            // Marked Active only after startup and every synchronisation step have completed.
            RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.Active);

            CloseSplash();
        }
    }
}
