/*
 * Handles pasting clipboard data into the tunnelling item grid, and reacts to the grid's
 * selection, current-cell and scroll events. A tab-separated line is checked against existing
 * items, and then its first three fields are written cell by cell through each cell's editor
 * control: expression boxes for columns 1 and 3, and a combo box for column 2. The shared field
 * currentItem2 ties the steps together: the row paste and the current-cell handler set it, and the
 * cell paste writes tag and direction values into it. When the last row gains tags, a new item is
 * appended so that an empty row follows it. Scrolling near the bottom inserts items that are still
 * pending in Settings.
 */
using Editors;
using Editors.Controls;
using Editors.Controls.Validation;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.TextFormatting;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.MockHelper;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;

namespace TunnelingEditor
{
    public partial class TunView : ScrollViewer, INotifyPropertyChanged
    {
        /// <summary>
        /// Pastes one tab-separated line into the given row. Returns false without changing cells when the
        /// row matches an existing item or when both the first and third fields are empty.
        /// </summary>
        private Boolean PasteRowValues(DataGrid grid, int row, string line)
        {
            var cellValues = new CellValues();
            cellValues.pasteParts = line.Split('\t').ToList();

            // The duplicate check runs before any cell is touched, so a rejected line leaves the
            // row unchanged; the error is logged with the document's full name and its editor
            // reference.
            bool exists = Settings.InternalItems.Exists(cellValues.MatchesPasteParts);
            if (exists)
            {
                var message = new StringBuilder();
                message.AppendLine(string.Format(StringTable.TunView_SameRow));
                Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(message.ToString(), Document.FullNameDocument, ((TunDocument)Document).GetEditorReference()));
                return false;
            }

            // A line whose first and third fields are both empty is skipped without logging
            // anything.
            if (cellValues.pasteParts[0] == "" && cellValues.pasteParts[2] == "")
            {
                return false;
            }

            // Only the first three fields are pasted, into grid columns 1 to 3 because of the +1
            // offset; for example "A\tBoth\tB\textra" writes A, Both and B, and ignores extra.
            int column = 0;
            foreach (var part in cellValues.pasteParts)
            {
                if (column < 3)
                {
                    // currentItem2 is set again before each cell because PasteCellValue writes
                    // into it.
                    currentItem2 = document.Items[row];
                    PasteCellValue(grid, row, column + 1, part);
                }
                column++;
            }

            ((TunItem)dgTunItem.Items[row]).ValidateTunnellingItem();

            return true;
        }

        private void PasteCellValue(DataGrid grid, int row, int column, string value)
        {
            // An empty field leaves the cell unchanged, so a blank field in a pasted line keeps
            // the existing value.
            if (String.IsNullOrEmpty(value))
            {
                return;
            }

            // The template is applied and layout is updated so the cell and its editor controls
            // exist in the visual tree before they are looked up.
            grid.ApplyTemplate();
            grid.UpdateLayout();

            // Zelleninfo herausfischen
            DataGridCell cell = MockHelper.Mock.GetCell(grid, row, column);

            if (cell == null)
            {
                return;
            }

            ContentPresenter presenter = cell.Content as ContentPresenter;
            presenter.ApplyTemplate();
            presenter.UpdateLayout();

            // If the presenter already shows a TunItem, its tags and direction are copied onto
            // currentItem2; otherwise a new TunItem is added to the document, and currentItem2 is
            // reset to empty tags and Both.
            if (presenter.Content is TunItem)
            {
                currentItem2.TagLeft = (presenter.Content as TunItem).TagLeft;
                currentItem2.Direction = (presenter.Content as TunItem).Direction;
                currentItem2.TagRight = (presenter.Content as TunItem).TagRight;

            }
            else
            {
                presenter.Content = new TunItem();
                document.Items.Add(presenter.Content as TunItem);
                currentItem2.TagLeft = "";
                currentItem2.Direction = TunDirection.Both;
                currentItem2.TagRight = "";
            }

            // The value is set on the focused editor control rather than on the item, so it passes
            // through the control's own binding.
            if (column == 1 || column == 3)
            {
                ExpressionBox expressionBox = MockHelper.Mock.FindVisualChild<ExpressionBox>(presenter);

                if (expressionBox != null)
                {
                    expressionBox.Focus();
                    expressionBox.Text = value;
                }

            }
            else if (column == 2)
            {
                ComboBox comboBox = MockHelper.Mock.FindVisualChild<ComboBox>(presenter);
                if (comboBox != null)
                {
                    comboBox.Focus();
                    // The pasted text is mapped to a TunDirection, and that value's integer is
                    // used as the combo index, so the combo entries follow the enum order.
                    comboBox.SelectedIndex = (int)TunItem.PasteDirectionValue(value);
                }

            }

            WPFHelpers.DataGridHelper.GetRow(grid, row);

            // When the pasted row is the last one and now has tags, it is validated and a new item
            // is appended, which gives the next pasted line a row to go into.
            if (row == document.Items.Count - 1)
            {
                if (HasTags(dgTunItem.Items[row] as TunItem))
                {
                    // Eintrag anfügen
                    ((TunItem)dgTunItem.Items[row]).ValidateTunnellingItem();
                    AddNewItem(false);
                }

            }
        }

        /// <summary>
        /// Inserts the clipboard text at the caret of the cell's expression editor instead of
        /// replacing the text already there.
        /// </summary>
        private void PasteClipboardIntoEditor(DataGrid grid, int row, int column)
        {
            grid.ApplyTemplate();
            grid.UpdateLayout();

            // Zelleninfo herausfischen
            DataGridCell cell = MockHelper.Mock.GetCell(grid, row, column);

            if (cell is null)
                return;

            ContentPresenter presenter = cell.Content as ContentPresenter;
            presenter.ApplyTemplate();
            presenter.UpdateLayout();

            ExpressionBox expressionBox = MockHelper.Mock.FindVisualChild<ExpressionBox>(presenter);
            if (expressionBox == null)
                return;

            expressionBox.Focus();

            var text = new StringBuilder();

            string clipboardText = Clipboard.GetText();
            // Trailing CR and LF characters are stripped so a copied line adds no line break; for
            // example "x+1\r\n" becomes "x+1".
            while (clipboardText.EndsWith("\r") || clipboardText.EndsWith("\n"))
            {
                clipboardText = clipboardText.Substring(0, clipboardText.Length - 1);
            }

            PhiTextBox phiTextBox = MockHelper.Mock.FindVisualChild<PhiTextBox>(expressionBox);

            // Clip board aktuellen Zelleninhalt rausholen
            text.Append(phiTextBox.TextBox.Text, 0, phiTextBox.TextBox.Text.Length);

            // Clip board Inhalt anfügen
            var caretIndex = phiTextBox.TextBox.CaretIndex; // position
            // The caret is then placed after the inserted text; for example, with text "ab", caret
            // 1 and clipboard "XY", the result is "aXYb" with the caret at 3.
            text.Insert(phiTextBox.TextBox.CaretIndex, clipboardText);

            phiTextBox.TextBox.Text = text.ToString();
            phiTextBox.TextBox.CaretIndex = caretIndex + clipboardText.Length;
        }

        private void OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            SelectedItem = dgTunItem.CurrentItem;
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            Editors.Controls.Validation.TagsValidationRules.ValidateScriptTag = false;

            DataGridCellInfo currentCell = dgTunItem.CurrentCell;

            if (currentCell.Item is TunItem)
            {
                // The item being left is validated before the new current item replaces it, and a
                // clone kept in OldEditingItem holds that item's values as they were on entering
                // the cell.
                if (EditingItem != null)
                {
                    EditingItem.ValidateTunnellingItem();
                }

                EditingItem = currentCell.Item as TunItem;
                EditingItem.selectedColumn = dgTunItem.CurrentColumn.DisplayIndex;

                if (EditingItem != null)
                {
                    OldEditingItem = EditingItem.Clone() as TunItem;
                }

                currentItem2 = EditingItem;
            }

            if (OldEditingItem != null)
            {
                // If the current item is the last row and its snapshot has tags, an empty item is
                // appended so that a blank row follows.
                if (dgTunItem.Items.IndexOf(EditingItem) == document.Items.Count - 1)
                {
                    if (HasTags(OldEditingItem))
                    {
                        // Eintrag anfügen
                        AddNewItem(false);
                    }

                }
            }
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Wenns am Ende vom Scrollbalken angekommen ist - alle hinzugefügten Items dazu einfügen.
            if (e.VerticalChange != 0)
            {
                if (Settings.ItemsToAdd.Count > 0)
                {
                    // Pending items are inserted only once the bottom of the viewport is within 30
                    // units of the extent; for example, extent 1000, viewport 200 and offset 775
                    // give 975 > 970. Rows are refreshed only when InsertNonAddedItems reports a
                    // change.
                    if ((e.VerticalOffset + e.ViewportHeight) > e.ExtentHeight - 30) // Wenn es im Ende angekommen ist
                    {
                        if (Settings.InsertNonAddedItems())
                        {
                            RefreshItemRows(false);
                        }

                    }

                }
            }
        }


        #region IDisposable Support

        public void Dispose()
        {
            // Runs the disposing path, then tells the runtime not to call a finalizer for this
            // object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
