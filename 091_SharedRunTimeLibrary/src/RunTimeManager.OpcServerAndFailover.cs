/*
 * Starts the helper server processes that run beside the runtime and brings up the communication
 * engines during failover startup. StartPhiOPCServerThread kills any running SVOPCServer instance,
 * makes sure a runtime DLL is in the system directory, launches the server hidden and then blocks
 * on a named semaphore for up to two minutes. FailoverApplicationStartup registers the discrepancy
 * callbacks with the listener service, runs each communication engine as a driver and sets runtime
 * mode. When the project uses OPC UA, it then restarts the uaPLUS process. Process kills and
 * starts are serialized under the shared process lock.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Kernel.Engine;
using Kernel.Helpers;
using ConfigSuite.ProjectSettings;
using GrpcService.Services;
using static Kernel.Helpers.Paths;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        /// <summary>
        /// Old instances are killed and the DLL is copied before the executable check, so those
        /// steps happen even when the method returns early without starting or waiting.
        /// </summary>
        private static void StartPhiOPCServerThread()
        {
            var processLock = ConfigSuite.RuntimeConfiguration.Program._processLock;
            bool lockTaken = false;

            try
            {
                // The ref lockTaken overload lets the finally block release the lock only if it
                // was actually acquired.
                Monitor.Enter(processLock, ref lockTaken);
                try
                {
                    // The empty catch swallows any failure while listing or killing processes, for
                    // example one that exits between enumeration and Kill, so startup continues.
                    Process[] processes = Process.GetProcessesByName("SVOPCServer");
                    for (int i = 0; i < processes.Length; i++)
                        processes[i].Kill();
                }
                catch { }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(processLock);
            }

            string destFileForSvOpcServer = Kernel.Helpers.Paths.FormPath(Environment.SystemDirectory, "msvcr100.dll");

            // The DLL is copied only when it is missing, so an existing file in the system
            // directory is left as it is.
            if (!System.IO.File.Exists(destFileForSvOpcServer))
                System.IO.File.Copy(Kernel.Helpers.Paths.FormPath(Kernel.Helpers.Paths.InstallPath, "msvcr100.dll"), destFileForSvOpcServer);

            string phiOPCServerDllPath = "";
            phiOPCServerDllPath = Kernel.Helpers.Paths.FormPath(Kernel.Helpers.Paths.InstallPath, "SVOPCServer.exe");

            if (!System.IO.File.Exists(phiOPCServerDllPath))
                return;

            var psi = new ProcessStartInfo(phiOPCServerDllPath);
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.UseShellExecute = true;
            psi.CreateNoWindow = true;

            // The named semaphore has an initial count of 0 and a maximum of 1, so the wait below
            // blocks until some holder of the same name releases it. It is created before the
            // process starts, so any release after this point is counted.
            Semaphore phiOpcServerStartedWaitHandle = new Semaphore(0, 1, "WaitPhiOpcServerStarted");
            processLock = ConfigSuite.RuntimeConfiguration.Program._processLock;
            lockTaken = false;
            try
            {
                Monitor.Enter(processLock, ref lockTaken);
                var process = new Process();
                process.StartInfo = psi;
                process.Start();
            }
            finally
            {
                if (lockTaken) Monitor.Exit(processLock);
            }

            // The result of WaitOne is ignored, so after two minutes the method finishes whether
            // or not a signal arrived.
            phiOpcServerStartedWaitHandle.WaitOne(new TimeSpan(0, 2, 0));
            phiOpcServerStartedWaitHandle.Close();
            phiOpcServerStartedWaitHandle = null;

            GC.Collect(2);
        }

        private void FailoverApplicationStartup()
        {
            bool lockTaken = false;
            Kernel.Engine.IEngine engine;

            string uaPlusExePath;

            // The callbacks are registered before any engine runs.
            MasterListenerService.RegisterOnGetDiscrepantHistory(GetDiscrepantHistory);
            MasterListenerService.RegisterOnGetDiscrepantAlarm(GetDiscrepantAlarm);
            MasterListenerService.RegisterOnGetDiscrepantEvent(GetDiscrepantEvent);

            // Only engines that pass IsCommunicationEngine are run here; this method does not
            // start any other engine.
            using (var enumerator = _engines.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    engine = enumerator.Current;
                    if (IsCommunicationEngine(engine))
                    {
                        engine.Run(EngType.Driver);
                    }
                }
            }

            ConfigSuite.RuntimeConfiguration.Program.IsRuntime = true;

            string processLock = ConfigSuite.RuntimeConfiguration.Program._processLock;
            try
            {
                Monitor.Enter(processLock, ref lockTaken);
                // Running uaPLUS instances are killed first, so at most the copy started below
                // remains from this call.
                Process[] processes = Process.GetProcessesByName("uaPLUS");
                for (int i = 0; i < processes.Length; i++)
                    processes[i].Kill();
            }
            catch { }
            finally
            {
                if (lockTaken) Monitor.Exit(processLock);
            }

            Process process = null;
            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.UseOPCUA)
            {
                uaPlusExePath = Paths.FormPath(InstallPath, "uaPLUS.Net4.exe");
                // When the executable is missing, the method prints a dark red message and
                // returns, which also skips the Runtime_Started log.
                if (!System.IO.File.Exists(uaPlusExePath))
                {
                    string message = string.Format(ConfigSuite.Internationalization.StringTable.uaPlusError, uaPlusExePath);
                    Console.ForegroundColor = ConsoleColor.DarkRed;
                    Console.WriteLine(message);
                    Console.ResetColor();
                    return;
                }

                var psi = new ProcessStartInfo(uaPlusExePath);
                psi.UseShellExecute = true;
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                psi.CreateNoWindow = true;

                processLock = ConfigSuite.RuntimeConfiguration.Program._processLock;
                lockTaken = false;
                try
                {
                    Monitor.Enter(processLock, ref lockTaken);
                    process = new Process();
                    process.StartInfo = psi;
                    process.Start();
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(processLock);
                }
            }

            // This is reached either when OPC UA is off or after the UA process has been started.
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.INFO, Kernel.Messages.RuntimeSource.GUI, ConfigSuite.Internationalization.StringTable.Runtime_Started);
        }

        /// <summary>
        /// Returns true for simulation, driver and database engines; because it uses `is`,
        /// subclasses of those types match too.
        /// </summary>
        bool IsCommunicationEngine(Kernel.Engine.IEngine engine)
        {
            if (engine is SimulationEngine.SimEngine)
                return true;

            if (engine is DriverEngine.DriverEngine)
                return true;

            if (engine is DatabaseEngine.DBEngine)
                return true;

            return false;
        }

        /// <summary>
        /// The loop returns on its first pass, so the task just sleeps ten seconds once. Since the
        /// method is async void, callers cannot await it or observe its exceptions.
        /// </summary>
        async void CheckAllEnginesStartedAsync()
        {
            await Task.Run(() =>
            {
                while (true)
                {
                    Thread.Sleep(10000);
                    return;
                }
            }
             );
        }
    }
}
