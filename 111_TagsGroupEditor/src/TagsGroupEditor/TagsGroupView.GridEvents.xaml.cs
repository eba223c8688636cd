/*
 * Handles keyboard, selection and editing events for the tag grid dgTags. Ctrl+V pastes, F3
 * cancels an edit in progress, and a typed character key puts the current cell into edit mode.
 * Delete removes the selected tags as one undoable step after the user confirms. The handlers
 * share the editingCell field, which the selection and edit-ending handlers clear. An edit can't
 * end while the cell's TagPicker reports an error on non-empty text.
 */
using ConfigSuite.Internationalization;
using Editors.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.MockHelper;

namespace TagsGroupEditor
{
    /// <summary>
    /// Interaction logic for TagsGroupView.xaml
    /// </summary>
    public partial class TagsGroupView : ContentControl, INotifyPropertyChanged
    {
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+V is marked handled so the grid's own paste handling does not also run, and
            // nothing else in this handler runs for it.
            if ((Key.V == e.Key) && (ModifierKeys.Control == Keyboard.Modifiers))
            {
                Paste();
                e.Handled = true;
                return;
            }

            if (Key.F3 == e.Key)
            {
                if (dgTags.CurrentItem != null && dgTags.Items.IndexOf(dgTags.CurrentItem) > -1)
                {
                    // The cell is located by the row index of the current item and the display
                    // index of the current column.
                    DataGridCell currentCell = Mock.GetCell(dgTags, dgTags.Items.IndexOf(dgTags.CurrentItem), dgTags.CurrentColumn.DisplayIndex);
                    if (currentCell != null && currentCell.IsEditing)
                    {
                        // Turning off the cell's edit mode and then cancelling the grid edit
                        // discards the typed value.
                        currentCell.IsEditing = false;
                        dgTags.CancelEdit();
                    }
                }
            }
            else if (ModifierKeys.Control != Keyboard.Modifiers && ModifierKeys.Alt != Keyboard.Modifiers
                && e.Key is >= Key.D0 and <= Key.Z or >= Key.NumPad0 and <= Key.Divide or >= Key.Oem1 and <= Key.OemBackslash)
            {
                // Only keys in the digit and letter, numpad or OEM ranges, pressed without Ctrl or
                // Alt, get here. A cell whose content already holds a TagPicker is left as it is.
                if (dgTags.CurrentItem != null && dgTags.Items.IndexOf(dgTags.CurrentItem) > -1)
                {
                    DataGridCell currentCell = Mock.GetCell(dgTags, dgTags.Items.IndexOf(dgTags.CurrentItem), dgTags.CurrentColumn.DisplayIndex);
                    if (currentCell != null && null == Mock.FindVisualChild<TagPicker>(currentCell.Content as ContentPresenter))
                        BeginCellEdit(currentCell);
                }
            }

            // F3 and typed keys fall through to here, but only Delete continues.
            if (Key.Delete != e.Key)
                return;
            if (dgTags.SelectedCells.Count <= 0)
                return;
            // Several selected cells in one row give a single item, and rows with an empty TagName
            // are skipped.
            List<TagsGroupItem> toDelete = new();
            foreach (DataGridCellInfo cell in dgTags.SelectedCells)
            {
                if (cell.Item is not TagsGroupItem cItem)
                    continue;
                if (toDelete.Contains(cItem))
                    continue;
                if (string.IsNullOrEmpty(cItem.TagName))
                    continue;
                toDelete.Add(cItem);
            }

            bool write = false;
            // Check if any text box in the rows has the focus, if so abort
            foreach (TagsGroupItem cItem in toDelete)
            {
                if (cItem == null || string.IsNullOrEmpty(cItem.TagName))
                    continue;
                DataGridRowFix row = dgTags.ItemContainerGenerator.ContainerFromItem(cItem) as DataGridRowFix;
                // Rows that have no generated container are skipped.
                if (row == null)
                    continue;
                WPFHelper.FindAllVisualChild<PhiTextBox>(row)
                    .ForEach(box => write |= box.IsFocused);
            }
            if (write)
                return;

            // The single-item text is used when exactly one tag is collected. Any answer other
            // than Yes leaves everything unchanged.
            if (Mock.notification.Show(
                toDelete.Count != 1 ? StringTable.RecipeView_ConfirmRemove_Text : StringTable.RecipeView_ConfirmRemoveOne_Text,
                StringTable.Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
            // Grouping the removals lets them be undone together.
            undoHistory.BeginCompoundDo();
            foreach (TagsGroupItem item in toDelete)
                RemoveTagItem(item, true);
            undoHistory.EndCompoundDo();
        }

        private void OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            DataGridCell cell = null;
            // When the edit comes from an input event whose source is a cell, that cell is used
            // directly. Otherwise only column 0 is handled, and its cell is found through the
            // row's cells presenter.
            if (e.EditingEventArgs != null)
            {
                cell = e.EditingEventArgs.Source as DataGridCell;
                if (cell != null)
                {
                    BeginCellEdit(cell);
                    return;
                }
            }
            if (e.Row == null || e.Column == null)
                return;
            int columnIndex = e.Column.DisplayIndex;
            if (columnIndex != 0)
                return;
            DataGridCellsPresenter presenter = DataGridHelper.GetVisualChild<DataGridCellsPresenter>(e.Row);
            if (presenter == null)
                return;
            cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            if (cell == null)
                return;
            BeginCellEdit(cell);
        }

        private void OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (e.AddedCells.Count > 0)
            {
                // Only the first added cell sets the selection. SelectedTagCopy holds a clone,
                // separate from the live item.
                if (e.AddedCells[0].Item is TagsGroupItem item)
                {
                    SelectedTag = item;
                    SelectedTagCopy = item.Clone() as TagsGroupItem;
                }
            }

            if (editingCell != null)
            {
                // If the selection moves off the cell being edited, that cell leaves edit mode and
                // is no longer tracked.
                if (!editingCell.IsSelected)
                {
                    editingCell.IsEditing = false;
                    editingCell = null;
                }
            }
        }

        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (editingCell == null)
                return;
            ContentPresenter presenter = editingCell.Content as ContentPresenter;
            TagPicker tagStore = Mock.FindVisualChild<TagPicker>(presenter);
            // While the TagPicker reports an error and has text, the edit is cancelled and the
            // cell is forced back into edit mode. The template and layout are refreshed to rebuild
            // the editor. With empty text the handler returns, the edit ends, and editingCell
            // stays set.
            if (tagStore != null && !string.IsNullOrEmpty(tagStore.ErrorMessage))
            {
                if (string.IsNullOrEmpty(tagStore.GetText()))
                    return;
                editingCell.IsEditing = true;
                presenter.ApplyTemplate();
                presenter.UpdateLayout();
                e.Cancel = true;
                return;
            }
            // A normal end stops tracking the cell.
            editingCell.IsEditing = false;
            editingCell = null;
        }
    }
}
