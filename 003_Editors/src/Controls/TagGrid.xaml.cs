using Kernel;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;
using WPFHelpers;
using System.Threading;

namespace Editors.Controls
{
    /// <summary>
    /// Tags grid control
    /// </summary>
    public partial class TagsGrid : DataGridFix
    {
        public bool TGCellChanged
        { get
            {
                return TGridCellChanged;
            }
            set
            {
                this.TGridCellChanged = value;
            }
        }

        /// <summary>
        /// Show TagsGridErrors
        /// </summary>
        private bool CheckErrors(List<TagsListErrorItem> items)
        {
            // The dialog result is cast from a nullable bool, and callers treat true as "discard
            // the changes".
            var w = new TagsGridErrors(items);
            w.Owner = System.Windows.Application.Current.MainWindow;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (bool)w.ShowDialog();
        }

        // For undo - when user pressed Cancel
        private void UndoChanges(List<object> items)
        {
            foreach (TagsListItem item in items)
            {
                if (item.Action == TGAction.Deleted) // user deleted the new item
                {
                    DeleteCOM(item, null);
                    oTagsList.Remove(item);

                    TryAddNewItem();
                }
                else
                {
                    UpdateItem(item, false);

                    // Refresh view
                    currentTagNotifier.Invoke(this.HostName, item.Tag);
                }
            }
        }

        // show errors or not, then save changes
        public void SaveGrid()
        {
            SaveGrid(UpdatedItems);
        }

        // grid was commited, save the changes done
        public void SaveGrid(List<TagsListItem> aux)
        {
            IsPasting = false;
            if (isEditing == true)
            {
                // The cell still being edited is committed by hand and the edit-ending handler is
                // called directly, so its value is part of the rows written below.
                if (this.CurrentItem != null)
                {
                    // finish edit of current item. Source: https://github.com/xceedsoftware/wpftoolkit/blob/f99e68d00f309ccc51492d727e93ab234eb82040/Main/Xceed.Wpf.Toolkit/DataGrid/DataGrid.cs
                    DataGridCell cell = DataGridHelper.GetCell(this, this.Items.IndexOf(this.CurrentItem as TagsListItem), this.CurrentColumn.DisplayIndex);
                    if (cell != null)
                    {
                        cell.IsSelected = true;
                        cell.IsEditing = false;
                        ContentPresenter presenter = cell.Content as ContentPresenter;
                        presenter.ApplyTemplate();
                        presenter.UpdateLayout();

                        // raise DataGridCellEditEnding
                        OnCellEditEnding(this, new DataGridCellEditEndingEventArgs(this.CurrentColumn,
                                            DataGridHelper.GetRow(this, this.Items.IndexOf(this.CurrentItem as TagsListItem)),
                                            cell, DataGridEditAction.Commit));
                    }
                }

                // stop editing the cells of the first column
                for (int i = 0; i < this.Items.Count; i++)
                {
                    DataGridCell cell = DataGridHelper.GetCell(this, i, 0);
                    if (cell != null)
                    {
                        cell.IsEditing = false;
                    }

                    isEditing = false;
                }

                TGrid.TGCellChanged = true;
            }

            // put changed or new item added
            List<TagsListItem> saveSelectedItem = new List<TagsListItem>();
            // Deleted rows are only collected here; their communication is removed after the aux
            // loop, so replaced rows are resynchronized first.
            foreach (TagsListItem item in TGrid.Items)
            {
                // deleted items are handled below
                if (item.Action == TGAction.Deleted)
                {
                    saveSelectedItem.Add(item);
                    continue;
                }
                else
                {
                    UpdateItem(item, true);
                }
            }

            foreach (TagsListItem item in aux)
            {
                // item deleted
                if (item.Action == TGAction.Deleted)
                {
                    DeleteCOM(item, null);
                }

                // item replaced - will save changes
                if (item.Action == TGAction.Replaced)
                {
                    UpdateItem(item, false);
                    continue;
                }
            }
            foreach (TagsListItem item in saveSelectedItem)
            {
                DeleteCOM(item, null);
            }


            // some item had errors
            if (errorItems.Count > 0)
            {
                // When the error dialog returns true, the pending changes are rolled back before
                // the stores are saved.
                if (CheckErrors(errorItems)) // discard changes and reload tagmanagers
                {
                    UndoChanges(WPFHelpers.MockHelper.Mock.notification.updateCommItems);
                }
            }

           
            // Errors are cleared before saving so the same list is not reported on the next save.
            errorItems.Clear();
            // save changes
            SaveScadaBase();

            // Ordering is enabled before OrderCollection runs and the changed-tag list is reset
            // afterwards, so the next save starts empty.
            TGrid.CanOrderCollection = true;
            OrderCollection();
            typeStrings.Clear();
        }

        // Delete communications related with tag
        public void DeleteTGCommunication()
        {
            if (oTagsList.Count == 0)
            {
                return;
            }

            // Rows are split into two lists first because removing from oTagsList inside its own
            // foreach would invalidate the enumeration.
            List<TagsListItem> saveSelectedItem = new List<TagsListItem>();
            List<TagsListItem> saveSelectedItemAux = new List<TagsListItem>();
            foreach (TagsListItem item in oTagsList)
            {
                if (string.IsNullOrEmpty(item.Tag))
                {
                    // Rows without a tag have no communication to delete; they are only removed
                    // from the list.
                    saveSelectedItemAux.Add(item);
                } else
                {
                    saveSelectedItem.Add(item);
                }
            }

            foreach (TagsListItem item in saveSelectedItem)
            {
                DeleteCOM(item, null);
            }

            foreach (TagsListItem tag in saveSelectedItemAux)
            {
                oTagsList.Remove(tag);
            }

            foreach (TagManager t in tagManagers.Values)
            {
                // Each manager is locked while it saves, so other code locking the same manager
                // cannot interleave with the write.
                lock (t)
                {
                    t.Save();
                }
            }

            // notify views the information has been changed
            for (int i = 0; i < typeStrings.Count; i++)
            {
                ITypeString item = typeStrings[i];
                OnUpdateView((ITag)item, null);
            }
            // Both collections are cleared only after every manager has saved and every view was
            // notified.
            tagManagers.Clear();
            typeStrings.Clear();
        }

        // checks if the tag of the item belongs to a tag manager
        private bool HasTagManager(TagsListItem item)
        {
            // An empty or null tag never belongs to a manager.
            if (string.IsNullOrEmpty(item.Tag))
            {
                return false;
            }

            TagEnumerator enumerator = new GeneralTagEnumerator("@" + item.Tag, null);
            if (!enumerator.MoveNext())
            {
                return false;
            }

            TagManager manager = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
            enumerator.Dispose();
            return manager != null;
        }

        // synchronizes the item with the tag held by its tag manager
        private void UpdateItem(TagsListItem item, bool onlyIfChanged)
        {
            // A system-wide named mutex serializes this work with anything else that opens
            // "ReloadPersistentTagManager", including other processes.
            Mutex mutex = null;
            TagEnumerator enumerator = null;
            try
            {
                bool acquired;
                // Created as initially owned; when another holder already has it, the call blocks
                // until that holder releases it, so both paths end with this thread owning it.
                mutex = new Mutex(true, "ReloadPersistentTagManager", out acquired);
                if (!acquired)
                {
                    mutex.WaitOne();
                }

                // The tag name is passed with an "@" prefix; if the enumerator yields nothing, or
                // no manager owns the main tag, the item is left unchanged.
                enumerator = new GeneralTagEnumerator("@" + item.Tag, null);
                if (enumerator.MoveNext())
                {
                    TagManager manager = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
                    if (manager == null)
                    {
                        return;
                    }

                    ITag tag = manager.GetTag(item.Tag, false);
                    // With onlyIfChanged set, items that already match their tag are skipped; with
                    // it cleared, the item is always synchronized.
                    if (!onlyIfChanged || !ItemMatchesTag(item, tag))
                    {
                        UpdateItemCommunication(item);
                    }
                }
            }
            finally
            {
                mutex.ReleaseMutex();
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }

        /// <summary>
        /// Checks if tag is used by more than one item.
        /// </summary>
        /// <param name="tagItem">Item whose tag is checked</param>
        /// <returns>True when more than one item uses the tag</returns>
        public bool IsTagInUse(TagsListItem tagItem)
        {
            // variable to hold the list of tags  in items with matching tag name
            List<TagsListItem> itemsWithTagName;
            // check if the tag name is empty or null
            if (!String.IsNullOrEmpty(tagItem.Tag))
            {
                // Gets the tags with the same name in items
                itemsWithTagName = oTagsList.Cast<TagsListItem>().Where(x => x.Tag == tagItem.Tag).ToList();
                // Checks if the count is above 1, it means that tag is in use
                if (itemsWithTagName != null)
                {
                    return itemsWithTagName.Count > 1;
                }
            }
            return false;
        }

        // sets the selected group from the document name
        public void ForceUpdateGroup(string documentName)
        {
            string group = "";
            // A forward slash is looked for first, and a backslash only when no forward slash is
            // present.
            int index = documentName.IndexOf("/");
            if (index < 0)
            {
                index = documentName.IndexOf("\\");
            }

            // Only the part after the first separator is kept, e.g. "DB/A/B" becomes "A/B" and
            // then "A\B"; a separator at index 0 keeps the whole name.
            if (index > 0)
            {
                // ex. DB/SCIP.98 -> SCIP.98
                group = documentName.Substring(index + 1);
            }
            else
            {
                group = documentName;
            }
            // change the separator from slash to backslash
            group = group.Replace("/", "\\"); // ex. DB/SCIP.98 -> DB\SCIP.98
            currentGroup = group;
        }
    }
}
