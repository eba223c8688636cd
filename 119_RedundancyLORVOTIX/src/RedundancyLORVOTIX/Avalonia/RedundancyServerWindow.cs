/*
 * Drives a redundancy server window by polling a shared server status once per second and
 * mirroring it in the UI. After the window opens, OnWindowOpened waits until ClientLocal reports a
 * connection and then calls RefreshRedundancyState on every tick. That method maps serverStatus to
 * an indicator colour and to LocalRedundancyStatus. It writes status-change log lines, reports the
 * state to the master, and locks or unlocks the project, log and port inputs. QueryServerStatus
 * reads the status through ClientLocal behind a non-blocking lock and falls back to the cached
 * serverStatus value.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using Kernel;
using Kernel.Helpers;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using ConfigSuite.Internationalization;
using Kernel.AppClient;

namespace RedundancyLORVOTIX.Avalonia
{
    public partial class RedundancyServerWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The indicator ellipse's fill doubles as a record of the last state applied, so logging
        /// and input changes happen once per transition rather than on every one-second tick; any
        /// exception ends the refresh silently and the next tick retries.
        /// </summary>
        private void RefreshRedundancyState()
        {
            try
            {
                // NotAvailable and StandBy both count as stopped for this window.
                if (serverStatus == RedundancyHelper.StatusOfServer.NotAvailable || serverStatus == RedundancyHelper.StatusOfServer.StandBy)
                {
                    // Drops the reference to a runtime process that has already ended, even when
                    // the indicator is already red.
                    if (runtimeProcess != null && runtimeProcess.HasExited)
                    {
                        runtimeProcess = null;
                    }
                    // This identity check works because the same static Brushes.Red instance is
                    // assigned below, so a second tick in a stopped state returns here without
                    // logging again.
                    if (EllipseFlag.Fill == Brushes.Red)
                    {
                        return;
                    }
                    EllipseFlag.Fill = Brushes.Red;
                    // For example, going from Active to StandBy logs the version-conflict line, an
                    // Active-to-Stopped change line and the stopped message; a window that was
                    // already Stopped logs nothing.
                    if (LocalRedundancyStatus != RedundancyHelper.StatusOfRedundancy.Stopped)
                    {
                        if (serverStatus == RedundancyHelper.StatusOfServer.StandBy)
                        {
                            SendLog(StringTable.RedundancyServer_VersionConflit);
                        }
                        SendLog(string.Format(StringTable.RedundancyServer_StatusChange,
                                RedundancyHelper.Localize(LocalRedundancyStatus.ToString()),
                                RedundancyHelper.Localize(RedundancyHelper.StatusOfRedundancy.Stopped.ToString())));
                        SendLog(StringTable.RedundancyServer_Stopped);
                    }
                    LocalRedundancyStatus = RedundancyHelper.StatusOfRedundancy.Stopped;
                    // Once stopped, the project, log folder and port fields become editable again
                    // and the toggle offers Run.
                    SetProjectLocked(false);
                    ProjectPathBox.IsEnabled = true;
                    ChangeProjectFolderButton.IsEnabled = true;
                    LogPathTextBox.IsEnabled = true;
                    ChangeLoggerFolderButton.IsEnabled = true;
                    RedundancyPortBox.IsEnabled = true;
                    RunStopToggle.Content = StringTable.RedundancyServer_btnRun;
                    return;
                }

                ClientLocal.HasMasterConfigured();
                switch (serverStatus)
                {
                    case RedundancyHelper.StatusOfServer.Waiting:
                        if (EllipseFlag.Fill == Brushes.Blue)
                        {
                            return;
                        }
                        EllipseFlag.Fill = Brushes.Blue;
                        if (LocalRedundancyStatus != RedundancyHelper.StatusOfRedundancy.Waiting)
                        {
                            SendLog(string.Format(StringTable.RedundancyServer_StatusChange,
                                    RedundancyHelper.Localize(LocalRedundancyStatus.ToString()),
                                    RedundancyHelper.Localize(RedundancyHelper.StatusOfRedundancy.Waiting.ToString())));
                        }
                        LocalRedundancyStatus = RedundancyHelper.StatusOfRedundancy.Waiting;
                        var status = ClientLocal.GetRunningProjectInfo();
                        // In Waiting, the master is updated only on the tick where the colour
                        // changes to blue.
                        UpdateOnMaster(LocalRedundancyStatus, status);
                        SetProjectLocked(true);
                        ProjectPathBox.IsEnabled = false;
                        ChangeProjectFolderButton.IsEnabled = false;
                        LogPathTextBox.IsEnabled = false;
                        ChangeLoggerFolderButton.IsEnabled = false;
                        RedundancyPortBox.IsEnabled = false;
                        RunStopToggle.Content = StringTable.RedundancyServer_btnStop;
                        break;
                    case RedundancyHelper.StatusOfServer.Running:
                        // Unlike Waiting, Running reports Active and the project info before the
                        // colour check, so the master is updated on every tick, even when nothing
                        // has changed.
                        var info = ClientLocal.GetRunningProjectInfo();
                        UpdateOnMaster(RedundancyHelper.StatusOfRedundancy.Active, info);
                        if (EllipseFlag.Fill == Brushes.LightGreen)
                        {
                            return;
                        }
                        EllipseFlag.Fill = Brushes.LightGreen;
                        if (LocalRedundancyStatus != RedundancyHelper.StatusOfRedundancy.Active)
                        {
                            SendLog(string.Format(StringTable.RedundancyServer_StatusChange,
                                    RedundancyHelper.Localize(LocalRedundancyStatus.ToString()),
                                    RedundancyHelper.Localize(RedundancyHelper.StatusOfRedundancy.Active.ToString())));
                        }
                        LocalRedundancyStatus = RedundancyHelper.StatusOfRedundancy.Active;
                        SetProjectLocked(true);
                        ProjectPathBox.IsEnabled = false;
                        ChangeProjectFolderButton.IsEnabled = false;
                        LogPathTextBox.IsEnabled = false;
                        ChangeLoggerFolderButton.IsEnabled = false;
                        RedundancyPortBox.IsEnabled = false;
                        RunStopToggle.Content = StringTable.RedundancyServer_btnStop;
                        break;
                    // NotConfigured is shown in yellow and treated locally as Stopped, with the
                    // inputs unlocked.
                    case RedundancyHelper.StatusOfServer.NotConfigured:
                        if (EllipseFlag.Fill == Brushes.Yellow)
                        {
                            return;
                        }
                        EllipseFlag.Fill = Brushes.Yellow;
                        if (LocalRedundancyStatus != RedundancyHelper.StatusOfRedundancy.Stopped)
                        {
                            SendLog(string.Format(StringTable.RedundancyServer_StatusChange,
                                    RedundancyHelper.Localize(LocalRedundancyStatus.ToString()),
                                    RedundancyHelper.Localize(RedundancyHelper.StatusOfRedundancy.Stopped.ToString())));
                        }
                        LocalRedundancyStatus = RedundancyHelper.StatusOfRedundancy.Stopped;
                        SetProjectLocked(false);
                        ProjectPathBox.IsEnabled = true;
                        ChangeProjectFolderButton.IsEnabled = true;
                        LogPathTextBox.IsEnabled = true;
                        ChangeLoggerFolderButton.IsEnabled = true;
                        RedundancyPortBox.IsEnabled = true;
                        RunStopToggle.Content = StringTable.RedundancyServer_btnStop;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only waits one second and returns; its name is also the lock key used by
        /// QueryServerStatus.
        /// </summary>
        private async void GetServerStatus(object param)
        {
            await Task.Delay(1000);
        }

        /// <summary>
        /// nameof yields a compile-time constant string, and identical literals are interned, so
        /// every caller locks the same object.
        /// </summary>
        static RedundancyHelper.StatusOfServer QueryServerStatus()
        {
            // TryEnter does not block: if another caller holds the lock, the last cached
            // serverStatus is returned instead of waiting.
            if (!Monitor.TryEnter(nameof(GetServerStatus)))
            {
                return serverStatus;
            }
            try
            {
                // The finally block releases the lock even if this call throws.
                return ClientLocal.ServerStatus(5000d);
            }
            finally
            {
                Monitor.Exit(nameof(GetServerStatus));
            }
        }

        /// <summary>
        /// Window events arrive on the UI thread, so each await resumes there and
        /// RefreshRedundancyState may touch the controls.
        /// </summary>
        private async void OnWindowOpened(object o, RoutedEventArgs a)
        {
            // Polls the connection once per second; no refresh happens until ClientLocal is
            // connected.
            while (!ClientLocal.Connected)
            {
                await Task.Delay(1000);
            }
            // This loop runs for the lifetime of the handler, one refresh per second.
            while (true)
            {
                await Task.Delay(1000);
                RefreshRedundancyState();
            }
        }
    }
}
