using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using GraphicsEngine;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Tag;
using Viewer.Splash;

namespace Viewer
{
    /// <summary>
    /// The viewer's connection life: the tray icon and its menu, the connect button, the poll that
    /// watches the runtime and the ping that keeps this viewer in the runtime's list.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// The text of the connect button.
        /// </summary>
        public string ButtonContent
        {
            get { return isConnected ? StringTable.Viewer_Disconnect : StringTable.Viewer_Connect; }
        }

        private void OnConnectButtonClick(object sender, RoutedEventArgs e)
        {
            if (isConnected)
                Disconnect(true);
            else
                Connect(true);
        }

        /// <summary>
        /// Connected means the runtime answers and its services are up.
        /// </summary>
        private bool IsRuntimeLoggedIn()
        {
            return HelpersServiceClients.HasRuntimeConnection();
        }

        private void UpdateConnectionState(bool connected)
        {
            isConnected = connected;
            SetChanged("IsConnectedEnable");
            SetChanged("ButtonContent");
            Dispatcher.Invoke(new Action(ConnectViewer));
            SetKioskMode(connected && ProjectSettingsHandler.KioskMode);
            ShowViewerContent(connected);
        }

        /// <summary>
        /// While connected the screens are in front and the connect window is minimised; it comes
        /// back when the viewer disconnects.
        /// </summary>
        private void ShowViewerContent(bool show)
        {
            Dispatcher.Invoke(new Action(() => WindowState = show ? WindowState.Minimized : WindowState.Normal));
        }

        /// <summary>
        /// In kiosk mode the operator reaches only the screens: no taskbar entry, no tray icon.
        /// </summary>
        private void SetKioskMode(bool kiosk)
        {
            Dispatcher.Invoke(new Action(() => ShowInTaskbar = !kiosk));
            if (trayIcon != null)
                trayIcon.Visible = !kiosk;
        }

        private void UpdateStatusBar()
        {
            if (trayIcon != null)
                trayIcon.Text = isConnected ? StringTable.Viewer_Connected + " " + IP + ":" + Port : StringTable.Viewer_Disconnected;
        }

        private void UpdateMenuState(bool connected)
        {
            UpdateTrayIconMenu(connected);
        }

        private void OpenGraphic(string screen)
        {
            GEngine.openGraphic(screen, true);
        }

        /// <summary>
        /// Reconnects, so that the engine opens the start screen just chosen.
        /// </summary>
        private void RestartApplication()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!Disconnect(true))
                    return;
                Connect(true);
                if (m_graphicsEngine != null)
                    m_graphicsEngine.OpenInitialScreen();
            }));
        }

        private void InitializePreCaching(string description)
        {
            if (splashHelper == null)
                splashHelper = new SplashHelper();
            if (splashHelper.IsRunning)
                splashHelper.UpdateDescription(description);
            else
                splashHelper.Start(description);
        }

        private void OnEngineStarted(string engine)
        {
            foreach (IEngine e in engineList)
                if ((e.EngineName == engine || e.TrueEngineName == engine) && !e.IsRunning)
                    e.Run(EngType.Timed);
        }

        private void OnEngineStopped(string engine)
        {
            foreach (IEngine e in engineList)
                if ((e.EngineName == engine || e.TrueEngineName == engine) && e.IsRunning)
                    e.Stop();
        }

        #region Remote monitoring
        /// <summary>
        /// Pings the runtime every 5 s, which keeps this viewer in its list of connected viewers.
        /// </summary>
        private void InitializeTasks()
        {
            cancellation = new CancellationTokenSource();
            CancellationToken token = cancellation.Token;
            string id = ViewerTagManager.Id.ToString();
            backgroundTask = Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    ViewerTagManager.PingView(id, ipAddress);
                    await Task.Delay(5000, token).ContinueWith(t => { });
                }
            });
        }

        private void StopRemoteMonitoring()
        {
            if (cancellation != null)
                cancellation.Cancel();
            if (backgroundTask != null)
                backgroundTask.Wait(2000);
            ViewerTagManager.RemoveViewer(ViewerTagManager.Id.ToString());
        }

        /// <summary>
        /// Every second: refreshes the indicator; a lost connection opens the connection-lost
        /// window, which closes when the runtime answers again.
        /// </summary>
        private void OnPollTimer(object state)
        {
            // A check still waiting for the runtime's answer is not queued again.
            if (isPending)
                return;
            isPending = true;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    bool wasConnected = isConnected;
                    ConnectViewer();
                    if (wasConnected && !isConnected && !isChildOpen)
                        OpenConnectionLostWindow();
                    else if (isConnected && isChildOpen)
                        CloseWindow();
                }
                finally
                {
                    isPending = false;
                }
            }));
        }

        private void OnConnectionLostWindowClosing(object s, CancelEventArgs e)
        {
            // The operator cannot dismiss it while the connection is still lost.
            e.Cancel = !isConnected && !isShuttingDown;
        }
        #endregion

        #region Tray icon
        private void InitializeTrayIcon()
        {
            trayIcon = new NotifyIcon();
            trayIcon.Text = StringTable.Viewer_Tray_Label;
            trayIcon.Icon = WPFHelpers.Properties.Resources.Quamelin;
            trayIcon.ContextMenuStrip = new ContextMenuStrip();
            trayIcon.DoubleClick += TheViewerAppSelector_RequestApp;
            trayIcon.Visible = true;
            UpdateTrayIconMenu(false);
        }

        /// <summary>
        /// The tray menu: the screens, and once connected the resolution and language menus, then
        /// Close.
        /// </summary>
        private void ApplyTrayIconMenu(ToolStripMenuItem graphicsMenu, bool useInvokeRequired)
        {
            if (trayIcon == null)
                return;
            ContextMenuStrip strip = trayIcon.ContextMenuStrip;
            if (useInvokeRequired && strip.InvokeRequired)
            {
                strip.Invoke(new Action(() => ApplyTrayIconMenu(graphicsMenu, false)));
                return;
            }
            ToolStripItems.Clear();
            if (graphicsMenu != null)
            {
                ToolStripItems.Add(graphicsMenu);
                ToolStripItems.Add(CreateResolutionMenu());
                ToolStripMenuItem languageMenu = BuildLanguageMenu();
                if (languageMenu != null)
                    ToolStripItems.Add(languageMenu);
                ToolStripItems.Add(new ToolStripSeparator());
            }
            ToolStripMenuItem close = new ToolStripMenuItem(StringTable.Runtime_Close);
            close.Click += (s, e) =>
            {
                isShuttingDown = true;
                Dispatcher.BeginInvoke(new Action(() => System.Windows.Application.Current.Shutdown()));
            };
            ToolStripItems.Add(close);
            strip.Items.Clear();
            strip.Items.AddRange(ToolStripItems.ToArray());
        }
        #endregion
    }

    /// <summary>
    /// The tests the menu code passes to its queries.
    /// </summary>
    internal sealed class MenuActions
    {
        public static readonly MenuActions Instance = new MenuActions();

        public bool MatchesLanguage(ToolStripItem item)
        {
            return item.Text == StringTable.Language;
        }
    }
}
