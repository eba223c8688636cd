/*
 * Copies the selected rows of the grid to the system clipboard in HTML, text, Unicode text and CSV
 * forms, and pastes one tab-separated line back into the grid. CopyToClipboard gets row and column
 * bounds from TryGetSelectionBounds, then builds each row's cells through the overridden
 * OnCopyingRowClipboardContent, which fills display column 0 from Tag and column 1 from Item.
 * PasteRow sets IsPasting, splits the line on tabs and hands the fields to HandleManualKeyEdit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.ComponentModel;
using WPFHelpers.Controls;

namespace Editors.Controls
{
    /// <summary>
    /// Interaction logic for TagsGrid.xaml
    /// </summary>
	public partial class TagsGrid : DataGridFix
	{
		private void CopyToClipboard(DataGrid gw)
		{
			DataGridRowClipboardEventArgs data;
			int _minColumnDisplayIndex, _maxColumnDisplayIndex;
			Dictionary<string, StringBuilder> dictionary;
			Collection<string> formats;
			int lastRow, firstRow;
			System.Windows.DataObject dataObject;
			// All four formats go into one DataObject, and each format gets its own StringBuilder.
			formats = new Collection<string>(new[] { DataFormats.Html, DataFormats.Text, DataFormats.UnicodeText, DataFormats.CommaSeparatedValue });
			dictionary = new Dictionary<string, StringBuilder>(formats.Count);
			foreach (var format in formats)
				dictionary[format] = new StringBuilder();
			// With no usable selection, nothing is written and the clipboard keeps its old
			// contents.
			if (!TryGetSelectionBounds(gw, out _minColumnDisplayIndex, out _maxColumnDisplayIndex, out firstRow, out lastRow))
				return;
			for (int i = firstRow; i <= lastRow; i++)
			{
				data = new DataGridRowClipboardEventArgs(Items[i] as TagsListItem, _minColumnDisplayIndex, _maxColumnDisplayIndex, false);
				// Calling the override fills data.ClipboardRowContent for the column range, and
				// FormatClipboardCellValues then renders that row once per format.
				OnCopyingRowClipboardContent(data);
				foreach (var format in formats)
					dictionary[format].Append(data.FormatClipboardCellValues(format));
			}
			ClipboardHelper.GetClipboardContentForHtml(dictionary[DataFormats.Html]);
			try
			{
				dataObject = new System.Windows.DataObject();
				foreach (string format in formats)
					dataObject.SetData(format, dictionary[format].ToString(), true);
				// Any failure while setting the clipboard is caught and ignored, so the copy then
				// has no effect.
				System.Windows.Clipboard.SetDataObject(dataObject);
			}
			catch (Exception)
			{
			}
		}
		protected override void OnCopyingRowClipboardContent(DataGridRowClipboardEventArgs args)
		{
			DataGridColumn column;
			object item = null;
			for (int i = args.StartColumnDisplayIndex; i <= args.EndColumnDisplayIndex; i++)
			{
				column = base.ColumnFromDisplayIndex(i);
				item = null;
				// Display index 1 takes Item and index 0 takes Tag; any other column, or a row
				// that is not a TagsListItem, still adds a cell, with null or empty content.
				if (i == 1)
				{
					if (args.Item is TagsListItem)
						item = ((TagsListItem)args.Item).Item;
					else
						item = System.String.Empty;
				}
				else if (i == 0)
				{
					if (args.Item is TagsListItem)
						item = ((TagsListItem)args.Item).Tag;
					else
						item = System.String.Empty;
				}
				args.ClipboardRowContent.Add(new DataGridClipboardCellContent(args.Item, column, item));
			}
		}
		private bool TryGetSelectionBounds(DataGrid gw, out int _minColumnDisplayIndex, out int _maxColumnDisplayIndex, out int index, out int lastindex)
		{
			int firstItemIndex, lastItemIndex;
			DataGridCellInfo cell;
			_minColumnDisplayIndex = 0;
			_maxColumnDisplayIndex = 1;
			index = -1;
			lastindex = -1;
			if (gw.SelectedCells.Count > 0)
			{
				// The bounds come only from the first and last entries of SelectedCells, not from
				// a scan of every selected cell.
				firstItemIndex = Items.IndexOf(gw.SelectedCells[0].Item as TagsListItem);
				lastItemIndex = Items.IndexOf(gw.SelectedCells[gw.SelectedCells.Count - 1].Item as TagsListItem);
				index = firstItemIndex;
				cell = gw.SelectedCells[0];
				_minColumnDisplayIndex = cell.Column.DisplayIndex;
				cell = gw.SelectedCells[gw.SelectedCells.Count - 1];
				// A last row with both Tag and Item null is left out, so a selection over rows 2
				// to 5, where row 5 is empty, copies rows 2 to 4.
				if (((TagsListItem)cell.Item).Tag is null && ((TagsListItem)cell.Item).Item is null)
					lastindex = lastItemIndex - 1;
				else
					lastindex = lastItemIndex;
				_maxColumnDisplayIndex = cell.Column.DisplayIndex;
				// The swap keeps the first row no greater than the last when the selection was
				// made upward.
				if (index > lastindex)
				{
					int swap = index;
					index = lastindex;
					lastindex = swap;
				}
			}
			// A value of -1 means there was no selection or IndexOf did not find the item.
			if (index == -1)
				return false;
			if (lastindex == -1)
				return false;
			return true;
		}

        private void PasteRow(TagsGrid grid, int _columnDisplayIndex, string text)
        {
            List<string> d;
            IsPasting = true;
            d = text.Split('\t').ToList();
            // An empty first field sets keepRowIndex and makes no edit.
            if (System.String.IsNullOrEmpty(d[0]))
            {
                keepRowIndex = true;
                return;
            }
            else if (HandleManualKeyEdit(grid, _columnDisplayIndex, 0, d[0]))
            {
                FK6PcB3jse4 = false;
                return;
            }
            HandleManualKeyEdit(grid, _columnDisplayIndex, 1, d[1]);
            keepRowIndex = true;
            return;
        }
        public bool IsPasting
        {
            get
            {
                return isPasting;
            }
            set
            {
                isPasting = value;
            }
        }
    }
}
