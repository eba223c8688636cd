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
            MasterListenerService.RegisterOnGetDiscrepantHistory(GetDiscrepantHistory);
            MasterListenerService.RegisterOnGetDiscrepantAlarm(GetDiscrepantAlarm);
            MasterListenerService.RegisterOnGetDiscrepantEvent(GetDiscrepantEvent);

            try
            {
                // Binds the engine's native imports up front; any failure is swallowed so startup
                // continues.
                Marshal.PrelinkAll(typeof(OPCUAClientEngine.OPCUAClientEngine));
            }
            catch (Exception)
            {
            }

            // Only communication engines start here; the rest are started in ProjectSaved.
            foreach (IEngine e in _engines)
                if (IsCommunicationEngine(e)) e.Run(EngType.Runtime);

            Program.IsRuntime = true;

            string _processLock = Program._processLock;
            bool aquired = false;

            try
            {
                // Enter with the ref flag so the finally block releases the lock only if it was
                // actually taken.
                Monitor.Enter(_processLock, ref aquired);

                // Kill uaPLUS.Net4.exe 
                try
                {
                    // Every running uaPLUS process is killed before a new one starts; a failed
                    // kill is ignored and the loop stops at that process.
                    Process[] processesForflie = Process.GetProcessesByName("uaPLUS");
                    Process[] procesesList = processesForflie;
                    for (int i = 0; i < procesesList.Length; i++)
                    {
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

            if (ProjectSettingsHandler.UseOPCUA)
            {
                string exePath = "";
                exePath = Paths.FormPath(Paths.InstallPath, "uaPLUS.Net4.exe");
                // A missing executable ends startup here, so the Runtime_Started log entry is not
                // written.
                if (!File.Exists(exePath))
                {
                    CustomMessageBox.Show(string.Format(StringTable.uaPlusError, exePath));
                    return;
                }

                ProcessStartInfo start = new ProcessStartInfo(exePath);
                start.WindowStyle = ProcessWindowStyle.Hidden;
                // ProcessStartInfo has no initial FileName, so UseShellExecute is set explicitly;
                // with shell execute, window style governs the window, not CreateNoWindow.
                start.UseShellExecute = true;
                start.CreateNoWindow = true;

                // The same lock as the kill step keeps the kill and the start from interleaving
                // with other holders of _processLock.
                lock (_processLock)
                {
                    Process process = new Process();
                    process.StartInfo = start;
                    process.Start();
                }
            }

            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Runtime, StringTable.Runtime_Started);
        }

        private bool IsCommunicationEngine(IEngine engine)
        {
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
        /// async void, so callers cannot await it and an exception here is not observed by them.
        /// After Task.Yield the loop still blocks its thread with Thread.Sleep.
        /// </summary>
        private async void CheckAllEnginesStartedAsync()
        {
            bool allEnginesStarted = false;
            await Task.Yield();
            // Loops until every engine reports Started; with an empty engine list it ends after
            // one pass. An engine that never starts keeps this running forever.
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

                // Published on every pass, so the flag reads false until the last engine starts.
                AbstractEngine.AllEnginesStarted = allEnginesStarted;
                Thread.Sleep(10);
            }
            UpdateSplash(0, "All engines have been started.");
        }

        /// <summary>
        /// Blocking form of the check above; the caller's thread waits until every engine has
        /// started.
        /// </summary>
        private void CheckAllEnginesStarted()
        {
            bool allEnginesStarted = false;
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
                Thread.Sleep(10);
            }
            UpdateSplash(0, "All engines have been started.");
        }

        public void ProjectSaved()
        {
            EnableVerifyRedundancyTime();

            // The flag is raised only around TagManager.Init; if Init throws, it stays true.
            PermissionHandler.IsInitializingTagManager = true;

            TagManager.Init(false, true);

            PermissionHandler.IsInitializingTagManager = false;

            TagPickerFeeder.Instance.AddTagsToTagsPickerFeeder(TagManager.Managers, null, null);
            TagPicker.CanCreateNewTag += TagPicker_CanCreateNewTag;

            // The load handler is registered and the unload handler removed, so redundancy
            // activation now loads history.
            MasterListenerService.RegisterOnActivateRedundancy(LoadRedundancyHistory);

            MasterListenerService.UnregisterOnActivateRedundancy(UnloadRedundancyHistory);

            // Starts the engines that are not communication engines, the complement of the
            // failover set.
            foreach (IEngine o in _engines)
                if (!IsCommunicationEngine(o))
                {
                    o.Run(EngType.Runtime);
                }

            WebApiServer.FinalizeWebApiServer();

            SetSystemTags(false, true, false, false);
        }
    }
}
