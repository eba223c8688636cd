/*
 * Installs prerequisite runtimes and then a main MSI package silently, by typing start /wait
 * commands into hidden cmd.exe shells, and gathers the installer logs afterwards. Install picks an
 * architecture suffix, passes quoted prerequisite paths to ExecuteExeSilent, pauses, then runs the
 * package installer, which watches its own log for a success line. GetCurrentLocation anchors
 * every path: installers are read from its RemoteInstaller subfolder and logs go to its
 * InstallLogs subfolder, which GetLogs reads back into a protobuf map. GetPlatformInfo separately
 * reports machine, OS and user details as text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;

namespace RemoteToolsService.Helpers
{
    public class TargetHelper
    {
        /// <summary>
        /// Builds one "Label: value" line per item, each ending in \n; the Version line is the
        /// runtime version taken from Environment.Version.
        /// </summary>
        public static string GetPlatformInfo()
        {
            var output = "Machine Name: " + Environment.MachineName + "\n";
            var osInfo = Environment.OSVersion;
            output += "Operating System Platform: " + osInfo.Platform.ToString() + "\n";
            output += "Operating System Version: " + osInfo.VersionString + "\n";
            output += "User Name: " + Environment.UserName + "\n";
            output += "User Domain Name: " + Environment.UserDomainName + "\n";
            output += "Version: " + Environment.Version?.ToString() + "\n";
            return output;
        }

        public static int Install(bool includePrerequisites)
        {
            var ret = 0;
            var current_location = GetCurrentLocation();
            string exeExtension = null;
            Dictionary<string, string> dicInstalls;

            // Suffix choice: Linux gives "linux", 64-bit Windows gives "x64" and other Windows
            // gives "x86"; on any other OS it stays null, so the prerequisite step is skipped.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                exeExtension = "linux";
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    exeExtension = "x64";
                }
                else
                {
                    exeExtension = "x86";
                }
            }

            if (includePrerequisites && !string.IsNullOrEmpty(exeExtension))
            {
                var windowsDesktopInstaller = current_location + Path.DirectorySeparatorChar + ("RemoteInstaller" + Path.DirectorySeparatorChar +
                                                      "3. QUAMELIN ValroVo Pre-requisites_WindowsdesktopRuntime_" + exeExtension);

                var windowsDesktopExe = "windowsdesktop-runtime-6.0.36-win-" + exeExtension + ".exe";

                var redistInstaller = current_location + Path.DirectorySeparatorChar + ("RemoteInstaller" + Path.DirectorySeparatorChar +
                                      "4. QUAMELIN ValroVo Pre-requisites_VC_redist_" + exeExtension);

                // For example, on 64-bit Windows this yields "VC_redist.x64.exe", which is joined
                // below to the redist folder under RemoteInstaller.
                var redistName = "VC_redist." + exeExtension + ".exe";

                // Each key later becomes a log file name in ExecuteExeSilent, and each value is
                // pre-quoted so that paths containing spaces survive the shell command line.
                dicInstalls = new Dictionary<string, string>()
                {
                    {"windowsDesktop", "\"" + windowsDesktopInstaller + Path.DirectorySeparatorChar + windowsDesktopExe + "\"" },
                    {"redist", "\"" + redistInstaller + Path.DirectorySeparatorChar + redistName + "\"" },
                };
                ExecuteExeSilent(dicInstalls);
            }

            // The 10-second pause runs even when prerequisites are skipped, before the package
            // install starts.
            Thread.Sleep(10000);
            ExecuteQuamelinValroVoInstaller();

            return ret;
        }

        public static void ExecuteExeSilent(Dictionary<string, string> commands)
        {
            // Standard input is redirected so that commands can be written into the shell, and
            // UseShellExecute must be false for that redirection to work.
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                RedirectStandardInput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            var proc = new Process
            {
                StartInfo = startInfo
            };
            proc.Start();

            var current_location = GetCurrentLocation();
            // Creates InstallLogs beside the assembly if it is missing, so that the /log targets
            // written below have a folder to land in.
            var logDirectory = Path.Combine(current_location, "InstallLogs");
            if (!Directory.Exists(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }
            foreach (var item in commands)
            {
                // This log path is absolute, in the log folder created above, whatever the
                // shell's working directory.
                var logFileName = "\"" + Path.Combine(logDirectory, item.Key + ".log") + "\"";
                var other_stuff = " /quiet /norestart /log " + logFileName;
                // For the key "redist" this line reads: start "" /wait "<path>\VC_redist.x64.exe"
                // /quiet /norestart /log "<location>\InstallLogs\redist.log". The empty quoted
                // title stops start from treating the quoted installer path as a window title.
                var cmd = "start \"\" /wait " + item.Value + other_stuff;
                // All commands go to one shell, which runs each installer in turn. The 5-second
                // pause only spaces the writes, and the method waits for the shell to finish the
                // installers before returning.
                proc.StandardInput.WriteLine(cmd);
                Thread.Sleep(5000);
            }
            // Closing input lets the shell reach end of input and exit after the last queued
            // command, so WaitForExit can return.
            proc.StandardInput.Close();
            proc.WaitForExit();
        }

        private static string GetCurrentLocation()
        {
            // Returns the executing assembly's folder. When that is empty, it returns the relative
            // "RemoteInstaller" instead, which is then resolved against the process working
            // directory.
            var assembly = Assembly.GetExecutingAssembly();
            var current_location = string.Empty;
            if (assembly != null)
            {
                current_location = Path.GetDirectoryName(assembly.Location);

                if (string.IsNullOrEmpty(current_location))
                {
                    current_location = "RemoteInstaller";
                }
            }

            if (string.IsNullOrEmpty(current_location))
            {
                current_location = "RemoteInstaller";
            }
            return current_location;
        }

        public static void ExecuteQuamelinValroVoInstaller()
        {
            Console.WriteLine("Installing QUAMELIN ValroVo");
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                RedirectStandardInput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            var logName = "QuamelinValroVo.log";

            var proc = new Process
            {
                StartInfo = startInfo
            };
            proc.Start();

            var current_location = GetCurrentLocation();
            var logDirectory = Path.Combine(current_location, "InstallLogs");
            if (!Directory.Exists(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }

            var logFilePath = Path.Combine(logDirectory, logName);
            // Removing an old log makes the existence wait and the success check below see only
            // the output of this run.
            if (File.Exists(logFilePath))
            {
                File.Delete(logFilePath);
            }

            var logFile = "\"" + logFilePath + "\"";
            var cmd = "start \"\" /wait msiexec /i \"" + current_location + Path.DirectorySeparatorChar + ("RemoteInstaller" +
                                      Path.DirectorySeparatorChar + "package.msi\" /quiet /norestart /l " + logFile);

            // Closing input right after the single command makes the shell exit once msiexec
            // finishes, so HasExited below tracks the install itself.
            proc.StandardInput.WriteLine(cmd);
            proc.StandardInput.Close();

            var installing = true;
            var retry = 0;
            // Trace: the file is checked at retry 0 through 4, with a sleep after each of the
            // first four checks. If msiexec never creates the log, the method gives up silently
            // after about 20 seconds.
            while (!File.Exists(logFilePath))
            {
                if (retry > 3)
                {
                    return;
                }
                Thread.Sleep(5000);
                retry++;
            }

            while (installing)
            {
                // Exit state is sampled before the log is read. After the shell exits, one more
                // full read still sees every line written, and the method returns only if that
                // read lacks the success line.
                var exited = proc.HasExited;
                // FileShare.ReadWrite lets the log be opened while msiexec still holds it open for
                // writing.
                using (var fs = new FileStream(logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var sr = new StreamReader(fs))
                {
                    var logsContent = sr.ReadToEnd();
                    // This exact line ends the loop; otherwise it keeps polling once a second
                    // until the installer has exited.
                    if (logsContent.Contains("Product: QUAMELIN ValroVo -- Installation completed successfully."))
                    {
                        installing = false;
                    }
                    else if (exited)
                    {
                        return;
                    }
                    else
                    {
                        Thread.Sleep(1000);
                    }
                }
            }
            Console.WriteLine("Finished installing QUAMELIN ValroVo");
        }

        /// <summary>
        /// Copies every file in InstallLogs into dicLogs as bytes. Returns 0 on success, 1 if the
        /// folder is missing, 2 if it holds no files and -1 on any exception. After an exception,
        /// entries already added stay in the map.
        /// </summary>
        public static int GetLogs(Google.Protobuf.Collections.MapField<string, Google.Protobuf.ByteString> dicLogs)
        {

            var ret = 0;
            try
            {
                var current_location = GetCurrentLocation();
                var logDirectory = Path.Combine(current_location, "InstallLogs");

                if (!Directory.Exists(logDirectory))
                {
                    ret = 1;
                    return ret;
                }

                var filePaths = Directory.GetFiles(logDirectory);
                if (filePaths == null || filePaths.Length == 0)
                {
                    return 2;
                }

                foreach (var item in filePaths)
                {
                    var log = File.ReadAllBytes(item);
                    var fInfo = new FileInfo(item);
                    dicLogs.Add(fInfo.Name + "." + fInfo.Extension, Google.Protobuf.ByteString.CopyFrom(log));
                }
            }
            catch (Exception)
            {
                ret = -1;
            }
            return ret;
        }
    }
}
