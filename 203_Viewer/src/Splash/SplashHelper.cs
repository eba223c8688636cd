using Kernel.Helpers;
using System;
using System.Threading;

namespace Viewer.Splash
{
    /// <summary>
    /// Handhabt den SplashScreen.
    /// </summary>
    public class SplashHelper : ISplash
    {
        #region Private Fields

        private Thread thread;
        private SplashWindow window;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gibt an, ob der SplashScreen gerade geöffnet ist.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                // True only once the splash thread has created the window, so it can still be
                // false for a moment after Start returns.
                return thread != null && window != null;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Aktualisiert die Beschreibung.
        /// </summary>
        /// <param name="description"></param>
        public void UpdateDescription(string description)
        {
            // Pumps the caller's message queue so its own UI stays responsive while loading.
            WPFHelpers.WPFHelper.DoEvents();

            if (!IsRunning)
            {
                return;
            }

            // The window belongs to the splash thread, so it may only be changed through its
            // Dispatcher; Invoke blocks until the text is set.
            window.Dispatcher.Invoke(() =>
            {
                window.CurrentMessage = description ?? string.Empty;
                window.UpdateLayout();
            });
        }

        /// <summary>
        /// Startet den Splashscreen mit der übergebenen Beschreibung.
        /// </summary>
        /// <param name="description">Die Beschreibung, die angezeigt werden soll.</param>
        public void Start(string description)
        {
            // Wenn der SplastScreen noch geöffnet ist, dann schließen wir diesen
            Close();

            // Startet den Splashscreen
            thread = new Thread(() =>
            {
                // Runs on the splash thread; the window must be created on the thread that shows
                // it.
                window = new SplashWindow(description);
                window.Closed += OnWindowClosed;

                window?.UpdateLayout();

                window?.ShowDialog();
            });

            // WPF windows require a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            // Waits at most 100 ms for the window to appear; Start returns even if it has not.
            thread.Join(100);
            WPFHelpers.WPFHelper.DoEvents();
        }

        /// <summary>
        /// Schließt den SplashScreen
        /// </summary>
        public void Close()
        {
            // Local copy, because OnWindowClosed can clear the field from the splash thread at any
            // time.
            SplashWindow winow = window;

            winow?.Dispatcher?.Invoke(CloseWindow);

            WPFHelpers.WPFHelper.DoEvents();
            window = null;

            if (thread != null)
            {
                thread.Interrupt();
                thread = null;
                WPFHelpers.WPFHelper.DoEvents();
            }
        }

        /// <summary>
        /// Schließt das Fenster
        /// </summary>
        private void CloseWindow()
        {
            if (window != null)
            {
                // Setting DialogResult closes the modal window, which ends ShowDialog and lets the
                // splash thread finish.
                window.DialogResult = true;
            }
        }

        /// <summary>
        /// Raised on the splash thread once the window is gone.
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            window = null;
        }

        #endregion Public Methods
    }
}
