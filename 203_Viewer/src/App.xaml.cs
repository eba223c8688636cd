/*
 * Runs the viewer's WPF application. The constructor fixes the UI culture and hooks an assembly
 * resolver. Application_Startup checks run permission, reads launch arguments, builds and shows
 * the main window, optionally binds to a running "Runtime" process, and starts two thread-pool
 * timers. The one-second timer ends the process when that runtime exits or Program.StopViewer is
 * set; otherwise it refreshes viewer tags and enforces inactivity logoff. Stop and disconnect
 * requests arrive through SVApplications events, and CloseApplication and the Exit handler both
 * release timers and handlers through Cleanup.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using ConfigSuite.Security;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using Kernel.Messages;
using ZentaDex.Libs;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using WPFHelpers.Utils;
using GraphicsEngine;
using System.IO;
using WPFHelpers;
using static Kernel.Helpers.Logger;

namespace Viewer
{    
    public partial class App : Application
    {
        MainWindow m_mainWindow;
        /// <summary>
        /// Set only in p2p mode; while it stays null the tick never checks for an exited runtime,
        /// and Connect receives null.
        /// </summary>
        Process runtime;
        private Timer m_graphicsThread;
        private Timer m_gcThread;
        private bool p2p;
        private bool operatorDesktop;
        /// <summary>
        /// Lets only one GraphicsThreadTick body run at a time; a tick that cannot take it is
        /// skipped.
        /// </summary>
        private object m_threadLockObject;
        /// <summary>
        /// Sets the culture before any window exists, so StringTable lookups and formatting use the
        /// configured language from the first screen.
        /// </summary>
        public App()
        {
            m_threadLockObject = new object();
            AssemblyLoadContext.Default.Resolving += Resolving;
            System.Globalization.CultureInfo culture = InternationalizationHelper.GetCulture();
            StringTable.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
        }
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (!Kernel.Helpers.ProcessHelper.HasPermissionToRun(e.Args))
                return;
            // Only a third argument is read. "true" or "false" sets p2p and leaves operatorDesktop
            // false. Any other text leaves p2p false, and operatorDesktop is true only for exactly
            // "redundancy".
            if (e.Args.Length > 2)
            {
                if (!bool.TryParse(e.Args[2], out p2p))
                    operatorDesktop = e.Args[2] == "redundancy";
            }
            m_mainWindow = new MainWindow(p2p, operatorDesktop);
            SVApplications.StopViewerEvent += new SVApplications.StopViewerHandler(OnStopViewer);
            SVApplications.DisconnectViewerEvent += new SVApplications.DisconnectViewerHandler(OnDisconnectViewer);
            // The screens' texts and SVApplications' language calls are answered by the project's
            // language document; registered before any screen subscribes to a language change.
            LanguageEditor.LanguageRuntime.RegisterHandlers();
            ConfigurationHelper.SetWindowImage(m_mainWindow, "Viewer");
            Program.IsViewer = true;
            m_mainWindow.InitializeIPsAndPort(e);
            // If no process named "Runtime" exists, the viewer shuts down before the window is
            // shown; if several exist, the first returned is used.
            if (p2p)
            {
                Process[] processesByName = Process.GetProcessesByName("Runtime");
                if (processesByName.Length == 0)
                {
                    Shutdown();
                    return;
                }
                runtime = processesByName.First();
            }
            ProjectSettingsHandler.AuxScalingModifierHeight = 0;
            ProjectSettingsHandler.AuxScalingModifierWidth = 0;
            // Forces a full garbage collection every five seconds, starting five seconds after
            // startup.
            m_gcThread = new Timer(CollectGarbage, null, 5000, 5000);
            m_mainWindow.Show();
            // Without arguments the window opens unconnected.
            if (e.Args.Length != 0)
                m_mainWindow.Connect(true, runtime);
            m_mainWindow.Activate();
            m_mainWindow.Focus();
            // Setting Topmost and clearing it again raises the window above others without leaving
            // it pinned on top.
            m_mainWindow.Topmost = true;
            m_mainWindow.Topmost = false;
            // A due time of 0 runs the first tick at once; later ticks run every second on
            // thread-pool threads.
            m_graphicsThread = new Timer(GraphicsThreadTick, null, 0, 1000);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(Events.currentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Kernel.Helpers.Logger.RegisterOnAppCrash(new Kernel.Helpers.Logger.AppCrashEventHandler(OnAppCrash));
            if (m_mainWindow.m_graphicsEngine != null)
                m_mainWindow.m_graphicsEngine.OpenInitialScreen();
        }
        /// <summary>
        /// Looks for the missing assembly as "&lt;Name&gt;.dll" in the install folder, so "Foo"
        /// maps to InstallPath\Foo.dll. Any load failure returns null and lets the load fail as it
        /// would without this handler.
        /// </summary>
        private Assembly Resolving(AssemblyLoadContext context, AssemblyName assemblyName)
        {
            Assembly result = null;
            try
            {
                string assemblyPath = Path.Combine(Paths.InstallPath, assemblyName.Name + ".dll");
                if (assemblyPath != null)
                    result = context.LoadFromAssemblyPath(assemblyPath);
            }
            catch
            {
                return null;
            }
            return result;
        }
        private void CollectGarbage(object state)
        {
            GC.Collect();
        }
        /// <summary>
        /// The exit checks come before the connection check, so they also end the process while
        /// disconnected.
        /// </summary>
        private void GraphicsThreadTick(object state)
        {
            if (runtime != null && runtime.HasExited)
            {
                CloseApplication(close: true);
                return;
            }
            if (Program.StopViewer)
            {
                CloseApplication(close: true);
                return;
            }
            if (!m_mainWindow.IsConnected)
                return;
            if (!Monitor.TryEnter(m_threadLockObject))
                return;
            try
            {
                ViewerTagManager.UpdateViewerTags();
                // Logoff is considered only when the logged-in user differs from the default user
                // and the inactivity check on the last interaction returns false.
                if (SecurityHandler.DefaultUser != null && SecurityHandler.CurrentUser != null
                    && SecurityHandler.DefaultUser.Login != SecurityHandler.CurrentUser.Login
                    && !SecurityHelper.CheckInativeTimeLogoff(ViewerTagManager.LastUserInteraction))
                {
                    string message = string.Format(StringTable.Security_Logout_InactiveTime, SecurityHandler.CurrentUser.Name);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Security, message);
                    GraphicsEngine.GEngine.NeedLogoffIdleTime();
                }
            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(m_threadLockObject);
            }
        }
        /// <summary>
        /// Always passes close: true to Cleanup, so the main window is not disconnected, then ends
        /// the process with exit code 0 through Environment.Exit.
        /// </summary>
        private void CloseApplication(bool close)
        {
            Cleanup(close: true);
            Environment.Exit(0);
        }
        private void OnAppCrash(MessageData e)
        {
            AppCrashWindow appCrashWindow = new AppCrashWindow(e, AppCrashWindow.CrashAppName.Viewer);
            appCrashWindow.ShowDialog();
        }
        /// <summary>
        /// Logged only while connected; otherwise the exception is not recorded here.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception && m_mainWindow != null && m_mainWindow.IsConnected)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Viewer, (Exception)e.ExceptionObject);
            }
        }
        /// <summary>
        /// Uses close: false, so unlike CloseApplication it also disconnects the main window.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            Cleanup(close: false);
        }
        /// <summary>
        /// Unsubscribing with a freshly created delegate works because delegates with the same
        /// target and method compare equal. With close set to true, the method returns after
        /// DisposeIcon and skips Disconnect.
        /// </summary>
        private void Cleanup(bool close)
        {
            // Set first so graphics threads see the abort flag before timers and handlers are
            // released.
            Program.AbortAllGraphicsThreads = true;
            if (m_graphicsThread != null)
            {
                m_graphicsThread.Dispose();
            }
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Events.currentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Logger.UnregisterOnAppCrash(OnAppCrash);
            if (runtime != null)
            {
                runtime.Dispose();
            }
            if (m_gcThread != null)
            {
                m_gcThread.Dispose();
            }
            if (m_mainWindow == null)
                return;
            m_mainWindow.DisposeIcon();
            if (close)
                return;
            m_mainWindow.Disconnect(m_mainWindow.IsConnected);
        }
        /// <summary>
        /// Reports MainWindow.Disconnect's result to the caller, telling it the runtime is still
        /// running.
        /// </summary>
        private bool OnDisconnectViewer()
        {
            return m_mainWindow.Disconnect(runtimeRunning: true);
        }
        /// <summary>
        /// Schedules shutdown only when the disconnect succeeds. BeginInvoke queues
        /// CloseAndShutdown on the dispatcher rather than running it inside this handler. Any
        /// exception reports false.
        /// </summary>
        private bool OnStopViewer()
        {
            bool result;
            try
            {
                bool disconnected = m_mainWindow.Disconnect(runtimeRunning: false);
                if (disconnected)
                    base.Dispatcher.BeginInvoke(new Action(CloseAndShutdown));
                result = disconnected;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Does not mark the exception handled; it is only logged, and only while connected.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (m_mainWindow != null && m_mainWindow.IsConnected)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Viewer, e.Exception);
            }
        }
        /// <summary>
        /// Unhooks the same handlers as Cleanup, then Shutdown ends the WPF application normally.
        /// </summary>
        private void CloseAndShutdown()
        {
            m_mainWindow.Close();
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Events.currentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Logger.UnregisterOnAppCrash(OnAppCrash);
            Shutdown();
        }
    }
}
