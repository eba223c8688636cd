using ConfigSuite;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Kernel.Helpers;

public class ProcessHelper
{

    /// <summary>
    /// Check if process is running by name
    /// </summary>
    /// <param name="processName">
    /// Process name for search
    /// </param>
    /// <returns> bool Result.</returns>
    public static bool IsProcessRuning(string processName)
    {
        var processes = Process.GetProcesses();

        for (int i = 0; i < processes.Length; i++)
        {
            // Matching uses a case-sensitive substring, so "explorer" also matches any process
            // whose name merely contains it.
            if (processes[i].ProcessName.Contains(processName)) return true;
        }

        return false;
    }

    /// <summary>
    /// Stop runtime processes, no matter which account they are in
    /// </summary>
    public static void StopRuntime()
    {
        try
        {
            Process? first = null;

            // The shared lock keeps this stop sequence from running at the same time as other code
            // that holds the same lock.
            lock (RuntimeConfiguration.Program._processLock)
            {
                try
                {
                    var runtimes = Process.GetProcessesByName("RunTime");

                    foreach (var item in runtimes)
                    {
                        // An exited process is skipped before MainModule is read. An exception
                        // from MainModule skips only that process; any other exception here is
                        // swallowed by the inner catch.
                        if (item.HasExited)
                        {
                            continue;
                        }
                        // Only a process whose executable path equals RunTime.exe under the
                        // install path is chosen, so same-named processes elsewhere are left
                        // running. When several match, the last one found wins.
                        try
                        {
                            if (item.MainModule.FileName.Equals(Paths.AppendInstallPath("RunTime.exe")))
                            {
                                first = item;
                            }
                        }
                        catch
                        {
                            continue;
                        }
                    }

                    if (first != null)
                    {
                        // Task switching and the task manager are turned back on before the
                        // runtime is stopped, so they do not stay disabled after it exits.
                        Kernel.Security.SecurityHandler.EnableTaskSwitch(true);
                        Kernel.Security.SecurityHandler.EnableTaskManager(true);

                        // 在退出之前重启explorer
                        if (!IsProcessRuning("explorer"))
                            Process.Start(Path.Combine(Environment.GetEnvironmentVariable("windir"), "explorer.exe"));

                        // A polite close comes first. The loop below waits up to 10 × 200 ms = 2 s
                        // for the process to exit, and only then falls back to Kill.
                        first.CloseMainWindow();

                        for (int i = 0; !first.HasExited && i < 10; i++)
                        {
                            first.WaitForExit(200);
                        }

                        if (!first.HasExited)
                        {
                            first.Kill();
                        }
                    }
                }
                catch { }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Check if current process is admin
    /// </summary>
    /// <param name="defaultAsAdmin">
    /// When the platform fails to get the value, the value returned by default
    /// </param>
    public static bool IsCurrentProcessAdmin(bool defaultAsAdmin = false)
    {
        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // On Windows this is true only when the current token is in the built-in
                // Administrators role.
                return new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                return LinuxHelper.IsCurrentProcessAdmin();
            }
        }
        catch
        {
            // Nothing
        }
        // This value is also returned on platforms that are neither Windows nor Linux, and
        // whenever the check throws.
        return defaultAsAdmin;
    }

    /// <summary>
    /// Running with administrator rights
    /// </summary>
    /// <param name="args">Command-line arguments passed to the relaunched process</param>
    public static void RelaunchAsAdministrator(string[] args)
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            Win_RelaunchAsAdministrator(args);
        }
        else
        {
            // Every non-Windows platform takes the Linux path, and args are not passed on to the
            // relaunched process.
            Linux_RelaunchAsAdministrator();
        }
    }

    private static void Win_RelaunchAsAdministrator(object c)
    {
        string RelaunchArguments = string_combine(c);
        string processPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
        ProcessStartInfo processInfo = new ProcessStartInfo()
        {
            FileName = processPath,
            UseShellExecute = true,
            Arguments = RelaunchArguments,
            Verb = "runas"
        };

        try
        {
            System.Diagnostics.Process.Start(processInfo);
        }
        catch { }
    }

    private static void Linux_RelaunchAsAdministrator()
    {
        string ProcessPath = Environment.ProcessPath;
        string display = Environment.GetEnvironmentVariable("DISPLAY") ?? ":0";
        string xauth = Environment.GetEnvironmentVariable("XAUTHORITY") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".Xauthority");
        string terminalCommand = LinuxHelper.GetTerminalCommand();

        // Each value is single-quoted so spaces or quotes in the display, the Xauthority path or
        // the process path stay one shell word. DISPLAY and XAUTHORITY are passed through so the
        // elevated process can reach the user's X session.
        var actionCommand = $"pkexec env DISPLAY={QuoteForShell(display)} XAUTHORITY={QuoteForShell(xauth)} {QuoteForShell(ProcessPath)}";

        var startInfo = new System.Diagnostics.ProcessStartInfo()
        {
            FileName = terminalCommand,
            Arguments = $"-- bash -c \"{actionCommand}; exec bash\"",
            UseShellExecute = false,
            RedirectStandardOutput = false,
            RedirectStandardError = false,
            WindowStyle = ProcessWindowStyle.Minimized,
            CreateNoWindow = true
        };

        try
        {
            // This blocks until the terminal process exits.
            System.Diagnostics.Process.Start(startInfo).WaitForExit();
        }
        catch { }
    }

    private static string QuoteForShell(string? value)
    {
        // For example, it's becomes 'it'\''s': the quoting closes, an escaped quote is added, then
        // the quoting reopens. A null value becomes ''.
        return "'" + (value ?? string.Empty).Replace("'", "'\\''") + "'";
    }

    private static string string_combine(object c)
    {
        // The cast accepts only a string array. The array is rewritten in place.
        string[] CommandLine = (string[])c;
        if (CommandLine == null)
        {
            return "";
        }
        else
        {
            for (int i = 0; i < CommandLine.Length; i++)
            {
                // An argument containing a space or a quote is wrapped in quotes, with inner
                // quotes escaped. For example, a b"c becomes "a b\"c".
                if (CommandLine[i].Contains(" ") || CommandLine[i].Contains("\""))
                {
                    CommandLine[i] = $"\"{CommandLine[i].Replace("\"", "\\\"")}\"";
                }
            }
            return string.Join(" ", CommandLine);
        }
    }

    /// <summary>
    /// Checks whether the process may run, relaunching it with administrator rights when required.
    /// </summary>
    /// <param name="args">Command-line arguments passed to the relaunched process</param>
    /// <returns>true when the current process may go on running.</returns>
    public static bool HasPermissionToRun(string[] args)
    {
        //
        // Without admin rights the process relaunches itself elevated and exits.
        // On Windows the setting RunAsAdmin in RunAsAdmin.config in the install path
        // decides whether the relaunch is needed; without the file it is.
        //
        if (!IsCurrentProcessAdmin(false))
        {
            // On Linux the relaunch is unconditional and the config file is not read.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                RelaunchAsAdministrator(args);
                // The current process exits right after starting the elevated copy. The return
                // statement that follows is never reached.
                Environment.Exit(0);
                return false;
            }
            string runAsAdmPath = Paths.AppendInstallPath("RunAsAdmin.config");

            var needsRelaunch = true;


            if (File.Exists(runAsAdmPath))
            {

                try
                {
                    var runAsAdmDoc = new System.Xml.XmlDocument();
                    runAsAdmDoc.Load(runAsAdmPath);
                    // A missing file, missing node or attribute, or a value that does not parse
                    // leaves needsRelaunch true, because the catch ignores the error.
                    needsRelaunch = Boolean.Parse(runAsAdmDoc.SelectSingleNode("//setting[@name='RunAsAdmin']").Attributes["value"].Value);

                }
                catch { }

            }


            if (needsRelaunch)
            {
                RelaunchAsAdministrator(args);
                Environment.Exit(0);
                return false;
            }

        }
        else
        {
            return true;
        }
        return true;
    }

}
