/*
 * Copies the selected cells of the alarms grid to the clipboard as HTML, plain text, Unicode text
 * and CSV. The selected cells are first reduced to one inclusive display-column span per row. Each
 * row's span is then filled with cell text from GetAlarmFieldText and formatted once per clipboard
 * format. The four strings built this way go onto the clipboard together in one data object.
 */
using Editors.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace TagsEditor.Controls
{
    public partial class AlarmsObject
    {
        private void CopyGridSelection()
        {
            // Copying always starts from gridTags.
            CopySelectedRows(gridTags);
        }

        private void CopySelectedRows(DataGrid grid)
        {
            Collection<string> formats = new Collection<string>(new string[] { DataFormats.Html, DataFormats.Text, DataFormats.UnicodeText, DataFormats.CommaSeparatedValue });
            Dictionary<string, StringBuilder> builders = new Dictionary<string, StringBuilder>(formats.Count);
            foreach (string format in formats)
            {
                builders[format] = new StringBuilder();
            }

            Dictionary<int, KeyValuePair<int, int>> ranges = GetSelectedCellRanges(grid);
            // With no selected alarm cells, the method returns before touching the clipboard.
            if (ranges.Count <= 0)
            {
                return;
            }

            foreach (KeyValuePair<int, KeyValuePair<int, int>> range in ranges)
            {
                int startColumn = range.Value.Key;
                int endColumn = range.Value.Value;
                // The key is the item's RowIndex, used to pick the row from Items. The false
                // argument marks this as a data row, not a column-header row.
                DataGridRowClipboardEventArgs args = new DataGridRowClipboardEventArgs(Items[range.Key], startColumn, endColumn, false);
                OnCopyingRowClipboardContent(args);
                foreach (string format in formats)
                {
                    builders[format].Append(args.FormatClipboardCellValues(format));
                }
            }

            // The HTML builder is passed by reference to ClipboardHelper before any data is
            // stored, so whatever the helper leaves in it is what goes on the clipboard.
            ClipboardHelper.GetClipboardContentForHtml(builders[DataFormats.Html]);

            try
            {
                DataObject dataObject = new DataObject();
                foreach (string format in formats)
                {
                    // Passing true for autoConvert lets readers also request the data in
                    // compatible formats.
                    dataObject.SetData(format, builders[format].ToString(), true);
                }
                Clipboard.SetDataObject(dataObject);
            }
            catch (Exception)
            {
            }
        }

        protected void OnCopyingRowClipboardContent(DataGridRowClipboardEventArgs args)
        {
            // Cells are always read from gridTags, whichever grid the copy was started from.
            var grid = gridTags;
            if (grid == null)
            {
                return;
            }

            // The span is inclusive and includes unselected columns in between. For example, with
            // cells at display columns 1 and 3 selected, columns 1, 2 and 3 are all copied.
            for (int index = args.StartColumnDisplayIndex; index <= args.EndColumnDisplayIndex; index++)
            {
                DataGridColumn column = grid.ColumnFromDisplayIndex(index);
                TagAlarmItem item = args.Item as TagAlarmItem;
                // Rows whose item is not a TagAlarmItem add no cells.
                if (item != null)
                {
                    object value = GetAlarmFieldText(item, index);
                    args.ClipboardRowContent.Add(new DataGridClipboardCellContent(args.Item, column, value));
                }
            }
        }

        /// <summary>
        /// Maps each row index to a (lowest, highest) display-column pair covering every selected
        /// cell of that row.
        /// </summary>
        private Dictionary<int, KeyValuePair<int, int>> GetSelectedCellRanges(DataGrid grid)
        {
            Dictionary<int, KeyValuePair<int, int>> ranges = new Dictionary<int, KeyValuePair<int, int>>();
            if (grid.SelectedCells.Count > 0)
            {
                foreach (DataGridCellInfo cell in grid.SelectedCells)
                {
                    TagAlarmItem item = cell.Item as TagAlarmItem;
                    if (item != null)
                    {
                        int rowIndex = item.RowIndex;
                        // Items with a negative RowIndex are skipped, so they are never copied.
                        if (rowIndex >= 0)
                        {
                            int columnIndex = cell.Column.DisplayIndex;
                            if (ranges.ContainsKey(rowIndex))
                            {
                                KeyValuePair<int, int> range = ranges[rowIndex];
                                // Each further cell in a row widens that row's span to include the
                                // cell's display column.
                                range = new KeyValuePair<int, int>(Math.Min(range.Key, columnIndex), Math.Max(range.Value, columnIndex));
                                ranges[rowIndex] = range;
                            }
                            else
                            {
                                KeyValuePair<int, int> range = new KeyValuePair<int, int>(columnIndex, columnIndex);
                                ranges.Add(rowIndex, range);
                            }
                        }
                    }
                }
            }
            return ranges;
        }
    }
}
