using System.IO;
using System.Threading;
using System.Windows;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;

namespace Suite
{
    /// <summary>
    /// Suite.exe [project.prj]: loads the project's settings, migrates a project saved by an older
    /// version and opens the main window that creates the editors.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            System.Globalization.CultureInfo culture = InternationalizationHelper.GetCulture();
            StringTable.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The editor works on the project files of this machine: neither runtime, viewer nor
            // remote client.
            Program.IsRuntime = false;
            Program.IsViewer = false;
            Program.IsRemote = false;

            // The migration's message boxes close before the main window opens: they must not end the program.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            if (e.Args.Length > 0)
            {
                Paths.Project = Path.GetFullPath(e.Args[0]);
                ProjectSettingsHandler.initProjectSettings(Paths.Project);
                new MigratorVersionHelper.Migrator(null).CheckVersions();
            }

            MainWindow = new MainWindow();
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
        }
    }
}
