/*
 * Connects the viewer window to a runtime, step by step. It shows optional splash progress, checks
 * the connection and the runtime login, and loads the license serial. It then initializes tags and
 * checks the viewer license count. Finally it starts the graphics engine, logs the connection,
 * starts polling and precaches windows. Connect runs these steps in a fixed order and returns
 * early whenever a check fails or the given runtime process has exited. The helpers share the
 * splashHelper field: updates and closing do nothing when no splash exists, and IsProcessAlive
 * closes the splash before reporting a dead process.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Threading;

using Kernel.Engine;
using Kernel.Security;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.AppClient;
using Kernel.Clients;
using Kernel.ProjectInfo;

using ConfigSuite.ProjectSettings;
using ConfigSuite.Configuration;
using ConfigSuite.RuntimeConfiguration;
using ConfigSuite.Internationalization;

using WPFHelpers;
using WPFHelpers.Dialogs;
using Editors.Controls;

using GraphicsEngine;

using Viewer.Splash;
using ConfigSuite.Security;
using Kernel.Messages;

namespace Viewer
{
    public partial class MainWindow 
    {
        #region UI events
        /// <summary>
        /// Passing a null rtProcess disables the exit checks, because IsProcessAlive treats null as
        /// alive; showSplash false instead closes a splash still running from an earlier call.
        /// </summary>
        public void Connect(bool showSplash = false, Process rtProcess = null)
        {
            try
            {
                if (showSplash)
                {
                    splashHelper = new SplashHelper();
                    splashHelper.Start(StringTable.Viewer_Splash_InitConnection);
                }
                else
                {
                    CloseSplash();
                }

                ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort = Port;

                //Try connect
                UpdateSplashDescription(StringTable.Viewer_Splash_TryConnecting);

                #region trying to connect?
                Exception exception;
                exception = Kernel.Clients.TagsClientEngine.CanConnectError();
                // A connection error is ignored when redundancy info is non-empty, so Connect goes
                // on to the login check as if the connection had succeeded.
                if (exception != null && string.IsNullOrEmpty(RedundancyHelper.GetRedundancyInfo()))
                {
                    UpdateSplashDescription(StringTable.Viewer_Splash_ErrorOnConnection);
                    CloseSplash();
                    // With no process named "RunTime" running, Connect returns silently, with no
                    // dump file and no message box.
                    if (Process.GetProcessesByName("RunTime").Length == 0)
                        return;

                    Kernel.Helpers.Logger.LogDumpFile(exception, "TagsClientEngine.CanConnect");
                    string errMsg = exception.Message;
                    // Long messages are shortened for the dialog: a 400-character message holding
                    // ", DebugException=\"" at index 120 keeps its first 120 characters plus
                    // "[...]"; without that marker it keeps the first 275 characters plus "[...]".
                    if (errMsg.Length > 275)
                    {
                        if (errMsg.Contains(", DebugException=\""))
                            errMsg = errMsg.Substring(0, errMsg.IndexOf(", DebugException=\""));
                        else
                            errMsg = errMsg.Substring(0, 275);
                        errMsg = errMsg + "[...]";
                    }
                    
                    CustomMessageBox.Show(string.Format(StringTable.Viewer_FailedConnectionError, errMsg));
                    return;
                }
                #endregion

                #region is logged in?
                if (IsRuntimeLoggedIn())
                {
                    UpdateSplashDescription(StringTable.Viewer_Splash_RuntimeConnected);
                    if (SaveConfiguration)
                    {
                        // The configuration is saved only while the watched runtime process is
                        // still running.
                        if (!IsProcessAlive(rtProcess)) return;
                        UpdateSplashDescription(StringTable.Viewer_Splash_SaveIpPort);
                        UpdateViewerConfiguration();
                    }
                }
                #endregion
                else
                {
                    UpdateSplashDescription(StringTable.Viewer_FailedConnection);
                    CloseSplash();
                    return;
                }

                //Updates the graphics cursor to wait 
                UpdateCursor(true);

                #region check licence
                LicenseInfo.LicenseSerialNumber = HelpersServiceClients.GetLicenseSerialNumber();
                #endregion

                // The abort flag is cleared before the tasks and engines below are started.
                ConfigSuite.RuntimeConfiguration.Program.AbortAllGraphicsThreads = false;
                if (!IsProcessAlive(rtProcess)) return;

                InitializeTasks();

                AbstractEngine.StartEngine += 
                    OnEngineStarted;
                AbstractEngine.StopEngine +=
                    OnEngineStopped;

                ConfigSuite.RuntimeConfiguration.Program.IsRuntime = true;
                ConfigSuite.RuntimeConfiguration.Program.IsRemote = true;

                //Add the viewer dummy tag
                TagManager.CreateDummyTag();

                PermissionHandler.IsInitializingTagManager = true;
                UpdateSplashDescription(StringTable.Viewer_Splash_InitTagManager);
                if (!IsProcessAlive(rtProcess)) return;
                ViewerTagManager.Init(TagEventType.Asynchronous);
                PermissionHandler.IsInitializingTagManager = false;

                #region check license
                PermissionHandler.IsSecurityOff(true);
                // Security is switched off before the viewer count check; when the check fails,
                // the viewer disconnects and Connect stops here.
                if (!ViewerTagManager.CheckNumberOfViewers())
                {
                    CustomMessageBox.Show(StringTable.Runtime_license_error_viewers, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                    Disconnect(true);
                    return;
                }
                #endregion

                //Add the Manager's tags to the Editors TagPicker
                TagPickerFeeder.Instance.AddTagsToTagsPickerFeeder(TagManager.Managers, null, null);
                TagPicker.CanCreateNewTag += TagsPickerFeeder_CanCreateNewTagWithDialog;

                //**** INITIALIZE EXECUTION ENGINES
                AbstractEngine.Pause("Graphics");

                //Initialize graphics
                UpdateSplashDescription(StringTable.Viewer_Splash_InitGraphicsEngine);
                if (!IsProcessAlive(rtProcess)) return;

                //*** INITIALIZE GRAPHICS
                m_graphicsEngine = new GEngine();
                // Graphics engines from earlier connects are stopped and dropped so only the new
                // one runs.
                if (engineList == null)
                    engineList = new List<IEngine>();
                else
                    for (int i = engineList.Count - 1; i >= 0; i--)
                        if (engineList[i] is GEngine)
                        {
                            // Each old graphics engine is stopped before it is removed from the
                            // list, walking backwards so RemoveAt does not shift entries still to
                            // be visited.
                            engineList[i].Stop();
                            engineList.RemoveAt(i);
                        }
                engineList.Add(m_graphicsEngine);
                // Every engine in the list is run, including non-graphics engines kept from
                // earlier connects.
                foreach (var engine in engineList)
                    engine.Run(EngType.Timed);

                // Releases the pause taken before the graphics engine was created, so engines
                // start executing only after the list is complete.
                AbstractEngine.Unpause();

                string info = string.Format(StringTable.RemoteViewer_Connected, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Port);
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.Viewer, info);

                #region update the project settings
                HelpersServiceClients.CheckProjectSettingsChanged();
                #endregion

                #region logger
                Kernel.AppClient.LoggerServiceClientHelper.CheckLoggerInfoChanged();
                #endregion

                UpdateConnectionState(true);

                //************** FINISH RUN
                //Updates the graphics cursor to arrow
                UpdateCursor(false);
                // Blocks the calling thread for one second before reading the tag manager's
                // connection state.
                Thread.Sleep(1000);

                isConnected = Kernel.Tag.ViewerTagManager.IsConnected;

                // The monitor timer is disposed when a connection is made; the poll timer is
                // created only once, firing immediately and then every 1000 ms.
                if (monitorTimer != null)
                {
                    monitorTimer.Dispose();
                    monitorTimer = null;
                }
                if (pollTimer == null)
                    pollTimer = new Timer(OnPollTimer, null, 0, 1000);

                GEngine.UpdateEditDoActionComponents();
                GEngine.UpdateReadOnlyObjects();
                UpdateMenuState(true);
                UpdateStatusBar();

                if (!IsProcessAlive(rtProcess)) return;
                // Windows are precached only after the final process check, and the splash closes
                // last.
                PreCacheWindows(rtProcess);
                CloseSplash();
            }
            catch (Exception e)
            {
                // Any failure shows its message on the splash for three seconds, then is logged at
                // Info severity instead of being rethrown.
                UpdateSplashDescription(e.Message);
                Thread.Sleep(3000);
                CloseSplash();
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.Viewer, string.Format(StringTable.Viewer_Connect_Exception, e.Message));
            }
        }
        #endregion

        #region auxiliary methods
        private void UpdateSplashDescription(string e)
        {
            if (splashHelper != null)
                splashHelper.UpdateDescription(e);
        }       
        private void CloseSplash()
        {
            if (splashHelper != null)
            {
                // The reference is cleared only when the splash is running; a helper that is not
                // running stays assigned and keeps receiving description updates.
                if (splashHelper.IsRunning)
                {
                    splashHelper.Close();
                    splashHelper = null;
                }
            }
        }

        /// <summary>
        /// A null process means nothing is watched and counts as alive; an exited process closes
        /// the splash so the early return leaves no splash open.
        /// </summary>
        private bool IsProcessAlive(Process p)
        {
            if (p == null)
                return true;

            if (!p.HasExited)
                return true;

            CloseSplash();
            return false;
        }

        #endregion
    }
}
