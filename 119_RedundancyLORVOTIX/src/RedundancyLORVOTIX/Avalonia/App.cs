/*
 * Configures the Avalonia application by loading its XAML, then applying one culture to string
 * lookups and the current thread. After framework initialization, it shows a
 * RedundancyServerWindow as main window in a desktop lifetime only when
 * ProcessHelper.HasPermissionToRun allows it; otherwise the process exits.
 */
namespace RedundancyLORVOTIX.Avalonia
{
    using global::Avalonia;
    using global::Avalonia.Controls.ApplicationLifetimes;
    using global::Avalonia.Markup.Xaml;
    using global::System.Globalization;
    using global::System.Threading;
    using Kernel.Helpers;

    /// <summary>
    /// Classe App
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// Initialise l'application
        /// </summary>
        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);

            var culture = ConfigSuite.Internationalization.InternationalizationHelper.GetCulture();
            ConfigSuite.Internationalization.StringTable.Culture = culture;
            // Both thread cultures are set so that formatting and resource lookups match the
            // string table's culture.
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <inheritdoc/>
        public override void OnFrameworkInitializationCompleted()
        {
            if (ProcessHelper.HasPermissionToRun(null))
            {
                if (this.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
                {
                    desktop.MainWindow = new RedundancyServerWindow();
                }

                base.OnFrameworkInitializationCompleted();
            }
            else
            {
                // Exit code 0 is returned even when permission is refused, so callers see no
                // failure status.
                System.Environment.Exit(0);
                return;
            }
        }
    }
}
