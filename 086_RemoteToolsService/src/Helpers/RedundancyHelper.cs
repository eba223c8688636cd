using ConfigSuite.Internationalization;
using Kernel.Helpers;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace RemoteToolsService.Helpers
{
    /// <summary>
    /// Redundancy operations utilised across Remote Tools Service.
    /// </summary>
    public class RedundancyHelper
    {
        /// <summary>
        /// Gets the redundancy port.
        /// </summary>
        /// <returns></returns>
        public static string GetRedundancyPort()
        {
            // These accessors delegate to the Kernel helper, so values are shared with every other
            // user of that static state.
            return Kernel.Helpers.RedundancyHelper.RedundancyPort; // Reference the Kernel helper
        }

        /// <summary>
        /// Sets the redundancy port
        /// </summary>
        /// <param name="newValue">The port to set as new redundancy port</param>
        public static void SetRedundancyPort(string newValue)
        {
            Kernel.Helpers.RedundancyHelper.RedundancyPort = newValue;
        }
        /// <summary>
        /// Gets the redundancy logger path.
        /// </summary>
        /// <returns></returns>
        public static string GetRedundancyLoggerPath()
        {
            return Kernel.Helpers.RedundancyHelper.RedundancyLoggerPath; // Reference the Kernel helper
        }

        /// <summary>
        /// Sets the redundancy logger path
        /// </summary>
        /// <param name="newValue">The new path to set as default redundancy logging path</param>
        public static void SetRedundancyLoggerPath(string newValue)
        {
            Kernel.Helpers.RedundancyHelper.RedundancyLoggerPath = newValue;
        }

        /// <summary>
        /// Gets the redundancy project path.
        /// </summary>
        /// <returns></returns>
        public static string GetRedundancyProjectPath()
        {
            return Kernel.Helpers.RedundancyHelper.RedundancyProjectsPath; // Reference the Kernel helper
        }

        /// <summary>
        /// Sets the redundancy project path
        /// </summary>
        /// <param name="newValue">The new path to set as default redundancy project path</param>
        public static void SetRedundancyProjectPath(string newValue)
        {
            Kernel.Helpers.RedundancyHelper.RedundancyProjectsPath = newValue;
        }

        /// <summary>
        /// Runs the runtime as a redundancy-server
        /// </summary>
        public static int RunRedundancyRemote()
        {
            int result = 0;

#pragma warning disable CA1416 // Validate platform compatibility

            string command = ""; string folder = ""; string exePath = ""; Process process = null;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                try
                {
                    var runtimePath = Paths.AppendInstallPath("RunTimeLnx");
                    // The executable bit is set before launch, since bash cannot run the file
                    // without it.
                    LinuxHelper.SetFileExecutablePermission(runtimePath);

                    // Run in redundancy mode
                    command = "'" + runtimePath + "' IsRedundancyServer=true";

                    // The debug flag is appended only when it is true, so a normal start passes
                    // IsRedundancyServer=true alone.
                    if (RuntimeContext.IsDebugContext == true)
                        command = command + $" IsDebugContext={RuntimeContext.IsDebugContext}";

                    ProcessStartInfo startInfo = new ProcessStartInfo("bash", "-c \"" + command + "\"");

                    process = new Process();
                    process.StartInfo = startInfo;
                    // The process is started and not awaited. Success here means only that bash
                    // was launched, not that the runtime stayed up.
                    process.Start();

                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine("\n" + StringTable.RMT_Started_Successfully + "\n");
                    Console.ResetColor();
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine(string.Format("\n" + StringTable.RMT_Started_Failed + "\n", ex.Message));
                    Console.ResetColor();
                    // Any failure on Linux, including the permission change, is reported on the
                    // console and returned as -1.
                    result = -1;
                }
            }
            else
            {
                // Windows search order: the 32-bit Program Files, then Program Files, then the
                // install path. The first location whose executable exists is started and 0 is
                // returned. If none exists the result is 3, distinct from the Linux failure code
                // of -1.
                folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                exePath = Path.Combine(folder, "QUAMELIN" + Path.DirectorySeparatorChar + "Quamelin ValroVo" + Path.DirectorySeparatorChar + "Bin" + Path.DirectorySeparatorChar + "RunTime.exe");
                if (StartRuntime(exePath)) return 0;

                folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                exePath = Path.Combine(folder, "QUAMELIN" + Path.DirectorySeparatorChar + "Quamelin ValroVo" + Path.DirectorySeparatorChar + "Bin" + Path.DirectorySeparatorChar + "RunTime.exe");
                if (StartRuntime(exePath)) return 0;

                exePath = Paths.AppendInstallPath("RunTime.exe");
                if (StartRuntime(exePath)) return 0;

                return 3;
            }
#pragma warning restore CA1416 // Validate platform compatibility

            return result;
        }

        // Runs the runtime executable in redundancy mode
        // And, returns true if executed, otherwise false if the path does not exist
        private static bool StartRuntime(object path)
        {
            // Returns false, without starting anything, when the file is missing; that lets the
            // caller fall through to the next install location. The object parameter is cast to
            // string, so any other argument type throws here.
            if (File.Exists((string)path))
            {
                // The runtime is given an empty quoted argument, then false, then the current
                // redundancy port, which is read at launch time. Changing the port with
                // SetRedundancyPort after this call does not affect an instance that is already
                // running.
                Process.Start((string)path, " \"\" false " + Kernel.Helpers.RedundancyHelper.RedundancyPort);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves the redundancy log.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void SaveRedundancyLog(string message)
        {
            Kernel.Helpers.RedundancyHelper.WriteToRedundancyLogFile(message);
        }
    }
}
