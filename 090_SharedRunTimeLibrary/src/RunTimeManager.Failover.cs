/*
 * Runs the startup path for this runtime instance in a failover setup. FailoverApplicationStartup
 * registers discrepancy callbacks with the master listener, starts only the communication engines,
 * kills any running "uaPLUS" processes and, when OPC UA is enabled, relaunches the helper
 * executable under a shared lock. ProjectSaved reloads tags, rewires the redundancy callbacks and
 * starts every engine that IsCommunicationEngine rejects. Between the two methods, each engine in
 * _engines is run once. CheckAllEnginesStarted blocks until every engine reports Started.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

using Kernel.Engine;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Security;

using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using Program = ConfigSuite.RuntimeConfiguration.Program;

using GrpcService.Services;
using WebAppServerApi;
using Editors.Controls;
using WPFHelpers.Dialogs;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        #region Failover

        private void FailoverApplicationStartup()
        {
            // Lets the master listener pull discrepant history, alarm and event data from this
            // instance.
            MasterListenerService.RegisterOnGetDiscrepantHistory(GetDiscrepantHistory);
            MasterListenerService.RegisterOnGetDiscrepantAlarm(GetDiscrepantAlarm);
            MasterListenerService.RegisterOnGetDiscrepantEvent(GetDiscrepantEvent);

            try
            {
                // Resolves the OPC UA client engine's native entry points up front; any exception
                // is ignored so startup continues.
                Marshal.PrelinkAll(typeof(OPCUAClientEngine.OPCUAClientEngine));
            }
            catch (Exception)
            {
            }

            // The non-communication engines are started later, in ProjectSaved.
            foreach (IEngine e in _engines)
                if (IsCommunicationEngine(e)) e.Run(EngType.Threaded);

            Program.IsRuntime = true;

            string _processLock = Program._processLock;
            bool aquired = false;

            try
            {
                // The ref flag becomes true only if the lock was actually taken, so the finally
                // block releases it only in that case. The same string object also guards the
                // launch below.
                Monitor.Enter(_processLock, ref aquired);

                // Kill uaPLUS.Net4.exe 
                try
                {
                    Process[] processesForflie = Process.GetProcessesByName("uaPLUS");
                    Process[] procesesList = processesForflie;
                    for (int i = 0; i < procesesList.Length; i++)
                    {
                        // Every process with that name is killed; errors such as a process already
                        // exiting are ignored.
                        procesesList[i].Kill();
                    }
                }
                catch
                {
                }
            }
            finally
            {
                if (aquired)
                    Monitor.Exit(_processLock);
            }

            // With OPC UA disabled, nothing is launched and control goes straight to the log
            // entry.
            if (ProjectSettingsHandler.UseOPCUA)
            {
                string exePath = "";
                exePath = Paths.FormPath(Paths.InstallPath, "uaPLUS.Net4.exe");
                if (!File.Exists(exePath))
                {
                    HandleErrorByOS(string.Format(StringTable.uaPlusError, exePath), "QUAMELIN ValroVo");
                    // Returning here also skips the Runtime_Started log entry.
                    return;
                }

                ProcessStartInfo start = new ProcessStartInfo(exePath);
                start.WindowStyle = ProcessWindowStyle.Hidden;
                start.UseShellExecute = true;
                start.CreateNoWindow = true;

                // Holding the same lock as the kill step keeps the launch from overlapping other
                // code that holds _processLock.
                lock (_processLock)
                {
                    Process process = new Process();
                    process.StartInfo = start;
                    process.Start();
                }
            }

            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, StringTable.Runtime_Started);
        }

        private bool IsCommunicationEngine(IEngine engine)
        {
            // Uses runtime type checks, so subclasses of these six engine types also count as
            // communication engines.
            if ((engine is DriverEngine.DriverEngine)
                || engine is SimulationEngine.SimEngine
                || engine is DatabaseEngine.DBEngine
                || engine is VXLEngine.VXLEngine
                || engine is OPCDAClientEngine.OPCDAEngine
                || engine is OPCUAClientEngine.OPCUAClientEngine)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion Failover

        /// <summary>
        /// Blocking check: the caller's thread waits until every engine has started.
        /// </summary>
        private void CheckAllEnginesStarted()
        {
            bool allEnginesStarted = false;
            // Rescans all engines each pass and resets the flag to true, so one engine that is not
            // yet started sends the loop around again.
            while (!allEnginesStarted)
            {
                allEnginesStarted = true;
                foreach (IEngine engine in _engines)
                {
                    if (!engine.Started)
                    {
                        allEnginesStarted = false;
                        break;
                    }
                }

                AbstractEngine.AllEnginesStarted = allEnginesStarted;
                // There is no timeout: if an engine never starts, the caller stays blocked here.
                Thread.Sleep(10);
            }
            UpdateSplash(0, "All engines have been started.");
        }

        public void ProjectSaved()
        {
            EnableVerifyRedundancyTime();

            // The flag is raised only for the duration of TagManager.Init.
            PermissionHandler.IsInitializingTagManager = true;

            TagManager.Init(false, true);

            PermissionHandler.IsInitializingTagManager = false;

            TagPickerFeeder.Instance.AddTagsToTagsPickerFeeder(TagManager.Managers, null, null);
            OnWindows(() => TagPicker.CanCreateNewTag += TagPicker_CanCreateNewTag);

            // LoadRedundancyHistory is added to the activate-redundancy callbacks, and
            // UnloadRedundancyHistory is removed from them.
            MasterListenerService.RegisterOnActivateRedundancy(LoadRedundancyHistory);

            MasterListenerService.UnregisterOnActivateRedundancy(UnloadRedundancyHistory);

            // Starts the engines that FailoverApplicationStartup skipped.
            foreach (IEngine o in _engines)
                if (!IsCommunicationEngine(o))
                {
                    o.Run(EngType.Threaded);
                }

            WebApiServer.FinalizeWebApiServer();

            SetSystemTags(false, true, false, false);
        }
    }
}
