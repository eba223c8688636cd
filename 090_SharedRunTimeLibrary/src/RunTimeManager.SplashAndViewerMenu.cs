/*
 * Handles the runtime's splash closing, license-loss shutdown, startup of background work, menu
 * and viewer requests, and clock cleanup. Both viewer handlers go to OpenViewer, and the shutdown
 * request and license loss both end in KillRuntime. Engine checks and the worker_DoWork handler
 * run off the calling thread.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.AppClient;
using Kernel.Engine;
using Kernel.Messages;
using Kernel.Security;
using LicenseControl;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using WPFHelpers;
using WPFHelpers.Dialogs;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.MessageBox;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        #region Methods

        #region Splash Management
        private void CloseSplash2()
        {
            splashScreen.DialogResult = true;
            splashScreen.Close();
        }

        private void ShowLicenseInvalid()
        {
            // The timer fires KillRuntimeCallback after 60 seconds and every 60 seconds after
            // that, so shutdown is still triggered while the message box stays open.
            new System.Threading.Timer(KillRuntimeCallback, null, 60000, 60000);
            CustomMessageBox.Show(StringTable.License_NotValid_Anymore, "QUAMELIN ValroVo", MessageBoxButton.OK, MessageBoxImage.Warning);

            KillRuntime(StringTable.Runtime_License_Changed);
        }

        private void StartBackgroundWork()
        {
            // PerformanceInfo is initialized before the worker starts, so it is ready before
            // worker_DoWork begins.
            PerformanceInfo.Initialize();

            var worker = new BackgroundWorker();
            worker.DoWork += worker_DoWork;
            worker.RunWorkerAsync();
        }
        #endregion

        #region MenuItem
        private void HandleOpenViewerClick(object sender, EventArgs ev)
        {
            OpenViewer();
        }

        private void HandleOpenViewerRequest(object sender, EventArgs ev)
        {
            OpenViewer();
        }

        private void OnShutdownRequested(object sender, EventArgs ev)
        {
            // Without the permission the request is ignored and the runtime keeps running.
            if (PermissionHandler.CanShutdownApp())
                KillRuntime();
        }
        #endregion


        #endregion

        #region Helpers
        private void CheckEnginesInBackground()
        {
            CheckAllEnginesStarted();
        }

        private async void CheckAllEnginesStartedAsync()
        {
            // Task.Run moves CheckAllEnginesStarted onto a thread-pool thread so the caller is not
            // blocked while engines are checked.
            await Task.Run(CheckEnginesInBackground);
        }

        private void DisposeClock()
        {
            // The null check and reset make repeated calls harmless; the log entry is written
            // either way.
            if (Clock != null)
            {
                Clock.Dispose();
                Clock = null;
            }

            Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, StringTable.SystemResourceMsg);
        }
        #endregion

    }
}
