/*
 * Handles keyboard input for the driver grids in DriverView: it finds the focused grid and the
 * cell under its current item, then picks one action from the key and the cell's editing state. A
 * cell that is editing handles only Escape, F3 and a structured Ctrl+V. A cell that is not editing
 * handles typing keys, Enter, F2, Delete, Ctrl+V, Ctrl+C, Ctrl+X and Ctrl+A. Both paste paths wrap
 * every cell write in a BeginCompoundDo/EndCompoundDo pair on undoRedoHistory. They split
 * multi-line clipboard text into lines, and each line goes to PasteValues on the next row down.
 */
namespace DriverEditor;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers.Drivers;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.Dialogs;
using static System.String;

public partial class DriverView
{
    /// <summary>
    /// Returns early when no grid has focus, when the grid's current item is not among its Items,
    /// or when no DataGridCell is found. For each key it either returns, marks the event handled,
    /// or lets it run on unhandled.
    /// </summary>
    private void HandlePasteKeyDown(object sender, KeyEventArgs e)
    {
        var focusedGrid = GetGrid();
        if (focusedGrid == null)
        {
            return;
        }

        // IndexOf gives -1 when CurrentItem is null or not in Items, so there is no row to act on.
        if (focusedGrid.Items.IndexOf(focusedGrid.CurrentItem) <= -1)
        {
            return;
        }

        // FindItemIndex with a null item is called twice; its result wins unless it is -1, in
        // which case the current item's position in Items is used.
        var currentRowIndex = FindItemIndex(focusedGrid, null) != -1
            ? FindItemIndex(focusedGrid, null)
            : focusedGrid.Items.IndexOf(focusedGrid.CurrentItem);

        if (MockHelper.Mock.GetCell(focusedGrid, currentRowIndex, focusedGrid.CurrentColumn.DisplayIndex) is not DataGridCell cell)
        {
            return;
        }

        // While a cell is editing, only the keys below are acted on, and every path in this block
        // returns.
        if (cell.IsEditing)
        {
            if (e.Key == Key.Escape)
            {
                cell.IsEditing = false;
                return;
            }

            if (e.Key == Key.F3)
            {
                cell.IsEditing = false;
                // F3 cancels the pending edit on gridTags, which is not necessarily the focused
                // grid.
                gridTags.CancelEdit();
                return;
            }

            if (e.Key != Key.V || Keyboard.Modifiers != ModifierKeys.Control)
            {
                return;
            }

            char delim2;
            // Only the first character of ExportSeparator is used; for example ";" gives ';'. A
            // null or empty setting falls back to tab.
            if (!IsNullOrEmpty(ProjectSettingsHandler.ExportSeparator))
            {
                delim2 = ProjectSettingsHandler.ExportSeparator[0];
            }
            else
            {
                delim2 = '\t';
            }

            if (!Clipboard.ContainsText())
            {
                return;
            }

            // Clipboard text with no tab, separator or newline is left alone, and the event is not
            // marked handled.
            if (!Clipboard.GetText().Contains('\t') &&
                !Clipboard.GetText().Contains(delim2) &&
                !Clipboard.GetText().Contains("\n"))
            {
                return;
            }

            cell.IsEditing = false;
            undoRedoHistory.BeginCompoundDo();

            // The target row comes from the current item's row container, or from the first
            // selected cell's item when CurrentItem is null. The column is the position of
            // CurrentCell's column in Columns, not its display index.
            var rowIndex = GetRowIndex((DataGridRow)MockHelper.Mock.ContainerFromItem(focusedGrid,
                focusedGrid.CurrentItem ?? focusedGrid.SelectedCells[0].Item));
            var colIndex = focusedGrid.Columns.IndexOf(focusedGrid.CurrentCell.Column);
            string st = Clipboard.GetData(DataFormats.UnicodeText).ToString();
            // Only one trailing CRLF is stripped; for example "a\tb\r\n" becomes "a\tb".
            if (st.EndsWith("\r\n"))
            {
                st = st.Remove(st.LastIndexOf("\r\n"), "\r\n".Length);
            }

            List<string>? strlist = null;
            if (st.Contains("\r\n"))
            {
                //Разделяем приходящую из буфера строку на массив строк по переносу строки
                if (st.Contains('\t') || st.Contains(delim2))
                {
                    // Splitting on '\r' and '\n' separately leaves empty entries between them,
                    // which RemoveAll drops. For example "a\tb\r\nc\td" gives ["a\tb", "", "c\td"]
                    // and then two lines. Blank lines are dropped the same way.
                    strlist = st.Split(new[] { '\r', '\n' }).ToList();
                    strlist.RemoveAll(IsNullOrEmpty);
                    // Only the first line's tab-separated fields are counted. Above six fields an
                    // information message is shown, but the paste still goes ahead.
                    if (strlist[0].Split('\t').Length > 6)
                    {
                        MockHelper.Mock.notification.Show(StringTable.DataGrid_ClipboardMoreThanFiveColumns, StringTable.Information,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    // This reads the clipboard again instead of using st, so the trailing line
                    // break is still present, but the empty entries it yields are removed as well.
                    strlist = Clipboard.GetText().Split(new[] { '\r', '\n' }).ToList();
                    strlist.RemoveAll(IsNullOrEmpty);
                }
            }
            else if (st.Contains('\t') || st.Contains(delim2))
            {
                // A single delimited line is counted by tabs only, then handed to PasteValues
                // starting at the current row and column.
                if (st.Split('\t').Length > 6)
                {
                    MockHelper.Mock.notification.Show(StringTable.DataGrid_ClipboardMoreThanFiveColumns, StringTable.Information,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }

                PasteValues(focusedGrid, rowIndex, colIndex, st, delim2);
            }
            else
            {
                // Text with no delimiter and no line break is written to the one current cell.
                TrySetCellValue(focusedGrid, rowIndex, colIndex, st);
            }

            if (strlist != null)
            {
                // The progress popup is started only for 100 or more lines; for 99 lines nothing
                // is shown, yet Close is still called below.
                if (strlist.Count >= 100)
                {
                    ProgressBarPopup.Start(StringTable.DriverEditor_PastingItems_Progress_Caption,
                        0, strlist.Count, false);
                    ProgressBarPopup.UpdateDescription(string.Format(
                        StringTable.DriverEditor_PastingItems_Progress_Message,
                        0, strlist.Count));
                }

                for (var lineIndex = 0; lineIndex < strlist.Count; lineIndex++)
                {
                    if (strlist.Count >= 100)
                    {
                        // The popup advances before each line is pasted, so its message shows the
                        // number of lines already done (lineIndex), starting at 0.
                        ProgressBarPopup.IncrementProgress(1,
                            string.Format(StringTable.DriverEditor_PastingItems_Progress_Message,
                                lineIndex, strlist.Count));
                    }

                    PasteValues(focusedGrid, rowIndex, colIndex, strlist[lineIndex], delim2);
                    // Each clipboard line goes to the next row down, always from the same starting
                    // column.
                    rowIndex++;
                }

                ProgressBarPopup.Close();
            }

            undoRedoHistory.EndCompoundDo();
            return;
        }

        // Typing keys cover D0 through Z (digits and letters), the numeric keypad through Divide,
        // and the OEM punctuation keys.
        var isTypingKey = (e.Key >= Key.D0 && e.Key <= Key.Z) ||
                          (e.Key >= Key.NumPad0 && e.Key <= Key.Divide) ||
                          (e.Key >= Key.Oem1 && e.Key <= Key.Oem102);

        // The exact-equality checks skip only plain Ctrl or plain Alt; for example Ctrl+Shift with
        // a letter still counts as typing.
        if (Keyboard.Modifiers != ModifierKeys.Control && Keyboard.Modifiers != ModifierKeys.Alt && isTypingKey)
        {
            if (cell.IsEditing)
            {
                return;
            }

            if (cell.Content is not ContentPresenter toHandle)
            {
                return;
            }

            var child = MockHelper.Mock.FindVisualChild<FrameworkElement>(toHandle);
            // When an autocomplete box inside the cell already has keyboard focus, it receives the
            // key itself.
            if (child is TagAutoCompleteBox textBox && textBox.IsKeyboardFocusWithin)
            {
                return;
            }

            // Caps Lock state
            var capsLock = GetKeyState(0x14) != 0;
            string key;
            // The bool | is evaluated after ==, so the key stays uppercase when the only modifier
            // is Shift or when Caps Lock is on. Otherwise it is lowered.
            if (Keyboard.Modifiers == ModifierKeys.Shift | capsLock)
            {
                key = e.Key.ToString();
            }
            else
            {
                key = e.Key.ToString().ToLower();
            }

            // The key's enum name is passed to BeginCellEdit as the starting text.
            BeginCellEdit(cell, true, key);
            return;
        }

        if (e.Key == Key.Enter)
        {
            // Enter is consumed only on the tag column of an IDriverItem row whose tag passes
            // IsTagValid. In every other case it falls through unhandled.
            if (cell.Column != null &&
                cell.Column.Header.ToString() == StringTable.DGrid_Tag &&
                cell.DataContext is IDriverItem &&
                IsTagValid(focusedGrid.CurrentItem as IDriverItem))
            {
                cell.IsEditing = false;
                e.Handled = true;
                return;
            }
        }
        else if (e.Key == Key.F2)
        {
            // F2 starts editing with no starting text, and the event is not marked handled.
            BeginCellEdit(cell, true, null);
        }
        else if (e.Key == Key.Delete)
        {
            // Selected cells are taken from the sender grid but looked up in the focused grid.
            // Several cells in one row give a single row index.
            if (sender is DataGrid senderGrid && senderGrid.SelectedCells.Count > 0)
            {
                var rowIndexes = new List<int>();
                foreach (var cellInfo in senderGrid.SelectedCells)
                {
                    var index = FindItemIndex(focusedGrid, (IDriverItem)cellInfo.Item);
                    if (!rowIndexes.Contains(index))
                    {
                        rowIndexes.Add(index);
                    }
                }

                RemoveSelectedItems(rowIndexes, false);
                rowIndexes.Clear();
            }
        }

        // Unlike the editing path, this paste runs for any clipboard text and does not need a
        // delimiter or a line break.
        if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
        {
            if (!Clipboard.ContainsText())
            {
                return;
            }

            var expSeparator = '\t';
            if (!IsNullOrEmpty(ProjectSettingsHandler.ExportSeparator))
            {
                expSeparator = ProjectSettingsHandler.ExportSeparator[0];
            }

            undoRedoHistory.BeginCompoundDo();

            var rowIndex = GetRowIndex((DataGridRow)MockHelper.Mock.ContainerFromItem(focusedGrid,
                focusedGrid.CurrentItem ?? focusedGrid.SelectedCells[0].Item));
            var colIndex = focusedGrid.Columns.IndexOf(focusedGrid.CurrentCell.Column);
            string st = Clipboard.GetData(DataFormats.UnicodeText).ToString();
            if (st.EndsWith("\r\n"))
            {
                st = st.Remove(st.LastIndexOf("\r\n"), "\r\n".Length);
            }

            List<string>? strlist = null;
            if (st.Contains("\r\n"))
            {
                //Разделяем приходящую из буфера строку на массив строк по переносу строки
                if (st.Contains('\t') || st.Contains(expSeparator))
                {
                    strlist = st.Split(new[] { '\r', '\n' }).ToList();
                    strlist.RemoveAll(IsNullOrEmpty);
                    if (strlist[0].Split('\t').Length > 6)
                    {
                        MockHelper.Mock.notification.Show(StringTable.DataGrid_ClipboardMoreThanFiveColumns, StringTable.Information,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    strlist = Clipboard.GetText().Split(new[] { '\r', '\n' }).ToList();
                    strlist.RemoveAll(IsNullOrEmpty);
                }
            }
            else if (st.Contains('\t'))
            {
                PasteValues(focusedGrid, rowIndex, colIndex, st, expSeparator);
            }
            else
            {
                TrySetCellValue(focusedGrid, rowIndex, colIndex, st);
            }

            if (strlist != null)
            {
                if (strlist.Count >= 100)
                {
                    ProgressBarPopup.Start(StringTable.DriverEditor_PastingItems_Progress_Caption,
                        0, strlist.Count, false);
                    ProgressBarPopup.UpdateDescription(string.Format(
                        StringTable.DriverEditor_PastingItems_Progress_Message,
                        0, strlist.Count));
                }

                for (var lineIndex = 0; lineIndex < strlist.Count; lineIndex++)
                {
                    if (strlist.Count >= 100)
                    {
                        ProgressBarPopup.IncrementProgress(1,
                            string.Format(StringTable.DriverEditor_PastingItems_Progress_Message,
                                lineIndex, strlist.Count));
                    }

                    PasteValues(focusedGrid, rowIndex, colIndex, strlist[lineIndex], expSeparator);
                    rowIndex++;
                }

                ProgressBarPopup.Close();
            }

            undoRedoHistory.EndCompoundDo();
            return;
        }

        if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
        {
            CopySelectedCells(focusedGrid);
            e.Handled = true;
            return;
        }

        if (e.Key == Key.X && Keyboard.Modifiers == ModifierKeys.Control)
        {
            CutSelectedCells(focusedGrid);
            e.Handled = true;
            return;
        }

        if (e.Key == Key.A && Keyboard.Modifiers == ModifierKeys.Control)
        {
            // This loop ends only once RefreshDisplayedItems has emptied pendingItems. The event
            // is not marked handled, so the grid still receives Ctrl+A.
            while (pendingItems.Count > 0)
            {
                RefreshDisplayedItems();
            }
        }
    }
}
