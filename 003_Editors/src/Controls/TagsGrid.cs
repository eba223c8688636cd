/*
 * Lists in a data grid the tags that belong to one document, which is identified by a group and a
 * server. InitializeTagsGrid filters every known tag down to that document and merges in the edits
 * held in UpdatedItems. It then sorts the result and shows it in batches through ShowClonedItems.
 * Cell changes record the item being edited plus a clone of it, and notifications from other
 * documents drop tags from this grid unless they have edits of their own here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Kernel;
using Kernel.Tag;
using Kernel.Helpers;

namespace Editors.Controls
{
    public partial class TagsGrid
    {
        #region Events

        private void dataGridTagsList_OnCurrentCellChanged(object sender, EventArgs e)
        {
            // While tracking is suspended, moving the current cell must not replace the item being
            // edited or its saved old value.
            if (suspendCellTracking) return;

            DataGrid grid = sender as DataGrid;
            DataGridCellInfo cell = grid.CurrentCell;
            if (!(cell.Item is TagsListItem))
                return;

            //When editing we save the edited item + an unmodified clone of the item
            itemOldValue = (TagsListItem)((TagsListItem)cell.Item).Clone();
            EditingItem = (TagsListItem)cell.Item;
            Check();
        }

        public void TagsGrid_UpdateOpenedTagsGridEvent(string tag, string document)
        {
            // Notifications raised by this grid's own document are ignored, so only other
            // documents affect this list.
            if (document == currentGroup)
                return;

            TagsListItem tempItem = oTagsList.FirstOrDefault(u => u.Tag == tag);
            if (tempItem == null)
                return;

            // A tag with an entry in UpdatedItems stays, so edits made in this grid are not lost
            // when another document changes the tag.
            if (UpdatedItems.Exists(u => u.Tag == tempItem.Tag))
                return;

            oTagsList.Remove(tempItem);
            Items.Refresh();
        }

        #endregion End of events

        public void InitializeTagsGrid(string docFullName, string docServer)
        {
            int separator;
            if (this.oTagsList == null)
                this.oTagsList = new ObservableCollection<TagsListItem>();
            else
                this.oTagsList.Clear();

            // Only the part after the first '/' is kept, and slashes become backslashes, e.g.
            // "Srv/Group/Sub" gives "Group\Sub"; a name starting with '/' or with no '/' is kept
            // whole.
            separator = docFullName.IndexOf("/");
            if (separator > 0)
                this.currentGroup = docFullName.Substring(separator + 1);
            else
                this.currentGroup = docFullName;

            this.currentGroup = this.currentGroup.Replace("/", "\\");
            this.currentServer = docServer;

            if (this.pendingItems == null)
                this.pendingItems = new List<TagsListItem>();
            else
                this.pendingItems.Clear();

            IList<ITag> tagsList = TagManager.RetrieveAllTagsBeforeSerializing();

            //Add all tags from the current document to a list
            foreach (var item in tagsList)
            {
                // A tag's group is accepted in either slash form, since currentGroup always uses
                // backslashes.
                if (currentGroup != item.CommUri.Group && currentGroup != item.CommUri.Group.Replace("/", "\\"))
                    continue;

                if (currentServer != item.CommUri.Server)
                    continue;

                // Takes the second '/'-separated segment of the tag name, e.g. "Doc/Tag1" gives
                // "Tag1", so the name must contain at least one '/'.
                string tagName = item.Name.ValueString.Split('/')[1];
                TagsListItem tmpItem = new TagsListItem();
                using (var e = new GeneralTagEnumerator("@" + tagName, null))
                {
                    // Tags the enumerator cannot resolve are skipped and never reach the grid.
                    if (e.MoveNext())
                    {
                        tmpItem.Tag = e.Current.TagName;
                        // For Driver server tags, only the text before the first '¨' is kept as the
                        // item.
                        if (item.CommUri.Server == ServerType.Driver.ToString() && item.CommUri.Item.Contains('¨'))
                        {
                            tmpItem.Item = item.CommUri.Item.Split('¨')[0];
                        }
                        else
                        {
                            tmpItem.Item = item.CommUri.Item;
                        }
                        this.pendingItems.Add(tmpItem);
                    }
                }
            }

            tagsList.Clear();
            tagsList = null;

            //Apply the pending changes to the loaded tags
            foreach (TagsListItem updated in UpdatedItems)
            {
                // Matching ignores spaces and case, so "my tag" and "MYTAG" count as the same tag.
                string key = updated.Tag.Replace(" ", "").ToUpper();
                int index = pendingItems.FindIndex(x => x.Tag.Replace(" ", "").ToUpper() == key);
                // A deleted update removes the loaded row and its COM entry, but only if the tag
                // was actually loaded.
                if (updated.Action == TGAction.Deleted)
                {
                    if (index != -1)
                    {
                        pendingItems.RemoveAt(index);
                        DeleteCOM(updated, null);
                    }
                }
                else if (index != -1)
                {
                    pendingItems[index] = updated;
                }
                else if (HasTagName(updated))
                {
                    pendingItems.Add(updated);
                }
            }

            //Sort items before showing
            OrderCollection();

            // With nothing to show, one empty item is added so the grid still has a row to type
            // into.
            if (pendingItems.Count > 0)
                ShowClonedItems();
            else
                oTagsList.Add(new TagsListItem());
        }

        private void ShowClonedItems()
        {
            if (pendingItems == null)
                return;

            var lockObject = pendingItems;
            bool lockWasTaken = false;
            try
            {
                System.Threading.Monitor.Enter(lockObject, ref lockWasTaken);
                if (pendingItems.Count > 0)
                {
                    // At most 200 items move into the visible list per call, and the rest stay in
                    // pendingItems for a later call; e.g. 450 pending leaves 250.
                    if (pendingItems.Count > 200)
                    {
                        for (int i = 0; i < 200; i++)
                        {
                            oTagsList.Add(pendingItems[i]);
                        }
                        pendingItems.RemoveRange(0, 200);

                    }
                    else
                    {
                        for (int i = 0; i < pendingItems.Count; i++)
                        {
                            oTagsList.Add(pendingItems[i]);
                        }
                        pendingItems.Clear();
                    }
                    // Runs after each batch that added rows.
                    TryAddNewItem();
                }
            }
            finally
            {
                if (lockWasTaken)
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }
        }

        public void ReInitializeTagsGrid()
        {
            // currentGroup holds no '/', so it passes through InitializeTagsGrid's group parsing
            // unchanged.
            InitializeTagsGrid(currentGroup, currentServer);
        }

        #region Save Methods

        /// <summary>
        /// Save all documents belonging to the Tags Grid
        /// </summary>
        /// <param name="container">The view container from the main application.</param>
        /// <param name="saveDocument">When sending true, we save current document after saving.</param>
        public bool SaveDocuments(IViewContainer container, bool saveDocument)
        {
            // Saves every edit currently held in UpdatedItems.
            return SaveDocuments(container, saveDocument, UpdatedItems, false);
        }

        private string TrimTrailingSeparator(string f)
        {
            // Drops at most one trailing '.' or '[', e.g. "A.B." gives "A.B"; an empty string is
            // returned as is.
            if (f.EndsWith('.') || f.EndsWith('['))
                return f.Remove(f.Length - 1);

            return f;
        }
        #endregion
    }
}
