/*
 * Pre-caches graphic windows while a separate splash process is showing, and tears down a live
 * viewer connection. PreCacheWindows walks a map from key to repeat count and asks the graphics
 * engine to cache each key that many times. It waits for each caching call while pumping UI
 * events, and stops once the splash process is no longer alive. Disconnect holds a non-blocking
 * lock on the window during teardown: it unsubscribes tags, stops monitoring and engines, closes
 * service clients through CloseClients, and resets connection and kiosk state.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using ConfigSuite.ProjectSettings.LogLevel;
using Editors;
using Editors.Controls;
using GraphicsEngine;
using Kernel;
using Kernel.AppClient;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Security;
using Kernel.Tag;
using LanguageEditor;
using Viewer.Splash;
using Internationalization = ConfigSuite.Internationalization;

namespace Viewer
{

#nullable enable

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : INotifyPropertyChanged
    {
        private void PreCacheWindows(System.Diagnostics.Process splashScreenWindow)
        {
            var preCacheWindows = Graphics.Helpers.CacheWindowsHelper.GetPreCacheWindows();

            // A null or empty map shows no pre-caching progress and caches nothing.
            if (preCacheWindows != null && preCacheWindows.Count > 0)
            {
                InitializePreCaching(Internationalization.StringTable.Viewer_Splash_InitPreCaching);

                var maximum = preCacheWindows.Count;
                var progress = 0;
                var ms = 50;
                foreach (var keyValuePair in preCacheWindows)
                {
                    var key = keyValuePair.Key;
                    var description = String.Format(Internationalization.StringTable.PreCaching_Starting, key);
                    // Progress starts at zero and only advances after a key finishes, so with
                    // three keys the first shows " (1/3)".
                    var title = " (" + (progress + 1) + "/" + maximum + ")";

                    splashHelper.UpdateDescription(description + title);

                    if (!IsProcessAlive(splashScreenWindow))
                    {
                        break;
                    }

                    // The value is how many times to cache this key; zero or less skips caching
                    // but still posts the ending message.
                    for (var count = 0; count < keyValuePair.Value; count++)
                    {
                        GEngine.cacheGraphic(key);

                        // Polls every 50 ms; DoEvents keeps the window processing messages while
                        // it waits.
                        while (!GEngine.cacheFinished(key))
                        {
                            WPFHelpers.WPFHelper.DoEvents();

                            Thread.Sleep(ms);

                            if (!IsProcessAlive(splashScreenWindow))
                            {
                                // Returns instead of breaking, so a closed splash mid-cache
                                // abandons every remaining key, not just this one.
                                return;
                            }
                        }
                    }

                    description = String.Format(Internationalization.StringTable.PreCaching_Ending, key);

                    splashHelper.UpdateDescription(description + title);

                    if (!IsProcessAlive(splashScreenWindow))
                    {
                        break;
                    }

                    progress++;
                }
            }
        }

        /// <summary>
        /// Closes each service client helper in a fixed order; Disconnect calls it before closing
        /// the gRPC channel.
        /// </summary>
        private void CloseClients()
        {
            HelpersServiceClients.Close();

            Paths.FinalizeClient();

            EngineClientHelper.Close();

            HistoryClientHelper.Close();

            RecipeClientHelper.Close();

            ReportsClientHelper.Close();

            RunServiceClientHelper.Close();

            DriversClientHelper.Close();
        }

#nullable restore

        public bool Disconnect(bool runtimeRunning = true)
        {
            // TryEnter does not wait, so a call made while another thread holds the lock returns
            // false at once and does no teardown.
            if (!Monitor.TryEnter(this))
            {
                return false;
            }

            try
            {
                ViewerTagManager.Disconnecting();

                CloseSplash();

                Graphics.Helpers.CacheWindowsHelper.ClearCachedWindows();

                // When the runtime is not running, tags are not unsubscribed, the cancellation
                // source is cancelled instead of stopping remote monitoring, and no disconnect
                // entry is logged.
                if (runtimeRunning)
                {
                    ViewerTagManager.UnsubscribeAll();
                }

                HelpersServiceClients.CloseCheckProjectSettingsChanged();
                LoggerServiceClientHelper.CloseCheckLoggerInfoChanged();

                if (runtimeRunning)
                {
                    StopRemoteMonitoring();
                }
                else
                {
                    cancellation.Cancel();
                }

                if (pollTimer != null)
                {
                    pollTimer.Dispose();

                    pollTimer = null;
                }

                LanguageEditor.LanguageEditor.ResetLanguageDocument();

                RStream.ClearImagesCache();

                Paths.FinalizeCacheThread();

                // Invoke runs the control reset on the dispatcher thread and blocks until it
                // completes.
                Dispatcher.Invoke(new Action(ResetConnectionControls));

                isConnected = false;
                SetChanged("IsConnectedEnable");
                SetChanged("ButtonContent");

                UpdateCursor(true);

                AbstractEngine.StartEngine -= OnEngineStarted;
                AbstractEngine.StopEngine -= OnEngineStopped;

                if (engineList != null)
                {
                    // Stops engines from the front, removing each only after its Stop returns,
                    // then drops the list.
                    while (engineList.Count > 0)
                    {
                        engineList[0].Stop();
                        engineList.RemoveAt(0);
                    }
                }
                engineList = null;

                if (runtimeRunning)
                {
                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Viewer, string.Format(Internationalization.StringTable.RemoteViewer_Disconnected, NetworkHelper.LocalMachineName, NetworkHelper.LocalIPAddress, Port));
                }

                ConfigSuite.RuntimeConfiguration.Program.IsRuntime = false;
                ConfigSuite.RuntimeConfiguration.Program.IsRemote = false;

                TagPicker.CanCreateNewTag -= TagsPickerFeeder_CanCreateNewTagWithDialog;
                // Removing a handler that is no longer attached leaves a C# event unchanged, so
                // repeating these lines is harmless.
                AbstractEngine.StartEngine -= OnEngineStarted;
                AbstractEngine.StopEngine -= OnEngineStopped;

                ConfigSuite.ProjectSettings.ProjectSettingsHandler.CloseProjectSettings(false);

                ViewerTagManager.StopRemote(runtimeRunning);

                TagManager.FinalizeDummyTag();

                TagPickerFeeder.Dispose();

                CloseClients();

                GrpcCertificateHelper.CloseGrpcChannel();

                SecurityHandler.EnableTaskManager(true);
                SecurityHandler.EnableTaskSwitch(true);

                SetKioskMode(false);

                m_graphicsEngine = null;

                ShowViewerContent(false);

                return true;
            }
            catch (Exception)
            {
                // Any exception during teardown makes the call return false; the finally block
                // still runs.
                extraArgument = null;

                return false;
            }
            finally
            {
                extraArgument = null;

                UpdateCursor(false);

                // Reached only after a successful TryEnter, because the early return sits outside
                // the try, so the lock is always released.
                Monitor.Exit(this);
            }
        }
    }
}
