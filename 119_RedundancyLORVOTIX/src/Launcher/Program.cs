/*
 * Starts the desktop application: Main builds an Avalonia AppBuilder configured with App, platform
 * detection, the Inter font and trace logging at warning level. It then runs that builder under
 * the classic desktop lifetime, passing the command-line arguments through.
 */
namespace Launcher
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Threading.Tasks;
    using global::Avalonia;
    using global::Avalonia.Controls;
    using global::Avalonia.Markup;
    using global::Avalonia.Logging;
    using RedundancyLORVOTIX.Avalonia;

    /// <summary>
    /// Classe Program
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// Lance l'application graphique
        /// </summary>
        /// <param name="args">Arguments de lancement</param>
        [STAThread]
        public static void Main(string[] args)
        {
            // This call blocks until the application shuts down, and only then does Main return.
            BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
        }

        /// <summary>
        /// Construit l'application
        /// </summary>
        /// <returns>Constructeur de l'application</returns>
        public static AppBuilder BuildAvaloniaApp()
            => AppBuilder.Configure<App>()
                .UsePlatformDetect()
                .WithInterFont()
                .LogToTrace(LogEventLevel.Warning);
    }
}
