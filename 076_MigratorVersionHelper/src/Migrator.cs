/*
 * Checks whether the open project and its editors' documents come from an older suite version and,
 * once the user agrees, upgrades them while a progress window runs on its own thread.
 * CheckVersions asks each editor whether it needs upgrading, keeps the ones that do and asks the
 * user for consent. It can then run a project backup on an STA thread, and upgrades project
 * settings first and each kept editor after. A second STA thread builds a small window and keeps
 * it alive until _showSplash turns false; its texts follow MigratingFile and CurrentEditorName
 * through PropertyChanged. The caller's window is hidden during the upgrade and shown again
 * afterwards, and cancellation or failure is logged instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Kernel.Exceptions;
using WPFHelpers;
using WPFHelpers.Dialogs;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DatabaseEditor;
using DriverEditor;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using ReportEditor;
using AlarmsEditor;
using OPCDAClientEditor;
using OPCUAClientEditor;
using Editors;
using Paths = Kernel.Helpers.Paths;

namespace MigratorVersionHelper
{
    // Inside the namespace, so that it wins over MibBrowser's top-level namespace Configuration.
    using Configuration = ConfigSuite.Configuration;

    public class Migrator : INotifyPropertyChanged
    {
        /// <summary>
        /// Window from the caller, collapsed while upgrading and made visible again in the finally
        /// block; when null, DrawSplash(Visibility) does nothing.
        /// </summary>
        private Window _splash;
        /// <summary>
        /// Editors whose CheckVersion returned true, in the order they were created; UpgradeVersion
        /// is called on them in that same order.
        /// </summary>
        private List<IEditor> _modifiedEditors;
        /// <summary>
        /// Shared between the calling thread, which clears it when upgrading ends, and the progress
        /// thread, which polls it every 500 ms to know when to stop.
        /// </summary>
        private bool _showSplash;
        /// <summary>
        /// These controls are created on the progress thread, so other threads change them only
        /// through their own Dispatcher.
        /// </summary>
        private StackPanel _splashPanel;
        private TextBlock _currentEditorNameTextBlock;
        private ProgressBar _progressBar;
        private TextBlock _textBlockMigratingFile;
        private string _pMigratingFile;
        public string _sCurrentEditorName;

        public Migrator(Window splash)
        {
            _splash = splash;
            _modifiedEditors = new List<IEditor>();
            _showSplash = true;
            _pMigratingFile = "";
            _sCurrentEditorName = "";
        }

        /// <summary>
        /// Runs the whole version check; it returns normally even on cancel or error, leaving the
        /// outcome in Configuration.Version flags and the log.
        /// </summary>
        public void CheckVersions()
        {
            // With no project loaded there is nothing to check.
            if (ProjectSettingsHandler.CurrentProjectSetting == null)
                return;

            try
            {
                //Check if it is a transient version of Suite
                if (!Configuration.Version.PhiSuiteOldVersion.StartsWith("t"))
                {
                    // Kept so that a project whose settings alone are outdated still goes through
                    // the migration below.
                    bool updatedPrjSetting = Configuration.Version.CheckVersionProjectSettings();

                    IEditor driverEditor, graphicsEditor, reportEditor, databaseEditor, alarmsEditor, opcDAEditor, opcUAEditor;

                    // Each editor follows the same pattern: create it, ask CheckVersion, and only
                    // if true register the progress callback and queue it for upgrading.
                    graphicsEditor = new Graphics.GEditor();
                    if (graphicsEditor.CheckVersion())
                    {
                        graphicsEditor.RegisterOnUpdateMigratingDocument(OnUpdateMigratingDocument);
                        _modifiedEditors.Add(graphicsEditor);
                    }
                    alarmsEditor = new AlarmsEditor.AEditor();
                    if (alarmsEditor.CheckVersion())
                    {
                        alarmsEditor.RegisterOnUpdateMigratingDocument(OnUpdateMigratingDocument);
                        _modifiedEditors.Add(alarmsEditor);
                    }
                    reportEditor = new RepEditor();
                    if (reportEditor.CheckVersion())
                    {
                        reportEditor.RegisterOnUpdateMigratingDocument(OnUpdateMigratingDocument);
                        _modifiedEditors.Add(reportEditor);
                    }
                    databaseEditor = new DatabaseEditor.DBEditor();
                    if (databaseEditor.CheckVersion())
                    {
                        databaseEditor.RegisterOnUpdateMigratingDocument(OnUpdateMigratingDocument);
                        _modifiedEditors.Add(databaseEditor);
                    }
                    opcDAEditor = new OPCDAClientEditor.OPCDAEditor();
                    if (opcDAEditor.CheckVersion())
                    {
                        opcDAEditor.RegisterOnUpdateMigratingDocument(OnUpdateMigratingDocument);
                        _modifiedEditors.Add(opcDAEditor);
                    }
                    opcUAEditor = new OPCUAClientEditor.OPCUAEditor();
                    if (opcUAEditor.CheckVersion())
                    {
                        opcUAEditor.RegisterOnUpdateMigratingDocument(OnUpdateMigratingDocument);
                        _modifiedEditors.Add(opcUAEditor);
                    }
                    driverEditor = new DriverEditor.DriverEditor();
                    if (driverEditor.CheckVersion())
                    {
                        driverEditor.RegisterOnUpdateMigratingDocument(OnUpdateMigratingDocument);
                        _modifiedEditors.Add(driverEditor);
                    }

                    // When nothing is outdated, no question is asked and control goes straight to
                    // the success check further down.
                    if (updatedPrjSetting || _modifiedEditors.Count > 0)
                    {
                        // Any answer other than Yes throws CancelVersionMigration, which the first
                        // catch handles; this skips every later step, including setting
                        // MigrationConfirmed.
                        if (CustomMessageBox.Show(string.Format(StringTable.MigrationVerson_Question,
                                Configuration.Version.GetPhiSuiteOldVersion()),
                                StringTable.Project_Migration_Title,
                                MessageBoxButton.YesNo) !=
                            MessageBoxResult.Yes)
                            throw new CancelVersionMigration();
                        // The alarms check file is removed before upgrading, so a file found at
                        // the end was written during this run.
                        string alarmsMigrationFileName = Paths.FormPath(Paths.ProjectPath, "Alarm Migration.txt"); 

                        bool bckAlarm = (!string.IsNullOrEmpty(alarmsMigrationFileName)) && File.Exists(alarmsMigrationFileName);

                        if (bckAlarm)
                        {
                            File.Delete(alarmsMigrationFileName);
                        }

                        // This is set before the upgrades. A failed upgrade skips the success
                        // branch below, because its exception reaches the outer handler.
                        Configuration.Version.MigrationConfirmed = true;

                        // Optional backup, with Yes preselected; declining it continues straight
                        // to the upgrade.
                        if (CustomMessageBox.Show(StringTable.Project_Migration_SimpleBackup,
                                StringTable.Project_Migration_Backup_Title,
                                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) ==
                            MessageBoxResult.Yes)
                        {
                            // Se inicia el backup
                            var threadBackup = new Thread(delegate ()
                            {
                                // The confirmation handler is attached only for the length of this
                                // backup call. The thread is STA so the dialogs can run on it, and
                                // Join below blocks until the backup ends, so no upgrade starts
                                // before it.
                                BackupHelper.ConfirmBackupEvent += aux_confirmBackup;
                                BackupHelper.BeginProjectBackup(null, true);
                                BackupHelper.ConfirmBackupEvent -= aux_confirmBackup;
                            });
                            threadBackup.SetApartmentState(ApartmentState.STA);
                            threadBackup.Start();
                            threadBackup.Join();
                        }

                        // Raised for the whole upgrade and lowered again in the finally block,
                        // even when an upgrade throws.
                        Configuration.Version.MigratingProject = true;
                        WPFHelper.DoEvents();

                        try
                        {
                            try
                            {
                                // Hides the caller's window before the progress window appears.
                                DrawSplash(Visibility.Collapsed);
                                // Set before the thread starts so the progress loop does not exit
                                // on its first check.
                                _showSplash = true;
                                // A method group taking an object matches
                                // ParameterizedThreadStart; Start is called without an argument,
                                // so sender is null.
                                var threadMigration = new Thread(DrawSplash);
                                threadMigration.SetApartmentState(ApartmentState.STA);
                                threadMigration.Start();

                                // Project settings are upgraded before any editor, and each
                                // message they return is logged at Info level.
                                if (updatedPrjSetting)
                                {
                                    CurrentEditorName = StringTable.ProjectSettings;
                                    MigratingFile = "";

                                    List<string> ListMessages = new List<string>();
                                    Configuration.Version.UpgradeVersionProjectSettings(ListMessages);
                                    foreach (var w in ListMessages)
                                    {
                                        Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, w);
                                    }
                                }

                                // CurrentEditorName changes the progress heading; MigratingFile is
                                // cleared so the previous editor's last file is not shown under
                                // the new name.
                                foreach (var driver in _modifiedEditors)
                                {
                                    CurrentEditorName = driver.Name;
                                    MigratingFile = "";
                                    driver.UpgradeVersion();
                                }

                                // Keeps the progress window on screen for 2.5 seconds after the
                                // last upgrade before the finally block stops it.
                                Thread.Sleep(2500);
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                        finally
                        {
                            // Clearing the flag lets the progress loop end within about 500 ms;
                            // this thread does not wait for it.
                            if (_showSplash)
                                _showSplash = false;
                            // Restores the caller's window, whether or not the upgrade succeeded.
                            DrawSplash(Visibility.Visible);
                            Configuration.Version.MigratingProject = false;
                        }
                    }

                    // After an agreed migration MigrationConfirmed is already true, so one that
                    // finished without an exception always lands here; an exception goes to the
                    // outer handler first.
                    if (Configuration.Version.PhiSuiteOldVersion == "0.0.0.0" || Configuration.Version.MigrationConfirmed)
                    {
                        Configuration.Version.VersionError = false;
                        ProjectSettingsHandler.saveProjectSettings();

                        string successMessage = StringTable.Migration_Success;
                        // When the alarms upgrade left a check file, its path is added to the
                        // success message so the user can review it.
                        string alarmsCheckFileName = Paths.FormPath(Paths.ProjectPath, "Alarm Migration.txt");
                        if (File.Exists(alarmsCheckFileName))
                            successMessage += string.Format(StringTable.AlarmsMigration_CheckFile, alarmsCheckFileName);

                        MessageData successLogMessage = new MessageData(successMessage, "");
                        Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, successLogMessage);
                    }

                    // Reached whether or not anything needed upgrading, but not after a cancel or
                    // an error.
                    Configuration.Version.MigrationConfirmed = true;
                }
            }
            catch (CancelVersionMigration)
            {
                // A refused migration is recorded as a version error rather than thrown to the
                // caller.
                Configuration.Version.VersionError = true;
                MessageData cancelLogMessage = new MessageData(StringTable.Migration_Cancel, "");
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, cancelLogMessage);
            }      
            catch (Exception e)
            {
                // Logs a fixed error line, then the exception itself as a second entry.
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                    StringTable.Migration_Error);
                MessageData LogMessage = new MessageData(e, "");
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, LogMessage);
            }
        }

        /// <summary>
        /// Answer given to BackupHelper when it finds an existing backup; true only when the user
        /// picks Yes. It runs on the backup thread.
        /// </summary>
        bool aux_confirmBackup()
        {
            return CustomMessageBox.Show(string.Format(StringTable.Main_ProjectBackup_ProjectBackupFound, Paths.ProjectFile),
                                         StringTable.Main_ProjectBackup_ProjectBackupFoundTitle,
                                         System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes;

        }
        /// <summary>
        /// Sets the caller window's visibility through its Dispatcher with BeginInvoke, so the
        /// change is queued; DoEvents then lets it be processed when called from that window's
        /// thread.
        /// </summary>
        private void DrawSplash(Visibility m)
        {
            if (_splash == null) return;

            _splash.Dispatcher.BeginInvoke(new Action(() => _splash.Visibility = m));
            WPFHelper.DoEvents();
        }

        /// <summary>
        /// Callback the editors invoke per document; for example, editor name and file are
        /// formatted into MigratingFile, which raises PropertyChanged for the progress window.
        /// </summary>
        private void OnUpdateMigratingDocument(IEditor e, string file)
        {
            MigratingFile = string.Format(StringTable.Migrator_MigratingFileDescription, e.Name, file);
        }



        /// <summary>
        /// Body of the progress thread: builds a 500x125 borderless window, shows it and pumps this
        /// thread until _showSplash is false. Any exception is swallowed so the window cannot stop
        /// the upgrade.
        /// </summary>
        private void DrawSplash(object sender)
        {
            try
            {
                var splash = new Window();
                // Centres the window on the primary screen once it has loaded.
                splash.Loaded += new System.Windows.RoutedEventHandler(SplashWindow_Loaded);
                splash.Tag = null;
                ConfigurationHelper.SetWindowImage(splash, "Suite");
                splash.WindowStyle = System.Windows.WindowStyle.None;
                // The user cannot close the window; it ends only with its thread's loop.
                splash.Closing += SplashClosing;
                splash.Height = 125;
                splash.Width = 500;
                splash.Style = new System.Windows.Style();

                //Panel
                _splashPanel = new StackPanel();

                _splashPanel.Orientation = Orientation.Vertical;
                _splashPanel.VerticalAlignment = VerticalAlignment.Center;
                _splashPanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                _splashPanel.Margin = new System.Windows.Thickness(10, 15, 10, 10);

                //_currentEditorNameTextBlock
                _currentEditorNameTextBlock = new TextBlock();
                _currentEditorNameTextBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                // The heading starts with whatever editor name is current when the thread builds
                // the window.
                _currentEditorNameTextBlock.Text = String.Format(StringTable.Migrator_Waiting, _sCurrentEditorName);
                _currentEditorNameTextBlock.Margin = new Thickness(0, 0, 0, 8);

                //_progressBar
                _progressBar = new ProgressBar();
                _progressBar.Height = 20;
                _progressBar.Width = 450;
                // Indeterminate, since no document count is known in advance.
                _progressBar.IsIndeterminate = true;

                _textBlockMigratingFile = new TextBlock();
                _textBlockMigratingFile.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                _textBlockMigratingFile.Margin = new Thickness(3);
                var b = new Binding("MigratingFile");
                b.Mode = BindingMode.TwoWay;
                b.NotifyOnSourceUpdated = true;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(_textBlockMigratingFile, TextBlock.TextProperty, b);

                _splashPanel.Children.Add(_currentEditorNameTextBlock);
                _splashPanel.Children.Add(_progressBar);
                _splashPanel.Children.Add(_textBlockMigratingFile);

                splash.Content = _splashPanel;

                ConfigurationHelper.SetWindowImage(splash, "Suite");

                // Text changes reach the controls through this handler, because the properties are
                // set on the migrating thread, not on this one.
                PropertyChanged += SplashPanel_PropertyChanged;

                splash.Show();

                // DoEvents processes this thread's queued work, so the window redraws and the
                // posted text updates run between 500 ms sleeps.
                while (_showSplash)
                {
                    WPFHelper.DoEvents();
                    Thread.Sleep(500);
                }
            }
            catch (Exception)
            {
                // No quiero que falle la actualizacion por el splash
            }
        }

        /// <summary>
        /// Posts each change to the thread that owns the control; other property names are ignored.
        /// </summary>
        private void SplashPanel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MigratingFile")
            {
                _textBlockMigratingFile.Dispatcher.BeginInvoke(new Action(() =>
                     _textBlockMigratingFile.Text = MigratingFile
                ));
                return;
            }
            if (e.PropertyName == "CurrentEditorName")
            {
                _currentEditorNameTextBlock.Dispatcher.BeginInvoke(new Action(() =>
                      _currentEditorNameTextBlock.Text = String.Format(StringTable.Migrator_Waiting, CurrentEditorName)
                 ));
                return;
            }
        }

        /// <summary>
        /// The setter raises PropertyChanged only on a real change; setting "" when the value is
        /// already "" notifies nobody.
        /// </summary>
        public string MigratingFile
        {
            get { return _pMigratingFile; }
            set
            {
                if (_pMigratingFile != value)
                {
                    _pMigratingFile = value;
                    SetChanged("MigratingFile");
                }
            }
        }

        /// <summary>
        /// Same change-only rule as MigratingFile; each new value rewrites the progress heading
        /// through SplashPanel_PropertyChanged.
        /// </summary>
        public string CurrentEditorName
        {
            get { return _sCurrentEditorName; }
            set
            {
                if (_sCurrentEditorName != value)
                {
                    _sCurrentEditorName = value;
                    SetChanged("CurrentEditorName");
                }
            }
        }


        //Adjust the center of the window
        private void SplashWindow_Loaded(object m, System.Windows.RoutedEventArgs e)
        {
            // Example: on a 1920x1080 screen with the 500x125 window, Left = 960 - 250 = 710 and
            // Top = 540 - 62.5 = 477.5.
            var window = m as Window;
            if (window == null)
                return;

            var width = System.Windows.SystemParameters.PrimaryScreenWidth;
            var height = System.Windows.SystemParameters.PrimaryScreenHeight;
            var objwidth = window.Width;
            var objheight = window.Height;
            window.Left = (width / 2) - (objwidth / 2);
            window.Top = (height / 2) - (objheight / 2);
        }

        //Avoid the window to be closed manually
        private void SplashClosing(object m, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling every Closing event keeps the window open until its thread stops.
            e.Cancel = true;
        }

        #region Notify method implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notifies the change of a property.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        public void SetChanged(string propertyName)
        {
            // Before the progress window subscribes, a property change raises nothing.
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
