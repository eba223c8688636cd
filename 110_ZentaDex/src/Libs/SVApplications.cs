/*
 * Exposes static, script-callable functions that launch external programs and start, stop or
 * restart named engines, plus two events for viewer stop and disconnect requests. Run and the
 * three engine functions first check PermissionHandler.IsReadOnly and do nothing when it is true.
 * Each engine function then takes one of three routes. When ViewerTagManager.IsRunning is false,
 * it calls AbstractEngine in-process and turns any exception into a logged false. When it is true
 * and the name is "GRAPHICS" and Viewer.exe exists under the install path, it acts on the viewer
 * directly. Otherwise EngineClientHelper decides the result.
 */
using Kernel;             
using Kernel.Engine;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Messages;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using ConfigSuite.ProjectSettings;
using Kernel.Security;
using Kernel.Tag;

namespace ZentaDex.Libs
{
    /// <summary>
    /// Contains functions related to the running process.
    /// </summary>
    [PhiSystemLibrary]
    public abstract partial class SVApplications
    {
        /// <summary>
        /// Backing delegate for StopViewerEvent. It is null while there are no subscribers, and it
        /// is only replaced as a whole by the accessors below.
        /// </summary>
        private static StopViewerHandler StopViewerCallback;
        private static DisconnectViewerHandler DisconnectViewerCallback;

        /// <summary>
        /// Occurs when the user requests the viewer to stop.
        /// </summary>
        public static event StopViewerHandler StopViewerEvent
        {
            // Lock-free add: read the current delegate, build a new combined one, and let
            // CompareExchange install it only if the field still holds what was read. If another
            // thread changed it meanwhile, the returned value differs and the loop retries with
            // it, so concurrent subscriptions are never lost.
            add
            {
                StopViewerHandler stopViewerEvent;
                StopViewerHandler stopViewerEvent2 = StopViewerCallback;
                do
                {
                    stopViewerEvent = stopViewerEvent2;
                    StopViewerHandler value2 = (StopViewerHandler)Delegate.Combine(stopViewerEvent, value);
                    stopViewerEvent2 = Interlocked.CompareExchange(ref StopViewerCallback, value2, stopViewerEvent);
                }
                while ((object)stopViewerEvent2 != stopViewerEvent);
            }
            // Mirrors add with Delegate.Remove. If value is not subscribed, Remove returns the
            // same delegate and the swap succeeds with no change. Removing the last handler leaves
            // the field null.
            remove
            {
                StopViewerHandler stopViewerEvent;
                StopViewerHandler stopViewerEvent2 = StopViewerCallback;
                do
                {
                    stopViewerEvent = stopViewerEvent2;
                    StopViewerHandler value2 = (StopViewerHandler)Delegate.Remove(stopViewerEvent, value);
                    stopViewerEvent2 = Interlocked.CompareExchange(ref StopViewerCallback, value2, stopViewerEvent);
                }
                while ((object)stopViewerEvent2 != stopViewerEvent);
            }
        }

        /// <summary>
        /// Occurs when the user requests the viewer to disconnect.
        /// </summary>
        public static event DisconnectViewerHandler DisconnectViewerEvent
        {
            // Same compare-and-swap retry as StopViewerEvent, applied to DisconnectViewerCallback.
            add
            {
                DisconnectViewerHandler disconnectViewerEvent;
                DisconnectViewerHandler disconnectViewerEvent2 = DisconnectViewerCallback;
                do
                {
                    disconnectViewerEvent = disconnectViewerEvent2;
                    DisconnectViewerHandler value2 = (DisconnectViewerHandler)Delegate.Combine(disconnectViewerEvent, value);
                    disconnectViewerEvent2 = Interlocked.CompareExchange(ref DisconnectViewerCallback, value2, disconnectViewerEvent);
                }
                while ((object)disconnectViewerEvent2 != disconnectViewerEvent);
            }
            // Same lock-free removal. Unsubscribing a handler that was never added is a no-op.
            remove
            {
                DisconnectViewerHandler disconnectViewerEvent;
                DisconnectViewerHandler disconnectViewerEvent2 = DisconnectViewerCallback;
                do
                {
                    disconnectViewerEvent = disconnectViewerEvent2;
                    DisconnectViewerHandler value2 = (DisconnectViewerHandler)Delegate.Remove(disconnectViewerEvent, value);
                    disconnectViewerEvent2 = Interlocked.CompareExchange(ref DisconnectViewerCallback, value2, disconnectViewerEvent);
                }
                while ((object)disconnectViewerEvent2 != disconnectViewerEvent);
            }
        }

        public static void DisableSave()
        {

        }

        public static void EnableSave()
        {            

        }
        /// <summary>
        /// Starts the project named path
        /// </summary>
        /// <param name="path">the project to run.</param>

        [PhiFunctionComments("void Run(string path)", "PHIFunctionLibrary_PHIApplication_Run1")]
        public static void Run(string path)
        {
            // In read-only mode the call returns silently. UseShellExecute lets path name anything
            // the shell can open, not only an executable.
            if (!PermissionHandler.IsReadOnly()) 
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true, CreateNoWindow = true });
        }

        /// <summary>
        /// Starts the project as named path with the specified parameters
        /// </summary>
        /// <param name="path">the project to run.</param>
        /// <param name="parameters">The parameters to use when running the project.</param>
        [PhiFunctionComments("void Run(string path, string parameters)", "PHIFunctionLibrary_PHIApplication_Run2")]
        public static void Run(string path, string parameters)
        {
            // Read-only mode returns without logging, so callers cannot tell the launch was
            // skipped.
            if (PermissionHandler.IsReadOnly())
                return;

            Process application = new Process();
            application.StartInfo = new ProcessStartInfo(path) { UseShellExecute = true, CreateNoWindow = true };
            // Parameters go as one raw string, and the launched program splits it into arguments
            // itself.
            application.StartInfo.Arguments = parameters;
            application.Start();
        }

        /// <summary>
        /// Start the specified engine
        /// </summary>
        /// <returns>true if the engine is started. False otherwise.</returns>
        /// <param name="engine">The engine to start.</param>
        [PhiFunctionComments("bool StartEngine(string engine)", "PHIFunctionLibrary_PHIApplication_StartEngine")]
        public static bool StartEngine(string engine)
        {
            // Read-only mode reports false without trying any route.
            if (PermissionHandler.IsReadOnly())
                return false;
            // With IsRunning false, every name, "GRAPHICS" included, goes to AbstractEngine, and
            // the Viewer.exe branch below is never reached.
            if (!ViewerTagManager.IsRunning)
            {
                try
                {
                    // True here only means OnStartEngine returned without throwing.
                    AbstractEngine.OnStartEngine(engine);
                    return true;
                }
                catch (Exception exception)
                {
                    // The exception is logged as an Error under the System source, and the caller
                    // sees just false.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, exception);
                    return false;
                }
                
            }
            // ToUpper makes the match ignore case, so "graphics" and "Graphics" both take this
            // branch.
            if (engine.ToUpper() == "GRAPHICS")
            {
                // If Viewer.exe is absent, execution falls through and "GRAPHICS" is handed to
                // EngineClientHelper like any other name.
                if (File.Exists(Paths.AppendInstallPath("Viewer.exe")))
                {
                 
                    // With a current project setting, the viewer receives remote IP, port and
                    // "true" separated by spaces; for example, Port 5000 gives "<RemoteIP> 5000
                    // true". Without one, it starts with no arguments.
                    if (ProjectSettingsHandler.CurrentProjectSetting != null) 
                        Process.Start(Paths.AppendInstallPath("Viewer.exe"), ConfigSuite.RuntimeConfiguration.Program.RemoteIP + " " + ProjectSettingsHandler.Port + " true");
                    else
                        Process.Start(Paths.AppendInstallPath("Viewer.exe"));

                    // Logged only after Process.Start returns, and true is returned without
                    // waiting for the viewer.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartedEngine, "Graphics"));
                    return true;
                }
            }   

            // Covers every other engine name, and "GRAPHICS" when Viewer.exe is missing. The
            // helper's result is returned unchanged.
            return EngineClientHelper.StartEngine(engine);
        }

        /// <summary>
        /// Stops the specified engine
        /// </summary>
        /// <returns>true if successful. False otherwise.</returns>
        /// <param name="engine">The engine to stop.</param>
        [PhiFunctionComments("bool StopEngine(string engine)", "PHIFunctionLibrary_PHIApplication_StopEngine")]
        public static bool StopEngine(string engine)
        {
            // Same read-only gate as StartEngine.
            if (PermissionHandler.IsReadOnly())
                return false;

            if(!ViewerTagManager.IsRunning)
            {
                try
                {
                    // As in StartEngine, success means only that no exception escaped.
                    AbstractEngine.OnStopEngine(engine);
                    return true;
                }
                catch(Exception exception)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, exception);
                    return false;
                }
            }
            // Case-insensitive match, as in StartEngine.
            if (engine.ToUpper() == "GRAPHICS")
            {
                if (File.Exists(Paths.AppendInstallPath("Viewer.exe")))
                {
                    // The stop is logged before the flag is set, and no process is touched here.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StoppedEngine, "Graphics"));
                    // Stopping the graphics engine only raises Program.StopViewer and reports
                    // true.
                    ConfigSuite.RuntimeConfiguration.Program.StopViewer = true;
                    return true;
                }
            }
            // Fallback for other names, or when Viewer.exe is missing.
            return EngineClientHelper.StopEngine(engine);
        }

        [PhiFunctionComments("void OpenDataWatcher()", "PHIFunctionLibrary_PHIApplication_OpenDataWatcher")]
        public static void OpenDataWatcher()
        {
            // This function has no read-only check. A missing executable is logged at Info level
            // and nothing is launched.
            if (!File.Exists(Paths.AppendInstallPath("DataWatcher.exe")))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Info, new MessageData(string.Format(StringTable.FileNotFound, "DataWatcher.exe"), ""));
                return;
            }
            
                // DataWatcher always gets "localhost <Port>"; for example, Port 5000 gives
                // "localhost 5000".
                Process.Start(Paths.AppendInstallPath("DataWatcher.exe"), "localhost " + ProjectSettingsHandler.Port);
           
        }

        /// <summary>
        /// Sets the decimal numbers.
        /// </summary>
        /// <param name="iValue">Integer value</param>
        [PhiFunctionComments("void SetDecimalNumbers(int iValue)", "PHIFunctionLibrary_PHIApplication_SetDecimalNumbers")]
        public static void SetDecimalNumbers (int iValue)
        {

            // The accepted range is 0 through 8 inclusive. For example, 9 or -1 logs
            // DecimalValidation_Error and leaves Decimals unchanged.
            if (iValue >= 0 && iValue <= 8)
                ProjectSettingsHandler.Decimals = iValue;
            else
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, new MessageData(StringTable.DecimalValidation_Error, ""));

        }

        /// <summary>
        /// Restarts the specified engine. 
        /// </summary>
        /// <returns>true if successful. False otherwise.</returns>
        /// <param name="engine">Engine to be restarted.</param>
        [PhiFunctionComments("bool RestartEngine(string engine)", "PHIFunctionLibrary_PHIApplication_RestartEngine")]
        public static bool RestartEngine(string engine)
        {
            // Read-only mode returns false before any restart attempt.
            if (PermissionHandler.IsReadOnly())
                return false;

            if(!ViewerTagManager.IsRunning)
            {
                try
                {
                    // The in-process path delegates the whole restart to AbstractEngine.
                    AbstractEngine.OnRestartEngine(engine);
                    return true;
                }
                catch(Exception exception)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, exception);
                    return false;
                }
            }
            // Case-insensitive, and reached only when the viewer manager is running.
            if (engine.ToUpper() == "GRAPHICS")
            {
                if (File.Exists(Paths.AppendInstallPath("Viewer.exe")))
                {
                    // Launches a new Viewer.exe with the same argument rules as StartEngine.
                    if (ProjectSettingsHandler.CurrentProjectSetting != null)
                        Process.Start(Paths.AppendInstallPath("Viewer.exe"), ConfigSuite.RuntimeConfiguration.Program.RemoteIP + " " + ProjectSettingsHandler.Port + " true");
                    else
                        Process.Start(Paths.AppendInstallPath("Viewer.exe"));
                    // The log uses RestartedEngine, which differs from the start message.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.RestartedEngine, "Graphics"));
                    // Unlike StartEngine, this also raises StopViewer, after the new viewer has
                    // been launched.
                    ConfigSuite.RuntimeConfiguration.Program.StopViewer = true;
                    return true;
                }
            }

            // Non-graphics engines, or a missing Viewer.exe, fall back to EngineClientHelper.
            return EngineClientHelper.RestartEngine(engine);
        }

    }
}
