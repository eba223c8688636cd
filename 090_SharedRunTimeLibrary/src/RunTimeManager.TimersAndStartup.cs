/*
 * Handles periodic license checks, forced runtime shutdowns, a garbage-collection timer, crash
 * logging and the main server startup sequence. CheckLicenseCallback re-checks the license on each
 * tick and allows a few failed checks before it calls LicenseShutDown. On Windows, LicenseShutDown
 * shows the licence-invalid UI; on other platforms it calls KillRuntime, which logs, runs
 * Application_Exit and ends the process. MainServer_ApplicationStartup pauses named engines,
 * starts every engine in _engines and brings up the servers before unpausing. It then releases the
 * running mutex if this call owned it, and starts the mutex and system-tag timers.
 */
using WPFHelpers;
using Kernel.AppClient;
using Kernel.License;
using Kernel.ProjectInfo;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Kernel;
using GrpcService.Services;
using Kernel.Engine;
using Kernel.Messages;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using System.Runtime.InteropServices;
using MigratorVersionHelper;
using LicenseControl;
using ConfigSuite;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors.Controls;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        #region Methods

        #region Timers
        #region CheckLicense

        /// <summary>
        /// The state object's text decides a forced shutdown: only text that bool.TryParse reads as
        /// true triggers it, and null or any other text leaves shutDown false.
        /// </summary>
        public void CheckLicenseCallback(object sender)
        {
            bool shutDown = false;
            if (sender != null)
            {
                bool.TryParse(sender.ToString(), out shutDown);
            }

            if (shutDown)
            {
                LicenseShutDown();

                //timer may be null
                if (m_timerLicense != null)
                {
                    m_timerLicense.Dispose();
                    m_timerLicense = null;
                }
            }

            // The status is set to Ok so the new check decides it, and the old value is kept so a
            // failed check inside the grace count can put it back.
            LicenseApi.Status previousStatus = LicenseApi.LicenseStatus;
            LicenseApi.LicenseStatus = LicenseApi.Status.Ok;

            // The cache is cleared so the check below reads the license again instead of reusing
            // an earlier answer.
            LicenseApi.ResetCache();

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                LicenseManager.CheckLicenseWaiting();
            }
            else
            {
                LicenseApi.CheckLicenseWaiting();
            }

            // Both the execute right and the version check must pass; a pass clears the failure
            // count.
            if (LicenseApi.CanExecuteQuamelinValroVo() && LicenseApi.CheckLicenseVersion())
            {
                licenseCheckTries = 0;
                return;
            }

            // Grace count: the counter goes 0→1 on the first failure and 3→4 on the fourth, each
            // time restoring the previous status. The fifth failure in a row reaches
            // LicenseShutDown, and the counter is not cleared there.
            if (licenseCheckTries < 4)
            {
                LicenseApi.LicenseStatus = previousStatus;
                licenseCheckTries++;
                return;
            }

            LicenseShutDown();
        }

        /// <summary>
        /// The licence-invalid UI must run on the WPF dispatcher thread; Invoke blocks the timer
        /// thread until it returns. The Linux runtime has no such UI and ends at once.
        /// </summary>
        private void LicenseShutDown()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                OnWindows(() => System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowLicenseInvalid)));
            else
                KillRuntime(StringTable.License_NotValid_Anymore, false, MessageSeverity.CriticalError);
        }

        /// <summary>
        /// The timer argument is ignored; the process is always ended with the license-changed
        /// message at CriticalError severity.
        /// </summary>
        public void KillRuntimeCallback(object sender)
        {
            KillRuntime(StringTable.Runtime_License_Changed, false, MessageSeverity.CriticalError);
        }

        /// <summary>
        /// Blocks its thread for 120 minutes in total. After the first warning it sleeps 119 × 60 ×
        /// 1000 = 7,140,000 ms, logs the one-minute warning, then sleeps 60,000 ms before ending
        /// the runtime.
        /// </summary>
        private void KillRuntimeAfter2hoursThread()
        {

            int i = 120;
            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.SharedRuntimeLibrary, string.Format(StringTable.LicenseEngineeringOrFirstTrial_Runtime_Warning, i));

            Thread.Sleep((i - 1) * 60 * 1000);

            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.SharedRuntimeLibrary, StringTable.LicenseEngineeringOrFirstTrial_Runtime_OneMinute);

            Thread.Sleep(60 * 1000);
            KillRuntime(string.Format(StringTable.LicenseEngineeringOrFirstTrial_Runtime_Shutdown, i), false, MessageSeverity.Error);
        }

        /// <summary>
        /// The steps run in order: optional splash close, a 500 ms pause, a log entry only for a
        /// non-empty message, Application_Exit, another 500 ms, then Environment.Exit with code 0
        /// whatever the severity. Environment.Exit does not return.
        /// </summary>
        private void KillRuntime(string message = "", bool closeSplash = false, MessageSeverity severity = MessageSeverity.Error)
        {
            if (closeSplash)
            {
                CloseSplash();
            }

            Thread.Sleep(500);

            if (!string.IsNullOrEmpty(message))
            {
                RuntimeLogger.Log(severity, RuntimeSource.SharedRuntimeLibrary, message);
            }

            Application_Exit();

            Thread.Sleep(500);

            Environment.Exit(0);
        }
        #endregion
        #region GarbageCollector

        /// <summary>
        /// Timer callback; param is unused, and each tick forces a full blocking collection.
        /// </summary>
        void GarbageCollectorTimer(object param)
        {
            GC.Collect();
        }
        #endregion
        #endregion

        #region ExceptionHandler

        /// <summary>
        /// ShowDialog blocks the calling thread until the crash window closes.
        /// </summary>
        private void AppCrashWindowExecute(MessageData msg)
        {
            new AppCrashWindow(msg, AppCrashWindow.CrashAppName.RuntimeManager).ShowDialog();
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed object and need not be an Exception; such values are
            // dropped without a log entry.
            if (!(e.ExceptionObject is Exception))
            {
                return;
            }

            RuntimeLogger.Log(MessageSeverity.CriticalError, RuntimeSource.SharedRuntimeLibrary, (Exception)e.ExceptionObject);
        }
        #endregion

        private void MainServer_ApplicationStartup(bool owned, bool isTestContext = false, bool openViewer = true)
        {
            // Registers the callbacks the master listener service uses to answer discrepancy
            // requests for history, alarms and events.
            MasterListenerService.RegisterOnGetDiscrepantHistory(GetDiscrepantHistory);

            MasterListenerService.RegisterOnGetDiscrepantAlarm(GetDiscrepantAlarm);
            MasterListenerService.RegisterOnGetDiscrepantEvent(GetDiscrepantEvent);

            PermissionHandler.IsInitializingTagManager = false;
            TagPickerFeeder.Instance.AddTagsToTagsPickerFeeder(Kernel.Tag.TagManager.Managers);


            // This subscription is repeated below, so the handler is attached twice and runs
            // twice per event.
            OnWindows(() => TagPicker.CanCreateNewTag += TagPicker_CanCreateNewTag);

            // Engines are paused by name before Run so they do no work until
            // AbstractEngine.Unpause; PI is paused only when it is installed.
            AbstractEngine.Pause("Trigger");
            AbstractEngine.Pause("Tunneling");
            AbstractEngine.Pause("History");
            AbstractEngine.Pause("OPC Client");
            if (ConfigHelper.HasPIInstalled)
            {
                AbstractEngine.Pause("PI");
            }

            AbstractEngine.Pause("Driver");
            AbstractEngine.Pause("Database");
            AbstractEngine.Pause("Alarms");
            AbstractEngine.Pause("Report");

            TagPickerFeeder.Instance.AddTagsToTagsPickerFeeder(Kernel.Tag.TagManager.Managers);

            OnWindows(() => TagPicker.CanCreateNewTag += TagPicker_CanCreateNewTag);


            // System tags are first set with all four flags false, before any engine runs; they
            // are set again with other flags once the timers exist.
            SetSystemTags(false, false, false, false);

            foreach (IEngine eng in _engines)
            {
                eng.Run(EngType.Threaded);
            }

            // The returned task is not awaited, so startup goes on while the engines are checked.
            CheckAllEnginesStartedAsync();

            if (ProjectSettingsHandler.AutomaticOPCServerInit)
            {
                StartPhiOPCServer();
            }

            WebAppServerApi.WebApiServer.InitWebApiServer();

            // Unpausing comes after the OPC server start and web API setup, so paused engines
            // resume only after both have been started.
            AbstractEngine.Unpause();

            OnWindows(() => System.Windows.Application.Current.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted);

            OnWindows(CreateIcon);

            // The mutex is released only if this call acquired it; setting owned to false changes
            // only the local parameter.
            if (owned)
            {
                _runningSignal.ReleaseMutex();
                owned = false;
            }

            // Under the shared process lock, every running process named uaPLUS is killed, and any
            // exception from listing or killing is ignored.
            lock (ConfigSuite.RuntimeConfiguration.Program._processLock)
            {
                try
                {
                    Process[] processes = Process.GetProcessesByName("uaPLUS");
                    if (processes.Length != 0)
                    {
                        foreach (Process process in processes)
                        {
                            process.Kill();
                        }
                    }
                }
                catch
                {
                }
            }

            if (ProjectSettingsHandler.UseOPCUA)
            {
                NSPlugin.SVOpcUAServer.Init();

            }

            // Test contexts skip the mutex polling timer and the background work. The background
            // work is queued at ApplicationIdle, so it runs after the dispatcher's higher-priority
            // pending work.
            if (!isTestContext)
            {
                // checkOnMutex first fires after 500 ms and then every 1000 ms.
                OnWindows(() => m_timerStop = new System.Threading.Timer(checkOnMutex, null, 500, 1000));

                OnWindows(() => System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(StartBackgroundWork), System.Windows.Threading.DispatcherPriority.ApplicationIdle, Array.Empty<object>()));
            }

            // Unlike the mutex timer, the system-tag timer starts on every platform and in test
            // contexts, on the same 500 ms / 1000 ms schedule.
            m_timerSystemTags = new System.Threading.Timer(timerTagsTime, null, 500, 1000);

            SetSystemTags(true, false, false, true);

            RedundancyHelper.MasterInfo = new MasterInfo(projectInfo, NetworkHelper.GetRedundancyLocalIp(), Convert.ToInt32(RedundancyHelper.RedundancyPort));

            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.SharedRuntimeLibrary, StringTable.Runtime_Started);

            // The viewer opens only outside test contexts, when openViewer is true and the
            // platform is Windows.
            if (!isTestContext && openViewer && RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                OpenViewer();
            }
        }

        private static void StartPhiOPCServer()
        {
            // A new thread is used so startup does not wait for the OPC server. The thread is a
            // foreground thread by default, so it keeps the process alive while it runs.
            new System.Threading.Thread(StartPhiOPCServerThread).Start();
        }
        #endregion
    }

}
