/*
 * Implements cut and copy for the tunnel item grid. Copying turns the selected cell range into
 * HTML, plain text, Unicode text and CSV clipboard data, and cutting copies first and then deletes
 * the selected rows from the document. TryGetSelectionRange reduces the grid selection to a row
 * and column rectangle, OnCopyingRowClipboardContent fills each row's cells from a TunItem, and
 * CopyToClipboard gathers every row in each format. Removal records all deletions as one compound
 * undo step, then renumbers and refreshes the rows.
 */
using ConfigSuite;
using Editors;
using Editors.Controls;
using Memento;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using WPFHelpers.Controls;
using Control = System.Windows.Controls.Control;
using UserControl = System.Windows.Controls.UserControl;
using TunnelingEditor;
using System.Diagnostics.CodeAnalysis;

namespace TunnelingEditor
{
	/// <summary>
	/// Interaction logic for TunView.xaml
	/// </summary>
	public partial class TunView : ScrollViewer, INotifyPropertyChanged
	{
		/// <summary>
		/// Copying has to come first, because both steps read the grid's current selection and
		/// items.
		/// </summary>
		private void CutSelectedItems(DataGrid grid)
		{
			CopyToClipboard(grid);
			RemoveSelectedItems(grid);
		}

		private void CollectSelectedItems(DataGrid grid)
		{
			var toRemove = new List<TunItem>();
			foreach (var item in grid.SelectedItems)
			{
				if (item is TunItem)
				{
					// An item at the last index of dgTunItem is never collected, so that row
					// survives a cut or delete.
					if (dgTunItem.Items.IndexOf(item) < dgTunItem.Items.Count - 1)
					{
						toRemove.Add(item as TunItem);
					}
				}
			}
			RemoveItems(toRemove);
			RefreshItemRows(false);
		}

		private void RemoveSelectedItems(DataGrid grid)
		{
			if (grid.SelectedItems.Count > 0)
			{
				CollectSelectedItems(grid);
			}
		}

		private void RemoveItems(List<TunItem> items)
		{
			// The removals and the AssignItemRows renumbering sit between BeginCompoundDo and
			// EndCompoundDo, so they are recorded together.
			undoHistory.BeginCompoundDo();
			foreach (var item in items)
			{
				// Each item is looked up by its current index, because earlier removals shift the
				// positions of later items.
				document.Items.RemoveAt(document.Items.IndexOf(item));
			}
			AssignItemRows();
			undoHistory.EndCompoundDo();
		}

		private void CopyToClipboard(DataGrid grid)
		{
			string[] formats = new string[] { DataFormats.Html, DataFormats.Text, DataFormats.UnicodeText, DataFormats.CommaSeparatedValue };
			var formatsCollection = new Collection<string>(formats);

			var format2content = new Dictionary<string, StringBuilder>(formatsCollection.Count);
			foreach (var format in formatsCollection)
			{
				format2content[format] = new StringBuilder();
			}
			int startColumn, endColumn;
			// With no usable range the method returns before building a DataObject, so the
			// clipboard keeps its previous content.
			bool isSelectionFound = TryGetSelectionRange(grid, out startColumn, out endColumn, out int startRow, out int endRow);
			if (!isSelectionFound)
			{
				return;
			}

			DataGridRowClipboardEventArgs rowArgs;
			for (int i = startRow; i <= endRow; i++)
			{
				// Every row uses the same startColumn and endColumn, so the copied block is a
				// rectangle.
				rowArgs = new DataGridRowClipboardEventArgs(dgTunItem.Items[i] as TunItem, startColumn, endColumn, false);
				OnCopyingRowClipboardContent(rowArgs);
				foreach (var format in formatsCollection)
				{
					// All four formats are built from the same cell values, which each format
					// renders in its own way.
					format2content[format].Append(rowArgs.FormatClipboardCellValues(format));
				}
			}
			ClipboardHelper.GetClipboardContentForHtml(format2content[DataFormats.Html]);
			try
			{
				var dataObject = new DataObject();
				foreach (var format in formatsCollection)
				{
					// Passing true allows the data to be converted to other formats when it is
					// pasted.
					dataObject.SetData(format, format2content[format].ToString(),true);
				}
				// Windows itself can occasionally grab hold of the clipboard, which causes an exception in Clipboard.SetDataObject
				Clipboard.SetDataObject(dataObject);
			}
			catch (Exception)
			{
				// A clipboard failure is swallowed, so nothing is copied and no error is shown.
				return;
			}
		}
		protected void OnCopyingRowClipboardContent(DataGridRowClipboardEventArgs args)
		{
			// Values are chosen by the position i. Position 0 gives the left tag, 1 gives the
			// direction text from CopyDirectionValue, and 2 or more gives the right tag. Rows that
			// are not TunItem give empty strings.
			for (int i = args.StartColumnDisplayIndex; i <= args.EndColumnDisplayIndex; i++)
			{
				var column = dgTunItem.ColumnFromDisplayIndex(i);
				object binding = null;
				if (i == 0)
				{
					binding = args.Item is TunItem ? ((TunItem)args.Item).TagLeft : "";
				}
				else if (i == 1)
				{
					binding = args.Item is TunItem ? TunItem.CopyDirectionValue(((TunItem)args.Item).Direction) : "";
				}
				else
				{
					binding = args.Item is TunItem ? ((TunItem)args.Item).TagRight : "";
				}
				args.ClipboardRowContent.Add(new DataGridClipboardCellContent(args.Item, column, binding));
			}
		}

		/// <summary>
		/// Uses the first and last entries of SelectedCells as the corners of the range, and
		/// normalises them so that start is never after end.
		/// </summary>
		private bool TryGetSelectionRange(DataGrid grid, out int startColumn, out int endColumn, out int startRow, out int endRow)
		{
			int rowIndex, lastRowIndex;
			DataGridCellInfo cellInfo;
			// The defaults cover all three value columns, and a row of -1 means no range was
			// found.
			startColumn = 0;
			endColumn = 2;
			startRow = -1;
			endRow = -1;
			if (grid.SelectedCells.Count > 0)
			{
				rowIndex = grid.Items.IndexOf((TunItem)grid.SelectedCells[0].Item);
				lastRowIndex = grid.Items.IndexOf((TunItem)grid.SelectedCells[grid.SelectedCells.Count - 1].Item);
				startRow = rowIndex;
				cellInfo = grid.SelectedCells[0];
				// Display indices shift down by one, so display columns 0 and 1 both map to column
				// 0, and display 3 maps to column 2.
				if (cellInfo.Column.DisplayIndex > 0)
				{
					startColumn = cellInfo.Column.DisplayIndex - 1;
				}
				cellInfo = grid.SelectedCells[grid.SelectedCells.Count - 1];
				var lastItem = (TunItem)cellInfo.Item;
				// The trailing empty row is not part of the copied range
				if (lastItem.TagLeft == null && lastItem.Direction == TunDirection.Both && lastItem.TagRight == null)
				{
					// Selecting only the blank row leaves no range, so nothing is copied.
					endRow = rowIndex == lastRowIndex ? -1 : lastRowIndex - 1;
				}
				else
				{
					endRow = lastRowIndex;
				}
				// The first display column counts as column 0, as it does for the start.
				endColumn = Math.Max(cellInfo.Column.DisplayIndex - 1, 0);
				// For example, if the first cell is at display 3 in row 5 and the last is at
				// display 1 in row 2, the range becomes columns 0 to 2 and rows 2 to 5.
				if (startColumn > endColumn)
				{
					int swapColumn = startColumn;
					startColumn = endColumn;
					endColumn = swapColumn;
				}
				if (startRow > endRow)
				{
					int swap = startRow;
					startRow = endRow;
					endRow = swap;
				}
			}
			// Returns true only when both row ends were resolved.
			return startRow != -1 && endRow != -1;
		}
	}
}
