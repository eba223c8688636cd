/*
 * Keyboard handler for the tags grid. Printable keys start a cell edit, and Delete, Ctrl+V,
 * Ctrl+C, Ctrl+X and Ctrl+A run grid operations. Pasted clipboard text is split into rows and
 * tab-separated fields. Each row goes either to PasteRow as a whole row or to HandleManualKeyEdit
 * for the current column. Of these branches, only copy and cut mark the key event as handled.
 */
using Kernel;
using Kernel.Collections;
using WPFHelpers.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static ConfigSuite.Internationalization.StringTable;
using DataFormats = System.Windows.DataFormats;

namespace Editors.Controls
{
    public partial class TagsGrid : WPFHelpers.Controls.DataGridFix
    {
        #region Methods

        private void ShortCuts(object sender, KeyEventArgs e)
        {
            try
            {
                var grid = (TagsGrid)sender;
                // The index is -1 when there is no current item or it is not in oTagsList. In that
                // case editing and edit-key detection are skipped, and only the switch below can
                // act.
                var first = oTagsList.IndexOf(CurrentItem as TagsListItem);
                var isEditKey = false;

                if (first > -1)
                {
                    if (isEditing)
                    {
                        // While a cell is in edit mode, plain or Shift-modified keys raise the
                        // change event. Every key then returns here, so no shortcut runs during an
                        // edit.
                        if (Keyboard.Modifiers == ModifierKeys.None || Keyboard.Modifiers == ModifierKeys.Shift)
                            RaiseEvent(new TGChangedRoutedEventArgs(OnChangeEvent));
                        return;
                    }

                    // Only exactly Control or exactly Alt is excluded, so combinations such as
                    // Ctrl+Shift can still count as edit keys.
                    if (Keyboard.Modifiers != ModifierKeys.Control && Keyboard.Modifiers != ModifierKeys.Alt && e.Key != Key.Delete)
                    {
                        // These enum ranges cover letters and digits, numpad digits and operators,
                        // and OEM punctuation.
                        isEditKey = (e.Key >= Key.D0 && e.Key <= Key.Z)
                                    || (e.Key >= Key.NumPad0 && e.Key <= Key.Divide)
                                    || (e.Key >= Key.OemSemicolon && e.Key <= Key.OemBackslash);
                    }
                }

                if (isEditKey)
                {
                    var cell = WPFHelpers.DataGridHelper.GetCell(this, oTagsList.IndexOf(CurrentItem as TagsListItem), CurrentColumn.DisplayIndex);
                    if (cell == null)
                        return;
                    // The key's enum name is passed as text, so Key.D5 is passed as "D5".
                    BeginEditOnKey(cell, e.Key.ToString());
                    return;
                }

                switch (e.Key)
                {
                    case Key.Delete:
                        ProcessSelectedItemsStructure(grid);
                        return;
                    case Key.V when Keyboard.Modifiers == ModifierKeys.Control:
                        if (!Clipboard.ContainsText()) return;

                        var curRow = Items.IndexOf(grid.SelectedCells[0].Item);
                        var curCol = grid.Columns.IndexOf(grid.CurrentCell.Column);

                        // A single trailing CRLF is removed next, so "a\tb\r\nc\td\r\n" becomes
                        // "a\tb\r\nc\td".
                        var text = Clipboard.GetData(DataFormats.UnicodeText).ToString();

                        if (text.EndsWith("\r\n"))
                            text = text.Remove(text.LastIndexOf("\r\n"), "\r\n".Length);

                        if (text.Contains("\r\n") && text.Contains('\t'))
                        {
                            // Splitting on '\r' and '\n' separately leaves an empty entry between
                            // each pair, which RemoveAll drops. The example above yields two rows.
                            var clipboard = text.Split(new[]{ '\r', '\n' }).ToList();
                            clipboard.RemoveAll(string.IsNullOrEmpty);

                            // Only the first row is checked for more than two fields, and the
                            // message does not stop the paste.
                            if (clipboard[0].Split('\t').ToList().Count > 2)
                            {
                                // OnCellEditEnding is detached while the message box is open and
                                // reattached afterwards.
                                CellEditEnding -= OnCellEditEnding;
                                CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.TagsGrid_ClipboardMoreThanTwoColumns, ConfigSuite.Internationalization.StringTable.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                                CellEditEnding += OnCellEditEnding;
                            }

                            foreach (var row in clipboard)
                            {
                                PasteRow(grid, curRow, row);
                                // A set keepRowIndex or FK6PcB3jse4 keeps the next row on the same
                                // index. keepRowIndex is cleared after use.
                                if (keepRowIndex || FK6PcB3jse4)
                                    keepRowIndex = false;
                                else
                                    curRow += 1;
                            }
                        }
                        else if (text.Contains("\r\n"))
                        {
                            // This re-reads the clipboard rather than using the trimmed text. Each
                            // line is written into the current column of successive rows.
                            var clipboard = Clipboard.GetText().Split(new[]{ '\r', '\n' }).ToList();
                            clipboard.RemoveAll(string.IsNullOrEmpty);

                            foreach (var row in clipboard)
                            {
                                HandleManualKeyEdit(grid, curRow, curCol, row);
                                if (keepRowIndex)
                                    keepRowIndex = false;
                                else
                                    curRow += 1;
                            }
                        }
                        else if (!text.Contains('\t'))
                        {
                            HandleManualKeyEdit(grid, curRow, curCol, text);
                        }
                        else
                        {
                            if (text.Split('\t').ToList().Count > 2)
                            {
                                CellEditEnding -= OnCellEditEnding;
                                CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.TagsGrid_ClipboardMoreThanTwoColumns, ConfigSuite.Internationalization.StringTable.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                                CellEditEnding += OnCellEditEnding;
                            }

                            PasteRow(grid, curRow, text);
                        }
                        return;
                    case Key.C when Keyboard.Modifiers == ModifierKeys.Control:
                        CopyToClipboard(grid);
                        break;
                    case Key.X when Keyboard.Modifiers == ModifierKeys.Control:
                        CutData(grid);
                        break;
                    case Key.A when Keyboard.Modifiers == ModifierKeys.Control:
                        // ShowClonedItems is called until pendingItems is empty. e.Handled is left
                        // unset.
                        while (pendingItems.Count > 0)
                            ShowClonedItems();
                        return;
                    default:
                        return;
                }

                // Only the Ctrl+C and Ctrl+X cases break out of the switch to reach this line.
                e.Handled = true;
            }
            catch (Exception)
            {

            }
        }

        private void CutData(DataGrid grid)
        {
            // The selection is copied before ProcessSelectedItemsStructure removes it, the same
            // way Delete does.
            CopyToClipboard(grid);
            ProcessSelectedItemsStructure(grid);
        }

        #endregion
    }
}
