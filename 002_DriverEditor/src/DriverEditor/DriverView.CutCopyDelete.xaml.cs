/*
 * Implements cut, copy and delete for driver items shown in a DataGrid. Copy builds one text per
 * clipboard format (HTML, text, Unicode text, CSV) from the selected cells, fills each row's cell
 * values through OnCopyingRowClipboardContent, and puts all of them on the clipboard together.
 * Delete records every removal in the undo history as one compound step and marks the document
 * dirty. Cut runs copy, then delete, then drops empty items and refreshes the grid.
 */
using Editors;
using Editors.Controls;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Memento;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using TagInsertUndo;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using WPFHelpers.MockHelper;

namespace DriverEditor
{
    public partial class DriverView : ICommunicationView
    {
        #region Private Functions
        int GetRowIndex(DataGridRow row)
        {
            // Gives -1 when the row is not hosted in a DataGrid.
            var dataGrid = Mock.ItemsControlFromItemContainer(row) as DataGrid;

            if (dataGrid == null)
                return -1;

            return Mock.IndexFromContainer(dataGrid, row);
        }

        void CutSelectedCells(DataGrid sender)
        {
            // Copying comes before deletion so the clipboard is built while the selected items are
            // still in the list.
            CopySelectedCells(sender);
            DeleteSelectedItems(sender);
            RemoveEmptyItems();
            RefreshItems(true);
        }

        void DeleteSelectedItems(DataGrid sender)
        {
            if (sender.SelectedItems.Count > 0)
            {
                // The selection is gathered first so the removals below do not run while the
                // grid's selection is being enumerated.
                var selectedItems = new List<IDriverItem>();
                foreach (var item in sender.SelectedItems)
                    if (item is IDriverItem)
                        selectedItems.Add(item as IDriverItem);

                if (selectedItems.Count > 0)
                {
                    // Grouping the removals lets a single undo restore every deleted item.
                    undoRedoHistory.BeginCompoundDo();
                    foreach (var item in selectedItems)
                    {
                        // The index is looked up for each item because every removal shifts the
                        // items after it.
                        int index = FindItemIndex(sender, item);
                        // The memento is recorded before RemoveAt, while the grid index, row index
                        // and item still describe where the item sat.
                        undoRedoHistory.Do(new TagInsertMemento(gridItems.IndexOf(sender), index, item));
                        driverItems.RemoveAt(index);
                    }
                    undoRedoHistory.EndCompoundDo();
                    Document.IsDirty = true;
                }
            }
        }

        void CopySelectedCells(DataGrid sender)
        {
            var types = new Collection<string>(new[] { DataFormats.Html, DataFormats.Text, DataFormats.UnicodeText, DataFormats.CommaSeparatedValue });
            var clipboardCellContents = new Dictionary<string, StringBuilder>(types.Count);

            foreach (var type in types)
                clipboardCellContents[type] = new StringBuilder();

            var selectedCells = GetSelected(sender);
            // With nothing selected, the clipboard is left unchanged.
            if (selectedCells.Count <= 0)
                return;

            foreach (var index in selectedCells)
            {
                // index.Key is the row index into Items, and index.Value holds the start and end
                // column display indices.
                var cellValue = new DataGridRowClipboardEventArgs(Items[index.Key], index.Value.Key, index.Value.Value, false);
                OnCopyingRowClipboardContent(cellValue);

                foreach (var type in types)
                    clipboardCellContents[type].Append(cellValue.FormatClipboardCellValues(type));
            }

            ClipboardHelper.GetClipboardContentForHtml(clipboardCellContents[DataFormats.Html]);

            // Any exception while the clipboard is set is swallowed, so the copy then has no
            // effect.
            try
            {
                var dataObject = new DataObject();

                foreach (var type in types)
                    dataObject.SetData(type, clipboardCellContents[type].ToString(), true);

                Clipboard.SetDataObject(dataObject);
            }
            catch (Exception)
            {
            }
        }

        protected void OnCopyingRowClipboardContent(DataGridRowClipboardEventArgs args)
        {
            var dataGrid = GetGrid();
            if (dataGrid == null)
                return;

            for (var i = args.StartColumnDisplayIndex; i <= args.EndColumnDisplayIndex; i++)
            {
                var column = dataGrid.ColumnFromDisplayIndex(i);
                object cellContent = null;
                // Column 0 carries the item's Tag, and items that are not IDriverItem give an
                // empty string.
                if (i == 0)
                {
                    if (args.Item is IDriverItem)
                    {
                        var tag = ((IDriverItem)args.Item).Tag;
                        cellContent = tag;
                    }
                    else
                    {
                        var tag = "";
                        cellContent = tag;
                    }
                }
                else if (args.Item is TagsGridDriverItem)
                {
                    // Other columns take element i of the item's Item line, which is split on the
                    // '¨' character.
                    var tag = StringLine.GetElement(((TagsGridDriverItem)args.Item).Item, i, '¨');
                    cellContent = tag;
                }
                else
                {
                    var tag = "";
                    cellContent = tag;
                }

                args.ClipboardRowContent.Add(new DataGridClipboardCellContent(args.Item, column, cellContent));
            }
        }
        #endregion
    }
}
