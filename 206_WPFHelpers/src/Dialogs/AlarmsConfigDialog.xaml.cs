/*
 * Dialog for browsing, adding, editing, deleting, importing and exporting alarm enumerations that
 * project settings store as JSON strings. The constructor deserializes each stored string into two
 * parallel lists: _listEnumeration holds the objects and _items holds their names, which the list
 * box shows. Every add, delete, edit and import updates both lists so they stay index-aligned.
 * _configs maps the hash code of each loaded enumeration to its name at load time, so that on
 * accept the tag manager can be told which names were renamed or removed. Accepting writes the
 * list back to settings, and closing with unsaved changes asks whether to accept first.
 */
using ConfigSuite.ProjectSettings;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Tag;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers.MockHelper;
using T = ConfigSuite.Internationalization.StringTable;

namespace WPFHelpers.Dialogs
{
	/// <summary>
	/// Interaction logic for AlarmsConfigDialog.xaml
	/// </summary>
	public partial class AlarmsConfigDialog : Window, IDisposable
	{
		#region Members

		private List<AlarmEnumeration> _listEnumeration;
		private ObservableCollection<string> _items;
		/// <summary>
		/// Keys are GetHashCode values of the enumerations as loaded, and values are their names at
		/// that time; when two enumerations share a hash code, only the first name is kept.
		/// </summary>
		private Dictionary<long, string> _configs;
		/// <summary>
		/// Set by every add, edit, delete and import, and cleared only on accept; OnClosingWindow
		/// reads it to decide whether to prompt.
		/// </summary>
		private bool _needUpdate;
		private bool _disposed;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the AlarmsConfigDialog class.
		/// </summary>
		public AlarmsConfigDialog()
		{
			InitializeComponent();
			Closing += OnClosingWindow;
			_listEnumeration = new List<AlarmEnumeration>();
			_items = new ObservableCollection<string>();
			_configs = new Dictionary<long, string>();
			foreach (var jsonAlarmEnumeration in ProjectSettingsHandler.AlarmEnumerationConfig)
			{
				var config = AlarmEnumeration.Deserialize(jsonAlarmEnumeration);
				if (config != null)
				{
					_listEnumeration.Add(config);
					_items.Add(config.Name);
					// Checking the key first keeps Dictionary.Add from throwing on a repeated hash
					// code.
					if (!_configs.ContainsKey(config.GetHashCode()))
						_configs.Add(config.GetHashCode(), config.Name);
				}
			}
			lbItens.ItemsSource = _items;
			// Called with null arguments to set up the property panel; with nothing selected yet
			// it collapses gPropGrid.
			ListBox_SelectionChanged(null, null);
		}


		#endregion

		#region Events

		private void OnNewButtonClick(object sender, RoutedEventArgs e)
		{
			var dlg = new AlarmConfigDlg(new AlarmEnumeration())
			{
				Owner = this,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};
			// The child dialog calls back here to check that a name is unique among _items, and
			// the callback is removed once the child has closed.
			dlg.RegisterCanAddAlarmEnumerationName(CanAddAlarmEnumerationName);
			var result = dlg.ShowDialog();
			if (result.HasValue && result.Value)
			{
				_listEnumeration.Add(dlg.AlarmEnumeration);
				_items.Add(dlg.AlarmEnumeration.Name);
				_needUpdate = true;
			}
			dlg.UnregisterCanAddAlarmEnumerationNameEvent(CanAddAlarmEnumerationName);
		}
		private void OnDeleteButtonClick(object sender, RoutedEventArgs e)
		{
			var index = lbItens.SelectedIndex;
			if (index < 0)
				return;
			// Removing by index relies on the list box order matching _listEnumeration, since its
			// ItemsSource is _items.
			_listEnumeration.RemoveAt(index);
			_items.RemoveAt(index);
			_needUpdate = true;
		}
		private void OnEditButtonClick(object sender, RoutedEventArgs e)
		{
			var index = lbItens.SelectedIndex;
			if (lbItens.SelectedItem == null || index < 0)
				return;
			var alarmEnum = _listEnumeration.FirstOrDefault(ae => ae.Name == lbItens.SelectedItem.ToString());
			if (alarmEnum == null)
				return;
			var dlg = new AlarmConfigDlg(alarmEnum)
			{
				Owner = this,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};
			dlg.RegisterCanAddAlarmEnumerationName(CanAddAlarmEnumerationName);
			var result = dlg.ShowDialog();
			if (result.HasValue && result.Value)
			{
				_listEnumeration[index] = dlg.AlarmEnumeration;
				_items[index] = dlg.AlarmEnumeration.Name;
				// Moves the original name onto the edited object's hash key. For example, if
				// "Pump" loaded with hash H1 is edited to "Motor" with hash H2, _configs becomes
				// {H2: "Pump"}, and accept then calls UpdateAlarmEnumeration("Pump", "Motor").
				if (_configs.TryGetValue(alarmEnum.GetHashCode(), out var name))
				{
					_configs.Remove(alarmEnum.GetHashCode());
					_configs.Add(dlg.AlarmEnumeration.GetHashCode(), name);
				}
				_needUpdate = true;
			}
			dlg.UnregisterCanAddAlarmEnumerationNameEvent(CanAddAlarmEnumerationName);
		}

		public bool CanAddAlarmEnumerationName(string newName)
		{
			// Exact, case-sensitive match against the names currently listed.
			return !_items.Contains(newName);
		}

		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Delete)
				return;
			// OnDeleteButtonClick ignores its event args, so passing null is harmless.
			OnDeleteButtonClick(sender, null);
		}

		private void ListBox_MouseClick(object sender, MouseButtonEventArgs e)
		{
			OnEditButtonClick(sender, null);
		}

		private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Returns early while gPropGrid has not been set.
			if (gPropGrid == null)
				return;
			spValues.Children.Clear();
			if (lbItens.SelectedItem == null)
			{
				gPropGrid.Visibility = Visibility.Collapsed;
				return;
			}
			gPropGrid.Visibility = Visibility.Visible;
			var selectedName = lbItens.SelectedItem.ToString();
			tbName.Text = selectedName;
			var selectedItem = _listEnumeration.FirstOrDefault(a => a.Name == selectedName);
			if (selectedItem != null)
			{
				foreach (var item in selectedItem.Items)
				{
					// Items with an empty value are left out of the summary panel.
					if (string.IsNullOrEmpty(item.Value))
						continue;
					var text = new TextBlock
					{
						Text = item.GetLabelInfo()
					};
					spValues.Children.Add(text);
				}
			}
		}

		private void OnAcceptButtonClick(object sender, RoutedEventArgs e)
		{
			List<string> lstJson = new List<string>();
			foreach (var item in _listEnumeration)
			{
				var json = item.Serialize();
				lstJson.Add(json);
			}
			// For each enumeration that was loaded, tells TagManager its current name, or an empty
			// string when no object in the list still has its hash code, as happens after a
			// delete.
			foreach (var enumAlarm in _configs)
			{
				var jsonAlarmEnumeration = _listEnumeration.FirstOrDefault(ae => ae.GetHashCode() == enumAlarm.Key);
				if (jsonAlarmEnumeration is null)
					TagManager.UpdateAlarmEnumeration(enumAlarm.Value, "");
				else
					TagManager.UpdateAlarmEnumeration(enumAlarm.Value, jsonAlarmEnumeration.Name);
			}
			ProjectSettingsHandler.AlarmEnumerationConfig = lstJson;
			_needUpdate = false;
			// Setting DialogResult closes the window; because _needUpdate is already false, the
			// Closing handler does not prompt again.
			DialogResult = true;
		}


		private void OnAlarmImportButtonClick(object sender, RoutedEventArgs e)
		{
			var dlg = new OpenFileDialog();
			dlg.InitialDirectory = Paths.AlarmsPath;
			dlg.Filter = string.Format($"{T.Filter_Json}|*.json", Array.Empty<object>());
			var result = dlg.ShowDialog();
			if (!result.HasValue || !result.Value)
				return;
			using (var fileStream = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read, FileShare.Read))//Protect file for reading
			{
				using (StreamReader sr = new StreamReader(fileStream))
				{
					// Each line is read as one serialized enumeration, the same format that export
					// writes.
					var json = sr.ReadLine();
					while (json != null)
					{
						if (!string.IsNullOrEmpty(json))
						{
							try
							{
								// A line that fails to deserialize is skipped by the empty catch,
								// and reading goes on with the next line.
								var alarmEnumeration = AlarmEnumeration.Deserialize(json);
								if (alarmEnumeration != null)
								{
									alarmEnumeration.Items = alarmEnumeration.Items.Where(i => !i.IsEmptyValue()).ToList();
									// An imported enumeration whose name already exists is
									// dropped, not merged.
									if (!_items.Contains(alarmEnumeration.Name))
									{
										_listEnumeration.Add(alarmEnumeration);
										_items.Add(alarmEnumeration.Name);
									}
								}
							}
							catch
							{

							}
						}
						json = sr.ReadLine();
					}
				}
			}
			// Marked as changed even if no line was added.
			_needUpdate = true;
		}

		private void OnAlarmExportButtonClick(object sender, RoutedEventArgs e)
		{
			var dlg = new SaveFileDialog();
			dlg.InitialDirectory = Paths.AlarmsPath;
			dlg.Filter = $"json files (*.json)|*.json";
			var result = dlg.ShowDialog();
			if (!result.HasValue || !result.Value)
				return;
			// FileMode.Create overwrites any existing file with the serialized list.
			using (var fileStream = new FileStream(dlg.FileName, FileMode.Create, FileAccess.Write))
			{
				using (StreamWriter sw = new StreamWriter(fileStream))
				{
					foreach (var item in _listEnumeration)
					{
						sw.WriteLine(item.Serialize());
					}
				}
			}
		}

		private void OnClosingWindow(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (_needUpdate)
			{
				// Answering Yes saves through OnAcceptButtonClick; answering No closes without
				// saving, and the close is never cancelled.
				var resultMsg = Mock.notification.Show(this, T.SaveChanges_Dlg, T.Notification, MessageBoxButton.YesNo, MessageBoxImage.Question);
				if (resultMsg == MessageBoxResult.Yes)
				{
					OnAcceptButtonClick(null, null);
				}
			}
		}

		private void OnCancelButtonClick(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
		#endregion

		#region Dispose

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
				return;
			if (disposing)
			{
				// Unhooks the Closing handler so that disposing does not leave the prompt
				// attached.
				Closing -= OnClosingWindow;
				if (_items != null)
				{
					_items.Clear();
					_items = null;
				}
				if (_listEnumeration != null)
				{
					// Disposes every enumeration held in the list, so none of them should be used
					// after this dialog is disposed.
					foreach (var item in _listEnumeration)
					{
						item.Dispose();
					}
					_listEnumeration.Clear();
					_listEnumeration = null;
				}
			}
			_disposed = true;
		}
		#endregion
	}
}
