#region Using Directives
using ConfigSuite.Internationalization;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using System.Collections.Generic;
using WPFHelpers.Dialogs;
using WPFHelpers;
#endregion


namespace Editors.Controls
{
    /// <summary>
    /// Interaction logic for TagsGrid.xaml
    /// </summary>
    public partial class TagsGrid : WPFHelpers.Controls.DataGridFix
    {
        #region Methods

        /// <summary>
        /// Deletes the content of all selected rows or cells
        /// </summary>
        private void CopySelectedCellsToClipboard(DataGrid dataGrid)
        {
            if (dataGrid.SelectedItems.Count > 0)
            {
                oldSelectedIndex = SelectedIndex;

                foreach (var item in dataGrid.SelectedItems.Cast<TagsListItem>().ToList())
                {   // necessary because the user can delete items by pressing CTRL+X
                    AddItemToRemove(item);
                }

                TGChangedRoutedEventArgs args = new TGChangedRoutedEventArgs(OnChangeEvent);
                RaiseEvent(args);

                // Reorder first, then TryAddNewItem, so the blank entry row is added after the
                // reordered entries.
                OrderCollection();
                TryAddNewItem();
            }
            else if (dataGrid.SelectedCells.Count > 0)
            {
                var allToDelete = dataGrid.SelectedCells.ToList();
                bool bChanged = false;

                //necessary because the user can delete items by pressing CTRL+X
                foreach (var group in allToDelete.GroupBy(x => x.Item).Where(x => x.Key is TagsListItem).Select(x => x.Key))
                {
                    TagsListItem item = (TagsListItem)group;
                    // A row with both Tag and Item empty is the blank entry row; it is not queued
                    // for removal, so only rows that held data are recorded.
                    if (item.Item != "" || item.Tag != "")
                    {
                        AddItemToRemove(item);
                        bChanged = true;
                    }
                }
                //end necessary because the user can delete items by pressing CTRL+X

                foreach (var group in allToDelete.GroupBy(x => x.Item).Where(x => x.Key is TagsListItem).Select(x => x.Key))
                {
                    TagsListItem item = (TagsListItem)group;
                    // Only the first selected cell of this row is found, so if both columns of one
                    // row are selected only one column is cleared in this pass.
                    DataGridCellInfo cell = allToDelete.Find((c) => { return ((TagsListItem)c.Item) == item; });

                    //delete the cell content
                    if (cell.Column.DisplayIndex == 0)
                    {
                        if (item.Tag != "")
                        {
                            // A row left with neither tag nor item is removed outright; a row that
                            // still has an item keeps it and is marked Replaced with an empty tag.
                            if (item.Item == "") { AddItemToRemove(item); }
                            else { item.Action = TGAction.Replaced; item.Tag = ""; }
                            bChanged = true;
                        }
                    }
                    else if (cell.Column.DisplayIndex == 1)
                    {
                        if (item.Item != "")
                        {
                            item.Action = TGAction.Replaced;
                            item.Item = "";
                            // Clearing the item also clears its error text, so the emptied row no
                            // longer counts toward HasError.
                            item.Error = "";
                            bChanged = true;
                        }
                    }
                }

                // The change event, reordering and new blank row happen only when at least one
                // cell actually changed, so clearing empty cells reports nothing.
                if (bChanged)
                {
                    TGChangedRoutedEventArgs args = new TGChangedRoutedEventArgs(OnChangeEvent);
                    RaiseEvent(args);

                    OrderCollection();
                    TryAddNewItem();
                }
            }
        }

        /// <summary>
        /// Removes a list of TagsItems from the tag grid
        /// </summary>
        public void RemoveItemsList(List<TagsListItem> lItemsToRemove)
        {
            foreach (TagsListItem item in lItemsToRemove)
            {
                EditingItem = item;
                oldSelectedIndex = oTagsList.IndexOf(item);

                SelectedIndex = oldSelectedIndex;

                // The clone is taken before the change event is raised and before the item leaves
                // oTagsList.
                itemOldValue = (TagsListItem)item.Clone();
                RaiseEvent(new TGChangedRoutedEventArgs(OnChangeEvent));

                // Removal follows the event, so handlers still see the item in the list at its
                // selected index.
                oTagsList.Remove(item);
                bTagGrid_BeginningEdit(item, null);

                TryAddNewItem();
            }
        }

        /// <summary>
        /// Handles the event when the TagBrowser is launched.
        /// No event handling for the CellEditEnding event.
        /// </summary>
        private void OnTagBrowserShow()
        {
            // While the browser dialog is open, losing focus to it must not end the cell edit; the
            // handler is added back in OnTagBrowserClose, so each show must be paired with a
            // close.
            this.CellEditEnding -= OnCellEditEnding;
        }

        /// <summary>
        /// Handles the event when the TagBrowser is closed.
        /// Gives focus back to the TagPicker.
        /// </summary>
        private void OnTagBrowserClose(TagPicker sender)
        {
            // The handler is added back even when sender is null, so editing resumes either way.
            this.CellEditEnding += OnCellEditEnding;

            if (sender == null)
                return;

            sender.ptbTagName.Focus();
        }

        /// <summary>
        /// Puts the cell into edit mode and sets focus on its TagPicker.
        /// </summary>
        private void SetNewRowFocus(DataGridCell sender)
        {
            if (sender == null)
                return;

            sender.IsEditing = true;

            // ApplyTemplate and UpdateLayout build the editing template's visual tree now, so
            // FindVisualChild can find the TagPicker in the same call.
            ContentPresenter cPresenter = sender.Content as ContentPresenter;
            cPresenter.ApplyTemplate();
            cPresenter.UpdateLayout();

            TagPicker tPicker = WPFHelpers.WPFHelper.FindVisualChild<TagPicker>(cPresenter);

            if (tPicker == null)
                return;

            tPicker.ptbTagName.Focus();
        }

        #endregion

        #region Properties

        public bool HasError
        {
            get
            {
                foreach (TagsListItem item in oTagsList)
                {
                    if (item.HasError)
                    {
                        // Reading this property shows a message box for the first item with an
                        // error and stops there.
                        CustomMessageBox.Show(StringTable.TagsGrid_TagError);
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion

    }
}
