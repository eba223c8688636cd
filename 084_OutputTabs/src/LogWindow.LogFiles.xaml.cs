/*
 * Handles the log window's file-related settings and its log export. The checkbox and text box
 * handlers write straight into static ProjectSettingsHandler properties and then call
 * pendingRuntimeUpdate, if one is set, so the change is passed on. The text boxes commit on Enter
 * or on losing focus, accept only positive integers, and reload the stored value on Escape or bad
 * input. SaveLogFile writes the queued log entries to a file the user picks, and CloseMenu closes
 * the context menu that holds a clicked element.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using WPFHelpers.Utils;
using WPFHelpers.Controls;
using System.Windows.Threading;
using System.IO;
using ConfigSuite.Internationalization;
using System.Collections.Concurrent;
using Kernel.Helpers;
using WPFHelpers.MockHelper;

namespace OutputTabs
	{
	public partial class LogWindow : DataGridFix, INotifyPropertyChanged
		{
		/// <summary>
		/// Stores the checkbox state in SaveDumpFiles, then signals pendingRuntimeUpdate if it is
		/// set.
		/// </summary>
		private void DumpFilesCheckChanged(object sender, EventArgs e)
			{
			if (sender is CheckBox)
				{
				bool? val = (sender as CheckBox).IsChecked;
				ConfigSuite.ProjectSettings.ProjectSettingsHandler.SaveDumpFiles = val.Value;
				if (pendingRuntimeUpdate != null)
					pendingRuntimeUpdate();
				}
			}

		/// <summary>
		/// Commits the days-to-keep value when the box loses focus. Only a positive integer is
		/// stored; "0", "-3" or "abc" put the stored value back, so the box never keeps an unsaved
		/// number.
		/// </summary>
		private void DaysToKeepLostFocus(object sender, RoutedEventArgs e)
			{
			int value;
			if (Int32.TryParse(txtDaysToKeepDumpFiles.Text, out value))
				{
				if (value > 0)
					{
					ConfigSuite.ProjectSettings.ProjectSettingsHandler.DaysToKeepDumpFiles = value;
					if (pendingRuntimeUpdate != null)
						pendingRuntimeUpdate();
					}
				else
					{
					txtDaysToKeepDumpFiles.Text = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
					}
				}
			else
				{
				txtDaysToKeepDumpFiles.Text = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
				}
			}

		/// <summary>
		/// Enter applies the same checks as DaysToKeepLostFocus, and Escape throws away the edit.
		/// Any other key is ignored here, so normal typing is unaffected.
		/// </summary>
		private void DaysToKeepPreviewKeyDown(object sender, KeyEventArgs e)
			{
			int value;
			if (e.Key == Key.Enter)
				{
				if (Int32.TryParse(txtDaysToKeepDumpFiles.Text, out value))
					{
					if (value > 0)
						{
						ConfigSuite.ProjectSettings.ProjectSettingsHandler.DaysToKeepDumpFiles = value;
						if (pendingRuntimeUpdate != null)
							pendingRuntimeUpdate();
						}
					else
						{
						txtDaysToKeepDumpFiles.Text = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
						}
					}
				else
					{
					txtDaysToKeepDumpFiles.Text = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
					}
				}
			else if (e.Key == Key.Escape)
				{
				txtDaysToKeepDumpFiles.Text = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
				}
			}

		/// <summary>
		/// Losing focus and pressing Enter both go through UpdateNumberOfRuntimeLogFilesToKeep, so
		/// both commit paths use the same checks.
		/// </summary>
		public void txtNumberOfRuntimeLogFilesToKeep_LostFocus(Object sender, RoutedEventArgs e)
			{
			UpdateNumberOfRuntimeLogFilesToKeep();
			}

		public void txtNumberOfRuntimeLogFilesToKeep_PreviewKeyDown(Object sender, KeyEventArgs e)
			{
			if (e.Key == Key.Enter)
				{
				UpdateNumberOfRuntimeLogFilesToKeep();
				}
			else if (e.Key == Key.Escape)
				{
				txtNumberOfRuntimeLogFilesToKeep.Text = ConfigSuite.ProjectSettings.ProjectSettingsHandler.NumberOfRuntimeLogFilesToKeep.ToString();
				}
			}

		public void SaveRuntimeLogFilesClick(Object sender, RoutedEventArgs e)
			{
			if (sender is CheckBox)
				{
				bool? val = (sender as CheckBox).IsChecked;
				ConfigSuite.ProjectSettings.ProjectSettingsHandler.SaveRuntimeLogFiles = val.Value;
				if (pendingRuntimeUpdate != null)
					pendingRuntimeUpdate();
				}
			}

		/// <summary>
		/// For example, "5" stores 5 and signals pendingRuntimeUpdate, while "0" or "x" reset the
		/// text to the current setting without saving.
		/// </summary>
		public void UpdateNumberOfRuntimeLogFilesToKeep()
			{
			int value;
			if (Int32.TryParse(txtNumberOfRuntimeLogFilesToKeep.Text, out value))
				{
				if (value > 0)
					{
					ConfigSuite.ProjectSettings.ProjectSettingsHandler.NumberOfRuntimeLogFilesToKeep = value;
					if (pendingRuntimeUpdate != null)
						pendingRuntimeUpdate();
					}
				else
					{
					txtNumberOfRuntimeLogFilesToKeep.Text = ConfigSuite.ProjectSettings.ProjectSettingsHandler.NumberOfRuntimeLogFilesToKeep.ToString();
					}
				}
			else
				{
				txtNumberOfRuntimeLogFilesToKeep.Text = ConfigSuite.ProjectSettings.ProjectSettingsHandler.NumberOfRuntimeLogFilesToKeep.ToString();
				}	
			}


		private void SaveLogFile(object sender, EventArgs e)
			{
			try
				{
				bool? res;
				Microsoft.Win32.SaveFileDialog saveFileDlg = new Microsoft.Win32.SaveFileDialog();
				saveFileDlg.Filter = StringTable.FilterText;
				saveFileDlg.InitialDirectory = Paths.ProjectPath;
				saveFileDlg.FileName = "Log";
				// The dialog is handed to Mock.notification first, because SaveFileShowDialog
				// shows that stored dialog and its result decides whether anything is written.
				Mock.notification.saveFileDlg = saveFileDlg;
				res = Mock.notification.SaveFileShowDialog();

				if (res.Value)
					{
					StreamWriter writer = null;
					writer = new StreamWriter(saveFileDlg.OpenFile());
					// Each logQueue entry becomes one line, with description, severity, source and
					// timestamp passed in that order to the StringTable.LogSave format.
					foreach (LogDataSet logDataSet in logQueue)
						{
						String writeDataString = String.Format(StringTable.LogSave, logDataSet.Description, logDataSet.Severity, logDataSet.Source, logDataSet.TimeStamp);
						writer.WriteLine(writeDataString);
						}
					writer.Close();
					writer.Dispose();
					writer = null;
					Mock.notification.Show(Mock.MainWindow, StringTable.FileSaveSuccessfully);
					}
				}
			catch (Exception exception)
				{
				// A failure at any point, from opening the stream to writing, is shown to the user
				// as FileSaveError followed by the exception message, and is not rethrown.
				Mock.notification.Show(Mock.MainWindow, StringTable.FileSaveError + exception.Message);
				}

			}

		/// <summary>
		/// Walks up the Parent chain from the clicked element until it reaches a ContextMenu and
		/// closes it. If no menu is found, the loop ends when Parent is not a FrameworkElement.
		/// </summary>
		protected void CloseMenu(object sender, MouseButtonEventArgs e)
			{
			FrameworkElement fe = sender as FrameworkElement;

			while (fe != null)
				{
				if (fe is ContextMenu)
					{
					(fe as ContextMenu).IsOpen = false;
					break;
					}
				fe = fe.Parent as FrameworkElement;
				}
			}
		}
	}
