/*
 * Launches the redundancy runtime as a separate process and wires the window to it.
 * StartRedundancyServer checks the projects folder, finds the platform's runtime binary under the
 * install path, builds its arguments, starts it (inside a terminal on Linux), waits on a named
 * mutex for the runtime to come up, then resets the local client and starts the status timers.
 * TryStopRuntime and KillRuntimeAsRoot offer a graceful close and, on Linux, a forced kill as
 * root. The started process is kept in the shared runtimeProcess field that the monitor and stop
 * methods read.
 */
using Avalonia.Controls;
using Avalonia.Input;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace RedundancyLORVOTIX.Avalonia
{
	public partial class RedundancyServerWindow : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Runs synchronously and always returns a completed task; any failure is caught and
		/// reported through SendLog, and the finally block restores the arrow cursor on every path.
		/// </summary>
		private Task StartRedundancyServer()
		{
			try
			{
				//IF Folder Doesn't Exist Don't Launch
				if (!EnsureProjectsFolder())
				{
					return Task.CompletedTask;
				}

				Cursor = new Cursor(StandardCursorType.Wait);

				// SET Name Process
				string name = (RuntimeInformation.IsOSPlatform(OSPlatform.Linux)) ? "RunTimeLnx" : $"RunTime.exe";

				string runtimePath = Path.GetFullPath(Paths.AppendInstallPath(name));
				Console.WriteLine($"runtimePath: {runtimePath}");
				if (!File.Exists(runtimePath))
				{
					string messageToLog = string.Format(StringTable.FileNotFound, name);
					RuntimeLogger.Log(LogLevel.MessageSeverity.Error, new MessageData(messageToLog, ""));
					// Thrown only to reach the catch below, which logs it a second time through
					// SendLog.
					throw new DllNotFoundException(messageToLog);
				}

				if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
				{
					LinuxHelper.SetFileExecutablePermission(runtimePath);
				}

				string runTimeArgs = GetRuntimeArguments(RuntimeInformation.IsOSPlatform(OSPlatform.Linux));
				runtimeProcess = RunAsAdmin(RuntimeInformation.IsOSPlatform(OSPlatform.Linux), runtimePath, runTimeArgs);
				MonitorRuntimeMutex();
				ApplyConfiguration();
			}
			catch (Exception ex)
			{
				SendLog(string.Format(StringTable.RedundancyServer_Failed, ex.Message));
			}
			finally
			{
				Cursor = new Cursor(StandardCursorType.Arrow);
			}

			return Task.CompletedTask;
		}

		private bool EnsureProjectsFolder()
		{
			try
			{
				// Create the projects folder if it is missing; don't start the redundancy if it can't be created
				if (!Directory.Exists(RedundancyProjectsPath))
				{
					Directory.CreateDirectory(RedundancyProjectsPath);

					// CreateDirectory can return without an exception, so existence is checked
					// again before starting.
					if (!Directory.Exists(RedundancyProjectsPath))
					{
						SendLog(StringTable.RedundancyServer_FolderNotCreated);
						SendLog(StringTable.RedundancyServer_Stopped);
						return false;
					}
				}

				return true;
			}
			catch
			{
				SendLog(StringTable.RedundancyServer_FolderNotCreated);
			}

			SendLog(StringTable.RedundancyServer_Stopped);
			return false;

		}

		private static string GetRuntimeArguments(bool isLinux)
		{
			if (isLinux)
			{
				// Linux gets a single key=value argument.
				return "IsRedundancyServer=true";
			}

			// Windows gets three positional arguments: an empty quoted first argument, the quoted
			// unit-test flag and the unquoted port.
			return $"\"\" \"{ProjectSettingsHandler.IsUnitTest}\" {RedundancyHelper.RedundancyPort}";
		}

		private static Process RunAsAdmin(bool isLinux, object name, object processId)
		{
			try
			{
				if (isLinux)
				{
					// Here processId carries the argument string; "exec bash" keeps the terminal
					// open after the runtime ends, and the returned process is the terminal, not
					// the runtime itself.
					string arguments = name + " " + processId;
					string terminal = LinuxHelper.GetTerminalCommand();
					var startInfo = new ProcessStartInfo
					{
						FileName = terminal,
						Arguments = $"-- bash -c \"{arguments}; exec bash\"",
						UseShellExecute = false,
						RedirectStandardOutput = true,
						RedirectStandardError = true
					};

					var process = new Process
					{
						StartInfo = startInfo,
						EnableRaisingEvents = true
					};
					process.Start();

					return process;
				}
				else
				{
					return Process.Start(name.ToString(), processId.ToString());
				}
			}
			catch (Exception)
			{
				return new Process();
			}
		}

		private void MonitorRuntimeMutex()
		{
			using (Mutex mutex = new Mutex(initiallyOwned: false, "2B8997F1-23D0-4852-A968-340E2A9304DE"))
			{
				// Each pass acquires and frees the mutex while it is still free; once the runtime
				// holds it, WaitOne times out after 100 ms and the method returns, giving up after
				// at most 100 passes.
				for (int tryCount = 0; tryCount < 100; tryCount++)
				{
					if (runtimeProcess.HasExited || !mutex.WaitOne(100))
					{
						return;
					}

					mutex.ReleaseMutex();
					Thread.Sleep(10);
				}
			}
		}

		private static bool TryStopRuntime()
		{
			int counter = 0;
			if (runtimeProcess != null && !runtimeProcess.HasExited)
			{
				runtimeProcess.CloseMainWindow();

				// At most 10 waits of one second each, so about 10 s in total.
				while (!runtimeProcess.HasExited && counter < 10)
				{
					counter++;
					runtimeProcess.WaitForExit(1000);
				}
			}

			// A null process counts as stopped.
			return runtimeProcess?.HasExited ?? true;
		}

		private static void KillRuntimeAsRoot()
		{
			// pkexec asks for root rights to end every RunTimeLnx process; errors are ignored, and
			// WaitForExit blocks the caller until it finishes.
			var startInfo = new ProcessStartInfo
			{
				FileName = "pkexec",
				Arguments = "killall RunTimeLnx",
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};

			try
			{
				Process process = Process.Start(startInfo);
				process?.WaitForExit();
			}
			catch (Exception)
			{
			}
		}

		private void ApplyConfiguration()
		{
			// A non-numeric port leaves the current GrpcServerPort unchanged.
			if (int.TryParse(RedundancyPort, out int grpcPort))
			{
				ValroVoPorts.GrpcServerPort = grpcPort;
			}

			if (ClientLocal != null)
			{
				ClientLocal.Close();
				clientLocal = null;
			}

			// Old timers are disposed before being replaced so a restart does not leave them
			// firing; both new ones first fire after 1 s, then every 1 s.
			pollTimer?.Dispose();
			pollTimer = new Timer(new TimerCallback(GetRedundancyServerStatus), null, 1000, 1000);

			statusTimer?.Dispose();
			statusTimer = new Timer(new TimerCallback(GetServerStatus), null, 1000, 1000);

			ClientLocal?.SetProjectsPath(RedundancyProjectsPath);
			ClientLocal?.SetLoggerPath(RedundancyLoggerPath);

			SendLog(StringTable.RedundancyServer_Started);
		}
	}
}
