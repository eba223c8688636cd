using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Google.Protobuf.Collections;
using Microsoft.Extensions.Logging;

namespace RemoteToolsService.Helpers
{
    public class TargetHelper
    {
        /// <summary>
        /// Returns some important information from the machine.
        /// </summary>
        public static string GetPlatformInfo()
        {
            var os = Environment.OSVersion;
            var info = "Machine Name: " + Environment.MachineName + "\n";
            info += "Operating System Platform: " + os.Platform + "\n";
            info += "Operating System Version: " + os.VersionString + "\n";
            info += "User Name: " + Environment.UserName + "\n";
            info += "User Domain Name: " + Environment.UserDomainName + "\n";
            info += "Version: " + Environment.Version?.ToString() + "\n";

            return info;
        }

        /// <summary>
        /// Gets the directory (i.e. 'C:\app\product\host', or '/home/../host') of the currently executing assembly.
        /// </summary>
        /// <returns>
        /// A string containing the directory of the executing assembly, or "RemoteInstaller" if it cannot be determined.
        /// </returns>
        private static string GetCurrentAssemblyDirectory()
        {
            // Falls back to the relative name "RemoteInstaller" when no directory can be found, so
            // callers then build paths relative to the working directory.
            var execAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            if (execAssembly != null)
            {
                var path = Path.GetDirectoryName(execAssembly.Location);
                if (!string.IsNullOrEmpty(path))
                    return path;
            }
            return "RemoteInstaller";
        }

        /// <summary>
        /// Always returns 0, because no step sets result to any other value.
        /// </summary>
        public static int Install(bool includePrerequisites)
        {
            var result = 0;

            if (includePrerequisites)
            {
                string cpuArch = null;

                if(RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    if(Environment.Is64BitOperatingSystem)
                    {
                        cpuArch = "x64";
                    }
                    else
                    {
                        cpuArch = "x86";
                    }
                }
                else if(RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    cpuArch = "linux";
                }

                var assemblyPath = GetCurrentAssemblyDirectory();

                if(!string.IsNullOrEmpty(cpuArch))
                {
                    // Folder names are built from cpuArch, which is "x64" or "x86" on Windows and
                    // "linux" on Linux. On any other platform cpuArch stays null and no
                    // prerequisites are run.
                    var windowsDesktop = assemblyPath + Path.DirectorySeparatorChar + "RemoteInstaller" + Path.DirectorySeparatorChar + $"3. QUAMELIN ValroVo Pre-requisites_WindowsdesktopRuntime_{cpuArch}";
                    var windowsdesktopVersion = $"windowsdesktop-runtime-6.0.36-win-{cpuArch}.exe";

                    var redist = assemblyPath + Path.DirectorySeparatorChar + "RemoteInstaller" + Path.DirectorySeparatorChar + $"4. QUAMELIN ValroVo Pre-requisites_VC_redist_{cpuArch}";
                    var redistVersion = $"VC_redist.{cpuArch}.exe";

                    var dictionaryToExcecute = new Dictionary<string, string>();
                    // Each path is quoted because the folder names contain spaces. The dictionary
                    // key becomes the log file name written by ExecuteExeSilent.
                    dictionaryToExcecute.Add("windowsDesktop", "\"" + windowsDesktop + Path.DirectorySeparatorChar + windowsdesktopVersion + "\"");
                    dictionaryToExcecute.Add("redist", "\"" + redist + Path.DirectorySeparatorChar + redistVersion + "\"");

                    ExecuteExeSilent(dictionaryToExcecute);
                }
            }

            // The fixed 10 second pause runs even when no prerequisites were requested, before the
            // main installer starts.
            System.Threading.Thread.Sleep(10000);

            ExecuteQuamelinValroVoInstaller();

            return result;
        }

        public static void ExecuteExeSilent(Dictionary<string, string> commands)
        {
            var processInfo = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                RedirectStandardInput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            var process = new Process
            {
                StartInfo = processInfo
            };

            process.Start();
            var assemblyPath = GetCurrentAssemblyDirectory();

            var dicLogsPath = Path.Combine(assemblyPath, "InstallLogs");

            if(!Directory.Exists(dicLogsPath))
            {
                Directory.CreateDirectory(dicLogsPath);
            }

            foreach (var command in commands)
            {
                // The log path is absolute, so the logs land in the InstallLogs folder created
                // above whatever the cmd.exe working directory.
                var logObj = "\"" + Path.Combine(dicLogsPath, command.Key + ".log") + "\"";
                var redirect = " /quiet /norestart /log " + logObj;
                var commandToExecute = "start \"\" /wait " + command.Value + redirect;
                process.StandardInput.WriteLine(commandToExecute);
                // The shell runs each installer to its end before it reads the next line. The 5
                // second gap only spaces the writes, and the method waits for the shell to finish.
                System.Threading.Thread.Sleep(5000);
            }
            process.StandardInput.Close();
            process.WaitForExit();
        }

        public static void ExecuteQuamelinValroVoInstaller()
        {
            Console.WriteLine("Installing QUAMELIN ValroVo");

            var processInfo = new ProcessStartInfo();
            processInfo.FileName = "cmd.exe";
            processInfo.RedirectStandardInput = true;
            processInfo.UseShellExecute = false;
            processInfo.CreateNoWindow = true;

            var logPackageName = "QuamelinValroVo.log";

            var process = new Process
            {
                StartInfo = processInfo
            };

            process.Start();

            var installPath = GetCurrentAssemblyDirectory();

            var logPath = Path.Combine(installPath, "InstallLogs");
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }
            var logFilePath = Path.Combine(logPath, logPackageName);
            // A log left from an earlier run is deleted first. Otherwise the wait below could
            // match an old success line and return before the new install runs.
            if(File.Exists(logFilePath))
            {
                File.Delete(logFilePath);
            }
            var quamelinCommand = "\"" + installPath + Path.DirectorySeparatorChar + "RemoteInstaller" + Path.DirectorySeparatorChar + "package.msi\" /quiet /norestart /l \"" + logFilePath + "\"";

            process.StandardInput.WriteLine(quamelinCommand);

            var isInstalling = true;

            int counter = 0;
            // Allows about 20 seconds (4 sleeps of 5 seconds) for the installer to create its log.
            // If no log appears, the method returns without reporting a failure.
            while (!File.Exists(logFilePath))
            {
                if (counter > 3)
                {
                    return;
                }

                System.Threading.Thread.Sleep(5000);
                counter += 1;
            }

            // The log is reread from the start on every pass. The loop exits on the exact success
            // line from the installer or on the line the installer writes when logging stops, so a
            // failed or cancelled install also ends the wait.
            while (isInstalling)
            {
                FileStream fileStream = null;
                try
                {
                    // FileShare.ReadWrite is required because the installer still holds the log
                    // open for writing while it is being read.
                    fileStream = new FileStream(logFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                    var streamReader = new StreamReader(fileStream);
                    var streamText = "";

                    while(true)
                    {
                        // After the first read the reader sits at the end of the file, so later
                        // ReadToEnd calls return only text appended since then. Each chunk is
                        // added to the text read so far before it is searched.
                        streamText += streamReader.ReadToEnd();
                        if(!streamText.Contains("Product: QUAMELIN ValroVo -- Installation completed successfully.") && !streamText.Contains("=== Logging stopped"))
                        {
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }

                        isInstalling = false;
                        break;
                    }
                }
                finally
                {
                    if(fileStream != null)
                    {
                        fileStream.Dispose();
                    }
                }
            }
            Console.WriteLine("Finished installing QUAMELIN ValroVo");
        }

        /// <summary>
        /// Returns 0 when logs were added, 1 when there is no InstallLogs folder, 2 when the folder
        /// is empty, and -1 on any exception.
        /// </summary>
        public static int GetLogs(MapField<string, Google.Protobuf.ByteString> dicLogs)
        {
            var result = 0;
            try
            {
                var assemblyPath = GetCurrentAssemblyDirectory();

                assemblyPath = Path.Combine(assemblyPath, "InstallLogs");

                if (!Directory.Exists(assemblyPath))
                {
                    result = 1;
                }
                else
                {
                    var files = Directory.GetFiles(assemblyPath);
                    if (files != null && files.Length > 0)
                    {
                        foreach (var file in files)
                        {
                            var bytesLog = File.ReadAllBytes(file);
                            var fileInfo = new FileInfo(file);
                            // The key is Name plus "." plus Extension, and Extension already
                            // starts with a dot, so "redist.log" is stored as "redist.log..log". A
                            // second file with the same key would make Add throw, which the catch
                            // turns into -1.
                            dicLogs.Add(fileInfo.Name + "." + fileInfo.Extension, Google.Protobuf.ByteString.CopyFrom(bytesLog));
                        }
                        return 0;
                    }
                    return 2;
                }
            }
            catch
            {
                result = -1;
            }
            return result;
        }
    }
}
