namespace Kernel.Helpers
{
	using ConfigSuite.ProjectSettings;
	using Kernel.Messages;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.IO;

	public abstract class LinuxHelper
	{
		private static class NativeMethods
		{
			[DllImport("libc", SetLastError = true)]
			public static extern uint geteuid();
		}

		public static bool IsCurrentProcessAdmin()
		{
			bool bUser = false;
			try
			{
				// Check if the effective user ID is 0 using the P/Invoke method
				bUser = NativeMethods.geteuid() == 0;
			}
			catch (Exception eError)
			{
				// Handle the case where Linux system call fails
				Console.ForegroundColor = ConsoleColor.Red;
				Console.WriteLine("Error checking for sudo privileges: " + eError.Message);
				Console.ResetColor();
				// A failed check is treated as running with root rights, so callers carry on
				// rather than stopping here.
				bUser = true;
			}
			return bUser;
		}

		// Static method to change file permissions on Linux
		public static void ChangeFilePermissions(string filePath, string permissions)
		{
			// Code to change file permissions
			var startInfo = new ProcessStartInfo
			{
				FileName = "chmod",
				UseShellExecute = false,
				CreateNoWindow = true
			};
			// ArgumentList passes each value as a separate argument, so spaces in the path are not
			// split by a shell.
			startInfo.ArgumentList.Add(permissions);
			startInfo.ArgumentList.Add(filePath);
			var process = new Process { StartInfo = startInfo };
			process.Start();
			// Blocks until chmod ends; its exit code is not checked, so a failed change is silent.
			process.WaitForExit();
		}

		// Method to grant write permission to all users on a file
		public static void GrantAllUsersWriteFilePermission(string filePath)
		{
			ChangeFilePermissions(filePath, "a+w");
		}

		// Method to grant execute permissions to all users or groups on a file
		public static void SetFileExecutablePermission(string filePath)
		{
			ChangeFilePermissions(filePath, "+x");
		}

		/// <summary>
		/// The same formatted message goes to the runtime log and, in red, to the console.
		/// </summary>
		public static void HandleLinuxNotImplementedException(String sModuleError)
		{
			RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, string.Format(ConfigSuite.Internationalization.StringTable.NotImplemented_Linux, sModuleError));
			Console.ForegroundColor = ConsoleColor.Red;
			Console.WriteLine(string.Format(ConfigSuite.Internationalization.StringTable.NotImplemented_Linux, sModuleError));
			Console.ResetColor();
		}

		public static bool FileExistsIgnoreCase(string filePath)
		{
			// Get the directory and the file name
			string directory = Path.GetDirectoryName(filePath);
			string fileName = Path.GetFileName(filePath);

			// A null or missing directory (for example a bare file name) gives false instead of
			// throwing.
			if (Directory.Exists(directory))
			{
				// List all files in the directory
				var files = Directory.GetFiles(directory);

				// Check each file for case-insensitive match
				for(int  itemCounter = 0; itemCounter < files.Length; itemCounter++)
				{
					string item = files[itemCounter];
					// Ordinal comparison ignoring case matches names byte-wise without culture
					// rules, so "FILE.TXT" matches "file.txt".
					if (string.Equals(fileName, Path.GetFileName(item), StringComparison.OrdinalIgnoreCase))
					{
						return true;
					}
				}
			}
			return false;
		}

		public static string? GetTerminalCommand()
		{
			// The order is the preference order: the first existing path wins.
			var terminalPaths = new[]
			{
				"/usr/bin/gnome-terminal",
				"/usr/bin/xterm",
				"/usr/bin/konsole",
				"/usr/bin/xfce4-terminal",
				"/usr/bin/lxterminal",
				"/usr/bin/tilix",
				"/usr/bin/mate-terminal",
				"/usr/bin/eterm",
				"/usr/bin/alacritty",
				"/usr/bin/terminator",
				"/usr/bin/kitty",
				"/usr/bin/st",
				"/usr/bin/urxvt"
			};

			// Return the first found terminal command; otherwise, null
			return terminalPaths.FirstOrDefault(File.Exists);
		}

		public static bool HasOthersRunTimeRunning()
		{
			// Each branch assigns an array, so the null check below is only a guard.
			Process[]? processes = null;
			if (OperatingSystem.IsLinux())
			{
				string appName = "RunTimeLnx";
				// Get all running instances of the process
				processes = Process.GetProcessesByName(appName);
			}
			else
			{
				string appName = "RunTime";
				// Get all running instances of the process
				processes = Process.GetProcessesByName(appName);
			}

			if(processes != null)
            {
				// The count includes the calling process when its name matches, so more than one
				// means another instance is running.
				return (processes.Length > 1);
            }
			return false;
		}
	}
}
