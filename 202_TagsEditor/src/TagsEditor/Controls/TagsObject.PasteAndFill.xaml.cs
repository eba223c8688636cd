/*
 * Pastes clipboard text into the tag grid and binds the grid to a filtered view of the tag
 * collection. Paste picks a start cell from the selection and routes the text by shape: multi-line
 * text goes to the pasteNewTagAction handler, tab-separated text fills consecutive columns of one
 * row through PasteRow, and plain text sets one cell through ApplyCellValue. The undoRedoAction
 * handler is invoked with true before any change and with false after, so a whole paste is
 * bracketed as one operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.DataVirtualization;

namespace TagsEditor.Controls
{
    public partial class TagsObject
    {
        public delegate void UndoRedoPasteHandler(bool WithNewTags);

        /// <summary>
        /// Receives the non-empty pasted lines, with any tabs inside them kept, plus the topmost
        /// selected row index and the column index where the paste starts.
        /// </summary>
        public delegate void PasteNewTagHandler(List<string> ListOfPastedTags, int StartIndex, int BitIndex);

        /// <summary>
        /// Invoked by ApplyCellValue when a value targets the row just past the last item, so that
        /// a row can exist for it.
        /// </summary>
        public delegate void InsertTagHandler();

        /// <summary>
        /// False while any menu item is checked; true when there are no menu items or none is
        /// checked.
        /// </summary>
        public bool CanPasteTags
        {
            get
            {
                if (menuItems == null)
                    return true;

                if (this.menuItems.FirstOrDefault((item) => item.IsChecked) != null)
                    return false;

                return true;
            }
        }

        public void Paste()
        {
            if (System.Windows.Clipboard.ContainsText())
            {
                this.undoRedoAction?.Invoke(true);

                var text = System.Windows.Clipboard.GetData(System.Windows.DataFormats.UnicodeText).ToString();
                
                // Dropping one trailing line break keeps a single copied value on the single-cell
                // path: "abc\r\n" becomes "abc" and is applied to one cell instead of being
                // treated as a new tag.
                if (text.EndsWith("\r\n"))
                    text = text.Remove(text.LastIndexOf("\r\n"), "\r\n".Length); //FIXES CTRL+C COPY FROM EXCEL

                int row = 0;
                int column = 0;

                if (this.dgTags.SelectedCells.Count > 0)
                {
                    // The row is the smallest item index among all selected cells, while the
                    // column comes from the first cell in SelectedCells, which need not lie in
                    // that top row.
                    row = this.dgTags.Items.IndexOf(this.dgTags.SelectedCells.OrderBy((selected) => this.dgTags.Items.IndexOf(selected.Item)).First().Item);
                    int startColumn = this.dgTags.Columns.IndexOf(this.dgTags.SelectedCells.First().Column);
                    column = startColumn;
                }

                bool containsEnters = text.Contains("\r\n");
                bool containsTabs = text.Contains('\t');

                if (containsEnters)
                {
                    // Splitting on both characters leaves an empty entry for each "\r\n" pair, so
                    // "a\r\nb" gives ["a", "", "b"], and the removal below reduces it to ["a",
                    // "b"].
                    List<string> listTags = text.Split('\r', '\n').ToList();
                    listTags.RemoveAll((tag) => string.IsNullOrEmpty(tag));

                    this.pasteNewTagAction?.Invoke(listTags, row, column);
                }
                else if (containsTabs)
                {
                    PasteRow(row, column, text);
                }
                else
                {
                    ApplyCellValue(row, column, text);
                }

                this.undoRedoAction?.Invoke(false);
            }
        }

        private void PasteRow(int row, int column, string text)
        {
            // Values past the last handled column (6) are dropped: starting at column 5, "x\ty\tz"
            // sets columns 5 and 6 and ignores "z".
            foreach (var value in text.Split('\t').ToList())
            {
                if (column < 7)
                {
                    ApplyCellValue(row, column, value);
                    column++;
                }
            }
        }

        private void ApplyCellValue(int row, int column, string text)
        {
            // Pasting one row beyond the end asks the handler to add a row; the bounds check after
            // it still skips the value if no row was added.
            if (Items.Count == row)
            {
                this.insertTagAction?.Invoke();
            }

            if (row < 0 || Items.Count <= row)
                return;

            var tag = Items[row] as DataWrapper<TagsList.TagWrapper>;

            // The flag is raised only for the duration of the property assignments below and
            // lowered at the end.
            tag.Data.View.IsPastingCells = true;

            switch (column)
            {
                case 0:
                    tag.Data.Name = text;

                    // When the new name has errors and its cell is in edit mode, the editor's text
                    // box is set to the pasted text with the caret at the end, so that the editor
                    // shows the same text.
                    if (tag.Data.HasErrors)
                    {
                        var cell = DataGridHelper.GetCell(this.dgTags, row, column);

                        if (cell?.IsEditing == true)
                        {
                            var cellContent = cell.Content as ContentPresenter;

                            if (cellContent != null)
                            {
                                cellContent.ApplyTemplate();
                                cellContent.UpdateLayout();

                                var textBox = DataGridHelper.GetVisualChild<PhiTextBox>(cellContent);

                                if (textBox != null)
                                {
                                    textBox.Text = text;

                                    if (textBox.TextBox != null)
                                    {
                                        textBox.TextBox.CaretIndex = textBox.Text.Length;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 1:
                    tag.Data.Type = text;
                    break;
                case 2:
                    {
                        int dimension;
                        // A value that does not parse leaves the existing value unchanged; the
                        // same holds for the other numeric and boolean columns.
                        if (int.TryParse(text, out dimension))
                            tag.Data.Dimension = dimension;
                    }
                    break;
                case 3:
                    {
                        int size1;
                        if (int.TryParse(text, out size1))
                            tag.Data.Size1 = size1;
                    }
                    break;
                case 4:
                    {
                        int size2;
                        if (int.TryParse(text, out size2))
                            tag.Data.Size2 = size2;
                    }
                    break;
                case 5:
                    {
                        int size3;
                        if (int.TryParse(text, out size3))
                            tag.Data.Size3 = size3;
                    }
                    break;
                case 6:
                    {
                        bool dynamic;
                        if (bool.TryParse(text, out dynamic))
                            tag.Data.Dynamic = dynamic;
                    }
                    break;
            }

            tag.Data.View.IsPastingCells = false;
        }

        private void BeginCellEdit(DataGridCell cell)
        {
            if (cell == null)
                return;

            cell.IsEditing = true;

            var cellContent = cell.Content as ContentPresenter;

            if (cellContent == null)
                return;

            cellContent.ApplyTemplate();
            cellContent.UpdateLayout();

            // This branch tests DisplayIndex, whereas ApplyCellValue switches on the column's
            // position in the Columns collection. Display positions 1 and 2 open the combo box
            // drop-down; the other columns focus their text box and select all its text, unless it
            // is already focused.
            if (cell.Column.DisplayIndex == 1 || cell.Column.DisplayIndex == 2)
            {
                var comboBox = DataGridHelper.GetVisualChild<ComboBox>(cellContent);

                if (comboBox != null)
                {
                    comboBox.IsDropDownOpen = true;
                }
            }
            else
            {
                var textBox = DataGridHelper.GetVisualChild<PhiTextBox>(cellContent);

                if (textBox != null && !textBox.IsFocused)
                {
                    textBox.Focus();
                    textBox.SelectAll();
                }
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext of any other type casts to null, and FillDataGrid then leaves the
            // current ItemsSource unchanged.
            FillDataGrid(this.DataContext as VirtualizingCollection<TagsList.TagWrapper>);
        }

        public void FillDataGrid(VirtualizingCollection<TagsList.TagWrapper> list)
        {
            if (list != null)
            {
                // Wrapping the list in a new ListCollectionView lets MatchesTagData hide rows
                // without changing the underlying collection.
                this.itemsView = new ListCollectionView(list);
                this.itemsView.Filter = MatchesTagData;
                this.dgTags.ItemsSource = this.itemsView;
            }
        }
    }
}
