/*
 * Handles key presses on the tunnel item data grid. Plain typing reaches an existing cell, while
 * F3, Delete, Ctrl+X, Ctrl+V and Ctrl+C become cancel-edit, delete, cut, paste and copy. Pasted
 * text is routed by its shape to row or cell helpers inside one compound undo step. Exceptions
 * thrown while handling a key are caught and ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ConfigSuite.Internationalization;

namespace TunnelingEditor
{
	public partial class TunView : ScrollViewer, INotifyPropertyChanged
	{
		private void OnGridKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Typed keys without Ctrl or Alt return early when the selected item is in the
				// document and its current cell exists, leaving input to the grid's own editor;
				// Delete is excluded so it reaches its branch.
				if (((TunDocument)Document).InternalItems.IndexOf(SelectedItem as TunItem) > -1
					&& Keyboard.Modifiers != ModifierKeys.Control
					&& Keyboard.Modifiers != ModifierKeys.Alt
					&& e.Key != Key.Delete
					&& ((e.Key >= Key.D0 && e.Key <= Key.Z)
						|| (e.Key >= Key.NumPad0 && e.Key <= Key.Divide)
						|| (e.Key >= Key.Oem1 && e.Key <= Key.Oem102))
					&& WPFHelpers.MockHelper.Mock.GetCell(dgTunItem,
						((TunDocument)Document).InternalItems.IndexOf(SelectedItem as TunItem),
						dgTunItem.CurrentColumn.DisplayIndex) != null)
					return;

				var dataGrid = (DataGrid)sender;
				// The row comes from EditingItem, not from the selection.
				var row = (DataGridRow)WPFHelpers.MockHelper.Mock.ContainerFromItem(dgTunItem, EditingItem);
				row.GetIndex();

				if (e.Key == Key.F3)
				{
					var cell = WPFHelpers.MockHelper.Mock.GetCell(dgTunItem,
						((TunDocument)Document).InternalItems.IndexOf(SelectedItem as TunItem),
						dgTunItem.CurrentColumn.DisplayIndex);
					if (cell != null && cell.IsEditing)
					{
						// Clearing IsEditing before CancelEdit discards the pending cell value
						// instead of committing it.
						cell.IsEditing = false;
						dgTunItem.CancelEdit();
					}
				}
				else if (e.Key == Key.Delete)
				{
					// A selected row means delete items; otherwise a focused TextBox gets a text
					// delete.
					if (row.IsSelected)
					{
						var selectedItems = new List<TunItem>();
						foreach (TunItem item in dataGrid.SelectedItems)
							selectedItems.Add(item);

						foreach (var item in selectedItems)
							CollectSelectedItems(dataGrid);
					}
					else if (Keyboard.FocusedElement is TextBox)
					{
						var textbox = (TextBox)Keyboard.FocusedElement;
						var selIndex = ((TextBox)Keyboard.FocusedElement).SelectionStart;
						var selLength = ((TextBox)Keyboard.FocusedElement).SelectionLength;
						// Removes the selection, or one character at the caret when nothing is
						// selected. For example, caret 3 in "abcde" gives "abce" with the caret
						// kept at 3.
						textbox.Text = ((TextBox)Keyboard.FocusedElement).Text.Remove(
							selIndex,
							selLength == 0 ? 1 : selLength);
						((TextBox)Keyboard.FocusedElement).SelectionStart = selIndex;
					}

					e.Handled = true;
				}
				else if (e.Key == Key.X && Keyboard.Modifiers == ModifierKeys.Control)
				{
					if (!row.IsSelected)
						return;

					// A single selected item whose selectedColumn is 1 or 3 is not cut.
					if (dataGrid.SelectedItems.Count == 1 &&
						((dataGrid.SelectedItem as TunItem).selectedColumn == 1 || (dataGrid.SelectedItem as TunItem).selectedColumn == 3))
						return;

					CutSelectedItems(dataGrid);
					e.Handled = true;
				}
				else if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
				{
					// All cells written by one Ctrl+V undo together; the finally block closes the
					// group even if pasting throws.
					undoHistory.BeginCompoundDo();
					try
					{
						if (Clipboard.ContainsText())
						{
							var rowIndex = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
							var columnIndex = dataGrid.Columns.IndexOf(dataGrid.CurrentCell.Column);
							var data = Clipboard.GetData(DataFormats.UnicodeText).ToString();

							// One trailing CRLF is dropped so it does not produce an empty last
							// line.
							if (data.EndsWith("\r\n", StringComparison.Ordinal))
								data = data.Remove(data.LastIndexOf("\r\n", StringComparison.Ordinal), "\r\n".Length);

							if (data.Contains("\r\n") && data.Contains('\t'))
							{
								var lines = data.Split(new[] {'\r', '\n'}).ToList();

								// Splitting on both '\r' and '\n' leaves an empty string between
								// each pair, removed here.
								lines.RemoveAll(delegate(string l) { return string.IsNullOrEmpty(l); });

								for (var i = 0; i < lines.Count; i++)
								{
									// Each line with more than three tab fields raises a notice,
									// but pasting still continues.
									if (lines[i].Split('\t').ToList().Count > 3)
										WPFHelpers.MockHelper.Mock.notification.Show(StringTable.TunView_ClipboardMoreThanThreeColumns,
											StringTable.Information, MessageBoxButton.OK, MessageBoxImage.Information);
								}

								foreach (var line in lines)
								{
									currentItem2 = document.Items[rowIndex];
									// The target row advances only when PasteRowValues reports
									// that the line was applied.
									if (PasteRowValues(dataGrid, rowIndex, line))
										rowIndex++;
								}
							}
							else if (data.Contains("\r\n"))
							{
								var lines = Clipboard.GetText().Split(new[] {'\r', '\n'}).ToList();

								lines.RemoveAll(delegate(string l) { return string.IsNullOrEmpty(l); });

								foreach (var line in lines)
								{
									currentItem2 = document.Items[rowIndex];
									PasteCellValue(dataGrid, rowIndex, columnIndex, line);
									// Each line fills the same column on successive rows.
									rowIndex++;
								}
							}
							else if (data.Contains('\t'))
							{
								if (data.Split('\t').ToList().Count > 3)
									WPFHelpers.MockHelper.Mock.notification.Show(StringTable.TunView_ClipboardMoreThanThreeColumns,
										StringTable.Information, MessageBoxButton.OK, MessageBoxImage.Information);

								currentItem2 = document.Items[rowIndex];
								PasteRowValues(dataGrid, rowIndex, data);
							}
							else
							{
								currentItem2 = document.Items[rowIndex];
								// Text with no line break or tab goes into the current cell alone.
								PasteClipboardIntoEditor(dataGrid, rowIndex, columnIndex);
							}
						}
					}
					finally
					{
						undoHistory.EndCompoundDo();
					}

					e.Handled = true;
				}
				else if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
				{
					CopyToClipboard(dataGrid);
					e.Handled = true;
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
