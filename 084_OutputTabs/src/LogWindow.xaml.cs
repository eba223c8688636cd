/*
 * Part of a log grid control that fills its retention check boxes and text boxes from
 * ProjectSettingsHandler, picks the culture for formatting, adds incoming messages to the log
 * queue when their severity passes the level filter, copies selected rows on Ctrl+C, blocks cell
 * editing and clears the queue. LoadSettings and the Loaded handlers read the same stored values,
 * so the controls end up showing them whichever runs.
 */
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Messages;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers.Controls;
using WPFHelpers.Utils;

namespace OutputTabs
{
    using System.Threading;

    /// <summary>
    /// Interaction logic for LogWindow.xaml
    /// </summary>
    public partial class LogWindow : DataGridFix, INotifyPropertyChanged
    {
        private void LoadSettings()
        {
            chkSaveDumpFiles.IsChecked = ProjectSettingsHandler.SaveDumpFiles;
            txtDaysToKeepDumpFiles.Text = ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
            chkSaveRuntimeLogFiles.IsChecked = ProjectSettingsHandler.SaveRuntimeLogFiles;
            txtNumberOfRuntimeLogFilesToKeep.Text = ProjectSettingsHandler.NumberOfRuntimeLogFilesToKeep.ToString();

            // With no current project setting, the thread culture is used without reading the
            // format string.
            if (ProjectSettingsHandler.CurrentProjectSetting == null)
            {
                culture = Thread.CurrentThread.CurrentCulture;
            }
            else
            {
                // "tt" is the AM/PM designator in .NET format strings. A format such as "hh:mm:ss
                // tt" selects en-US so the designator is produced; otherwise the thread culture is
                // kept.
                if (ProjectSettingsHandler.DateTimeFormatWithSeparator.IndexOf("tt", 0, ProjectSettingsHandler.DateTimeFormatWithSeparator.Length) != -1)
                    culture = CultureInfo.CreateSpecificCulture("en-US");
                else
                    culture = Thread.CurrentThread.CurrentCulture;
            }
        }


        public void CheckBoxLoad(object sender, RoutedEventArgs e)
        {         
             
            chkSaveDumpFiles.IsChecked = ProjectSettingsHandler.SaveDumpFiles;
            chkSaveRuntimeLogFiles.IsChecked = ProjectSettingsHandler.SaveRuntimeLogFiles;
        }

        public void TextBoxLoad(object sender, RoutedEventArgs e)
        {
            // Any sender other than the dump-days box is treated as the runtime-log-count box.
            if (sender == this.txtDaysToKeepDumpFiles)
            {
                txtDaysToKeepDumpFiles.Text = ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
            }
            else
            {
                txtNumberOfRuntimeLogFilesToKeep.Text = ProjectSettingsHandler.NumberOfRuntimeLogFilesToKeep.ToString();
            }

             
        }

        private void HandleDeleteKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            DataGrid grid;
            // Only Ctrl+C with no other modifier copies the selected rows; every other key passes
            // through unhandled.
            if (e.Key != Key.C || Keyboard.Modifiers != ModifierKeys.Control)
            {
                return;
            }
            grid = (DataGrid) sender;
            CopySelectedRows(grid, new EventArgs());
            e.Handled = true;
        }

        /// <summary>
        /// Messages whose severity is above LogLevel are dropped, but every message is disposed
        /// either way.
        /// </summary>
        private void OnMessageReceived(MessageData args)
        {
            //Ignore Lower priority messages
            if (args.m_Severity <= LogLevel)
                AddLog(args.m_sMessage, args.m_Severity, args.m_Reference, args.m_dtMessageDate);

            args.Dispose();
            args = null;
        }

        private void OnBeginningEdit(object sender, System.Windows.Controls.DataGridBeginningEditEventArgs e)
        {
            // Cancelling every edit keeps all cells read-only.
            e.Cancel = true;
        }


        public void ClearLog()
        {
            logQueue.Clear();
        }

        /// <summary>
        /// Event-handler overload that delegates to the public ClearLog.
        /// </summary>
        private void ClearLog(object sender, EventArgs args)
        {
            ClearLog();
        }
    }

}
