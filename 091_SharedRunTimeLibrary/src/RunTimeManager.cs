/*
 * Covers the runtime's startup sequence, full process shutdown, timed forced garbage collection
 * and logging of unhandled exceptions. Startup registers discrepancy callbacks with the master
 * listener and pauses the named engines. It then runs each engine's post-run step and optionally
 * starts the OPC servers and the web API server. Only after that does it unpause the engines,
 * release the running mutex if it was owned, start the system tag timer and mark the server
 * active. Shutdown logs an optional message, calls Application_Exit and ends the process.
 */
using Editors.Controls;
using GrpcService.Services;
using Kernel;
using Kernel.AppClient;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.ProjectInfo;
using Kernel.Security;
using Kernel.Tag;
using ConfigSuite;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using LicenseControl;
using RuleBasedSystemAdvancedEngine;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Runtime.CompilerServices;
using WebAppServerApi;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        /// <summary>
        /// Finaliza o runtime por completo
        /// </summary>
        void KillRuntime(string message, bool closeSplash, ConfigSuite.ProjectSettings.LogLevel.MessageSeverity severity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error)
        {
            System.Threading.Thread.Sleep(0500);

            // A null or empty message only skips logging; shutdown still proceeds.
            if (!string.IsNullOrEmpty(message))
            {
                RuntimeLogger.Log(severity, RuntimeSource.SharedRuntimeLibrary, message);
            }

            Application_Exit();

            System.Threading.Thread.Sleep(0500);

            // The exit code is 0 whatever severity was passed, so the code alone does not show why
            // the runtime stopped.
            Environment.Exit(0);
        }

        void GarbageCollectorTimer(object param)
        {
            // Each call forces a full collection; the timer state argument is ignored.
            GC.Collect();
        }

       

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only Exception instances are logged, as Critical; any other thrown object is passed
            // over silently. Logging here does not stop the process from terminating.
            if (e.ExceptionObject is Exception)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Critical, RuntimeSource.SharedRuntimeLibrary, (Exception)e.ExceptionObject);
                return;
            }
        }

        /// <summary>
        /// Inicializa o runtime por completo
        /// </summary>

        void MainServer_ApplicationStartup(bool owned, bool isTestContext = false, bool openViewer = true)
        {
            MasterListenerService.RegisterOnGetDiscrepantHistory(GetDiscrepantHistory);
            MasterListenerService.RegisterOnGetDiscrepantAlarm(GetDiscrepantAlarm);
            MasterListenerService.RegisterOnGetDiscrepantEvent(GetDiscrepantEvent);

            PermissionHandler.IsInitializingTagManager = false;
            TagPickerFeeder.Instance.AddTagsToTagsPickerFeeder(TagManager.Managers, null, null);

            #region Initializing Engines
            // Engines are held paused by name while their post-run steps and the servers start,
            // until AbstractEngine.Unpause below. PI is paused only when it is installed.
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
            #endregion

            TagPickerFeeder.Instance.AddTagsToTagsPickerFeeder(TagManager.Managers, null, null);

            // System tags start in the inactive, non-serving state and are switched to active and
            // serving once the tag timer is running.
            SetSystemTags(ActivateServer: false, ServerRestarted: false, OwnerMaster: false, serving: false);

            foreach (IEngine item in _engines)
            {
                item.Run(EngType._PostRun);
            }

            CheckAllEnginesStartedAsync();

            if (ProjectSettingsHandler.AutomaticOPCServerInit)
            {
                StartPhiOPCServer();
            }

            WebApiServer.InitWebApiServer();

            AbstractEngine.Unpause();

            // owned is a by-value parameter, so clearing it affects only this call's local copy,
            // not the caller.
            if (owned)
            {
                _runningSignal.ReleaseMutex();
                owned = false;
            }

            lock (Program._processLock)
            {
                try
                {
                    // Every running process named uaPLUS is killed under the shared process lock.
                    // Any error from enumerating or killing is swallowed so startup continues.
                    Process[] uaProcesses = Process.GetProcessesByName("uaPLUS");
                    if (uaProcesses.Length > 0)
                    {
                        foreach (Process uaProcess in uaProcesses)
                        {
                            uaProcess.Kill();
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

            // timerTagsTime first fires after 500 ms and then every 1000 ms. Storing the timer in
            // m_timerSystemTags keeps it reachable.
            m_timerSystemTags = new Timer(new TimerCallback(timerTagsTime), null, 500, 1000);

            SetSystemTags(ActivateServer: true, ServerRestarted: false, OwnerMaster: false, serving: true);

            RedundancyHelper.MasterInfo = new MasterInfo(projectInfo, Kernel.Helpers.NetworkHelper.GetRedundancyLocalIp(), Convert.ToInt32(RedundancyHelper.RedundancyPort));

            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Normal, RuntimeSource.SharedRuntimeLibrary, StringTable.Runtime_Started);

            // The viewer opens only outside a test context, when requested, and on Windows.
            if (!isTestContext && openViewer)
            {
                if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    OpenViewer();
                }
            }
        }

        private static void StartPhiOPCServer()
        {
            //Start PHi OPC server
            Thread oThreadPhi = new Thread(new ThreadStart(StartPhiOPCServerThread));
            // The new thread is a foreground thread, so startup does not wait for it, and it can
            // keep the process alive until StartPhiOPCServerThread returns.
            oThreadPhi.Start();
        }

    }
}
