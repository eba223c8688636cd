/*
 * Handles events for a tag grid and its row editors. Clicking a column header selects that
 * column's cell in every row. Combo box and checkbox changes are copied into the row's tag through
 * its DataWrapper<TagWrapper> data context. Disposal empties the lookups and unhooks the grid and
 * data-context handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Kernel;
using TagsEditor.Controls.TagsList;
using WPFHelpers;
using WPFHelpers.DataVirtualization;
using WPFHelpers.Controls;

namespace TagsEditor.Controls;

/// <summary>
/// Interaction logic for TagsObject.xaml
/// </summary>
public partial class TagsObject : UserControl, IDisposable
{
	public void SelectColumn_Click(object sender, RoutedEventArgs e)
	{
		// Only clicks that come from a column header go on; any other click returns and leaves the
		// selection as it was.
		DataGridColumnHeader dataGridColumnHeader = e.OriginalSource as DataGridColumnHeader;
		if (dataGridColumnHeader == null)
		{
			return;
		}
		// Clearing first makes the new selection exactly the clicked column instead of adding to
		// cells already selected.
		dgTags.SelectedCells.Clear();
		foreach (object item in dgTags.Items)
		{
			dgTags.SelectedCells.Add(new DataGridCellInfo(item, dataGridColumnHeader.Column));
		}
	}

	private void OnFilterComboChanged(object sender, SelectionChangedEventArgs e)
	{
		try
		{
			ComboBox comboBox = sender as ComboBox;
			if (comboBox == null)
			{
				return;
			}
			DataWrapper<TagWrapper> dataWrapper = comboBox.DataContext as DataWrapper<TagWrapper>;
			if (dataWrapper != null)
			{
				// The combo's Tag picks the field: "Type" copies the selected item's text,
				// "Dimension" copies the selected index, and any other value changes nothing.
				string text = comboBox.Tag?.ToString();
				if (!(text == "Type"))
				{
					if (text == "Dimension")
					{
						// Writes only when the index differs and the tag is not cloning.
						if (dataWrapper.Data.Dimension != comboBox.SelectedIndex && !dataWrapper.Data.IsCloning)
						{
							dataWrapper.Data.Dimension = comboBox.SelectedIndex;
						}
					}
				}
				else if (comboBox.SelectedItem != null && dataWrapper.Data.Type != comboBox.SelectedItem.ToString())
				{
					dataWrapper.Data.Type = comboBox.SelectedItem.ToString();
				}
			}
		}
		catch
		{
		}
	}

	private void OnDynamicToggled(object sender, RoutedEventArgs e)
	{
		CheckBox checkBox = sender as CheckBox;
		if (checkBox != null && checkBox.DataContext is DataWrapper<TagWrapper> dataWrapper && dataWrapper.Data != null)
		{
			dataWrapper.Data.Dynamic = checkBox.IsChecked.Value;
			// Rereads the value from the tag, so the checkbox shows what the setter kept, which
			// may differ from the clicked state.
			checkBox.IsChecked = dataWrapper.Data.Dynamic;
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		// The isDisposed flag makes every Dispose call after the first do nothing.
		if (!isDisposed)
		{
			if (disposing)
			{
				if (tagLookup != null)
				{
					tagLookup.Clear();
					tagLookup = null;
				}
				if (menuItems != null)
				{
					menuItems.Clear();
					menuItems = null;
				}
				if (dgTags != null)
				{
					dgTags.BeginningEdit -= OnBeginningEdit;
					dgTags.PreviewKeyDown -= DgTags_PreviewKeyDown;
					dgTags.PreviewKeyUp -= OnPreviewKeyUp;
					dgTags.SelectedCellsChanged -= OnSelectedCellsChanged;
				}
				base.DataContextChanged -= OnDataContextChanged;
			}
			isDisposed = true;
		}
	}
}
