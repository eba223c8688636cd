/*
 * Backs the redundancy window's bindings and buttons: the path, port, IP and last-project
 * properties are stored on RedundancyHelper and raise PropertyChanged so the bound controls
 * refresh. The paths are also pushed to ClientLocal while IsRunning is true. The local status
 * setter notifies "Status" and "Toggle" and recolors the status ellipse. The run and switch
 * handlers call ClientLocal on a background task, then assign this window to the view model's
 * FormProg0. SendLog puts each message at the top of the on-screen list and appends it to a file
 * in the folder typed in LogPathTextBox.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using Avalonia.Media;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;

using Kernel.Helpers;
using Kernel.AppClient;
using ConfigSuite.Internationalization;

namespace RedundancyLORVOTIX.Avalonia
{
    /// <summary>
    /// Classe permettant de gérer la page configuration de la redondance du soft de configuration
    /// </summary>
    public partial class RedundancyServerWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Evenement de changement d'une propriété
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged
        {
            // Subscriptions are forwarded to the propertyChanged delegate, which
            // RaisePropertyChanged is expected to invoke.
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        /// <summary>
        /// Renvoi l'état de redondance en local
        /// </summary>
        public RedundancyHelper.StatusOfRedundancy LocalRedundancyStatus
        {
            get => redundancyStatus;
            protected set
            {
                // The field is assigned first so that bound readers of "Status" and "Toggle", and
                // UpdateStatusColors, all see the new value.
                redundancyStatus = value;
                RaisePropertyChanged(new[] { "Status" });
                RaisePropertyChanged(new[] { "Toggle" });
                UpdateStatusColors();
            }
        }

        /// <summary>
        /// Renvoi l'inverse de Status
        /// </summary>
        public bool Toggle => LocalRedundancyStatus != RedundancyHelper.StatusOfRedundancy.Stopped;

        /// <summary>
        /// Méthode permettant de changer la couleur de l'ellipse de redondance
        /// </summary>
        private void UpdateStatusColors()
        {
            global::Avalonia.Controls.Shapes.Ellipse el = EllipseFlag;
            IImmutableSolidColorBrush c;

            // The branch is chosen by the enum member's name. For example, Active becomes "Active"
            // and gives light green, while Stopped or any other name falls through to red.
            string s = LocalRedundancyStatus.ToString();
            if (s == "Waiting")
            {
                c = Brushes.Yellow;
            }
            else if (s == "StandBy")
            {
                c = Brushes.Blue;
            }
            else if (s == "Active")
            {
                c = Brushes.LightGreen;
            }
            else
            {
                c = Brushes.Red;
            }

            el.Fill = c;
        }

        /// <summary>
        /// Chemin des projets pour redondance
        /// </summary>
        public string RedundancyProjectsPath
        {
            get => RedundancyHelper.RedundancyProjectsPath;
            set
            {
                RedundancyHelper.RedundancyProjectsPath = value;
                // While the server is stopped, only the stored value changes and ClientLocal is
                // not called.
                if (IsRunning)
                {
                    ClientLocal.SetProjectsPath(value);
                }

                RaisePropertyChanged(new[] { "RedundancyProjectsPath" });
            }
        }

        /// <summary>
        /// Chemin du logger
        /// </summary>
        public string RedundancyLoggerPath
        {
            get => RedundancyHelper.RedundancyLoggerPath;
            set
            {
                RedundancyHelper.RedundancyLoggerPath = value;
                if (IsRunning)
                {
                    ClientLocal.SetLoggerPath(value);
                }

                RaisePropertyChanged(new[] { "RedundancyLoggerPath" });
            }
        }

        /// <summary>
        /// Port de redondance
        /// </summary>
        public string RedundancyPort
        {
            get => RedundancyHelper.RedundancyPort;
            set
            {
                // Unlike the two path setters, this one never calls ClientLocal, even while the
                // server is running.
                RedundancyHelper.RedundancyPort = value;
                RaisePropertyChanged(new[] { "RedundancyPort" });
            }
        }

        /// <summary>
        /// IP 1 de redondance
        /// </summary>
        public string RedundancyIP1
        {
            get => RedundancyHelper.RedundancyIP1;
            set
            {
                RedundancyHelper.RedundancyIP1 = value;
                RaisePropertyChanged(new[] { "RedundancyIP1" });
            }
        }

        /// <summary>
        /// IP 2 de redondance
        /// </summary>
        public string RedundancyIP2
        {
            get => RedundancyHelper.RedundancyIP2;
            set
            {
                RedundancyHelper.RedundancyIP2 = value;
                RaisePropertyChanged(new[] { "RedundancyIP2" });
            }
        }

        /// <summary>
        /// Dernier projet reçu par la redondance
        /// </summary>
        public string RedundancyLastProject
        {
            get => RedundancyHelper.RedundancyLastProject;
            set
            {
                RedundancyHelper.RedundancyLastProject = value;
                RaisePropertyChanged(new[] { "RedundancyLastProject" });
            }
        }

        /// <summary>
        /// Méthode permettant de démarré et stoper le listener
        /// </summary>
        private async void OnRunClickAsync(object? sender, RoutedEventArgs e)
        {
            // The stop or start call runs on the thread pool so the window stays responsive while
            // it is in progress.
            await Task.Run(() =>
            {
                if (IsRunning)
                {
                    ClientLocal.StopRedundancyServer();
                }
                else
                {
                    try
                    {
                        // Any exception thrown while starting is discarded, so a failed start
                        // leaves the state as it was and shows no message.
                        RedundancyHelper.Run(ClientLocal);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            });

            // Once the await finishes, execution is back on the UI context, so the view model is
            // updated only after the start or stop call has returned.
            if (DataContext is MainWindowViewModel m)
            {
                m.FormProg0 = this;
            }
        }

        /// <summary>
        /// Contenu du bouton
        /// </summary>
        public string ButtonContent
        {
            get
            {
                // The label is computed on each read and is not raised through PropertyChanged
                // here.
                if (IsRunning)
                    return StringTable.RedundancyServer_btnStop;

                return StringTable.RedundancyServer_btnRun;
            }
        }

        /// <summary>
        /// Envoi les logs dans l'interface
        /// </summary>
        /// <param name="msg">Message reçu</param>
        public void SendLog(string msg)
        {
            try
            {
                FileStream fs;
                RedundancyLoggerItem newr = new RedundancyLoggerItem(msg);
                // Inserting at index 0 keeps the newest message first in the list.
                lLoggerItems.Insert(0, newr);

                // The folder is read from the text box, not from RedundancyLoggerPath. If the box
                // is empty, the message is only shown and not written to disk.
                if (!string.IsNullOrEmpty(LogPathTextBox.Text))
                {
                    if (!Directory.Exists(LogPathTextBox.Text))
                    {
                        Directory.CreateDirectory(LogPathTextBox.Text);
                    }

                    // FileMode.Append adds to RedundancyLogger.txt and creates the file if it is
                    // missing. Disposing the StreamWriter also closes this FileStream.
                    fs = new FileStream(Paths.FormPath(LogPathTextBox.Text, "RedundancyLogger.txt"), FileMode.Append, FileAccess.Write);
                    using StreamWriter sr = new StreamWriter(fs);
                    sr.WriteLine(newr.Serialize());
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Effacer les logs
        /// </summary>
        private void OnClearLogClick(object? sender, RoutedEventArgs e)
        {
            // Only the on-screen list is emptied. Lines already written to RedundancyLogger.txt
            // are kept.
            lLoggerItems.Clear();
        }

        /// <summary>
        /// Méthode permettant de se connecter à l'adresse 2
        /// </summary>
        private async void OnStartStopClickAsync(object? sender, RoutedEventArgs e)
        {
            await Task.Run(() =>
            {
                // SwitchMasterListener runs off the UI thread, just like the start and stop call
                // in OnRunClickAsync.
                ClientLocal.SwitchMasterListener();
            });

            if (DataContext is MainWindowViewModel m)
            {
                m.FormProg0 = this;
            }
        }

        /// <summary>
        /// Méthode permettant de télécharger le projet en cours depuis la seconde IP
        /// </summary>
        private void RedundancyFetchProject_Clicked(object? sender, RoutedEventArgs e)
        {
            // This call runs on the UI thread and is not wrapped in a try block, so its exceptions
            // reach the event dispatcher.
            ClientLocal.DownloadRedundancyProject();
        }
    }
}
