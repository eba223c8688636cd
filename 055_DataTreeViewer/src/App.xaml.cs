/*
 * Sets the thread and string-table culture when the app is constructed, then at startup checks run
 * permission, optionally points the runtime connection at a remote host and port taken from the
 * arguments, and loads project settings before showing the main window. The project load result is
 * passed to the window, and project date and time formats are applied to the shared culture
 * object. Crash and unhandled-exception handlers are attached only after the window is shown, and
 * closing that window ends the whole process.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using DataTreeViewer;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Messages;
using WPFHelpers;
using WPFHelpers.Dialogs;

namespace DataTreeViewer;

public partial class App : Application
{
	public App()
	{
		CultureInfo culture = InternationalizationHelper.GetCulture();
		StringTable.Culture = culture;
		Thread.CurrentThread.CurrentUICulture = culture;
		Thread.CurrentThread.CurrentCulture = culture;
	}

	private void Application_Startup(object sender, StartupEventArgs e)
	{
		if (!ProcessHelper.HasPermissionToRun(e.Args))
		{
			return;
		}
		bool isLocal = true;
		// Remote mode needs at least two arguments: the host first, then the port text.
		if (e.Args.Length > 1)
		{
			string remoteIP = e.Args[0];
			int grpcServerPort;
			// If the port text does not parse, the current ValroVoPorts value is kept. The host
			// is still applied.
			if (!int.TryParse(e.Args[1], out grpcServerPort))
			{
				grpcServerPort = ValroVoPorts.GrpcServerPort;
			}
			ValroVoPorts.GrpcServerPort = grpcServerPort;
			global::ConfigSuite.RuntimeConfiguration.Program.RemoteIP = remoteIP;
			isLocal = false;
		}
		// Runs after the remote host and port are applied, so those values are already set when
		// the runtime connection is checked.
		bool initialized = InitializeProject();
		MainWindow mainWindow = new MainWindow(isLocal, initialized);
		// WPF makes the first window created the application's MainWindow, so this refers to the
		// window built above.
		base.MainWindow.Closed += MainWindow_Closed;
		ConfigurationHelper.SetWindowImage(mainWindow, "DataWatcher");
		base.MainWindow.Show();
		AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
		Kernel.Helpers.Logger.RegisterOnAppCrash(OnAppCrash);
	}

	/// <summary>
	/// Returns false only when there is no runtime connection or no project file; a failed settings
	/// check still returns true after the message box.
	/// </summary>
	private bool InitializeProject()
	{
		if (!global::Kernel.Clients.HelpersServiceClients.HasRuntimeConnection())
		{
			return false;
		}
		RedundancyHelper.SetRemoteIPBasedOnRedundancy();
		global::Kernel.Helpers.Paths.ProjectPath = global::Kernel.Clients.HelpersServiceClients.GetAppPath();
		global::Kernel.Helpers.Paths.ProjectFile = HelpersServiceClients.GetProjectFile();
		// Same object that the constructor assigned, so the date and time overrides below change
		// the culture already in use.
		CultureInfo culture = StringTable.Culture;
		if (string.IsNullOrEmpty(global::Kernel.Helpers.Paths.ProjectFile))
		{
			return false;
		}
		if (!ConfigSuite.ProjectSettings.ProjectSettingsHandler.initProjectSettings(global::Kernel.Helpers.Paths.Project))
		{
			CustomMessageBox.Show(StringTable.Error_HashDoesntMatch_DlgMsg, StringTable.Error_HashDoesntMatch_DlgTitle, MessageBoxButton.OK);
		}
		if (culture == null)
		{
			return true;
		}
		if (ProjectSettingsHandler.CurrentProjectSetting == null)
		{
			return true;
		}
		if (!string.IsNullOrEmpty(ProjectSettingsHandler.DateFormat))
		{
			culture.DateTimeFormat.ShortDatePattern = ProjectSettingsHandler.DateFormat;
		}
		if (!string.IsNullOrEmpty(ProjectSettingsHandler.DateSeparator))
		{
			culture.DateTimeFormat.DateSeparator = ProjectSettingsHandler.DateSeparator;
		}
		if (!string.IsNullOrEmpty(ProjectSettingsHandler.TimeFormat))
		{
			culture.DateTimeFormat.LongTimePattern = ProjectSettingsHandler.TimeFormat;
		}
		return true;
	}

	private void MainWindow_Closed(object sender, EventArgs e)
	{
		global::System.Windows.Application.Current.Shutdown();
		// Kill follows Shutdown so the process ends even if other work would keep it alive.
		Process.GetCurrentProcess().Kill();
	}

	private void OnAppCrash(MessageData msg)
	{
		new AppCrashWindow(msg, AppCrashWindow.CrashAppName.DataWatcher).ShowDialog();
	}

	private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
	{
		// Logging is skipped until a project file is known.
		if (string.IsNullOrEmpty(global::Kernel.Helpers.Paths.ProjectFile))
		{
			return;
		}
		if (e.ExceptionObject is Exception exception)
		{
			RuntimeLogger.Log(LogLevel.MessageSeverity.CriticalError, RuntimeSource.DataWatcher, exception);
		}
	}
}
