/*
 * Applies the tag grid's pending edits to the tag documents, or checks whether such a save may go
 * ahead. SaveDocuments with saveDocument false returns CanSaveDocuments' verdict; with true it
 * walks the items: empty rows are dropped from oTagsList, and the others get the open, dirty .tg
 * view of their manager saved, then are deleted or have their communication updated. After that
 * pass, the queued tagManagers entries are saved, the views for queued typeStrings objects are
 * refreshed and the grid is reloaded, in that order, and both queues are emptied. CanSaveDocuments
 * gathers error items into errorItems and stops with false at the first dirty open view.
 * CheckForTagChanges repeats the delete-or-update step for grid rows not in UpdatedItems.
 */
using System;
using System.Collections.Generic;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using CellEditEndingEventArgs = System.Windows.Controls.DataGridCellEditEndingEventArgs;
using DataGrid = System.Windows.Controls.DataGrid;
using MessageBox = System.Windows.MessageBox;
using System.Diagnostics;
using System.Linq;

namespace Editors.Controls
{
    public partial class TagsGrid
    {
        #region Save management

        /// <summary>
        /// Saves every entry in tagManagers while holding that entry's lock, then empties the
        /// collection, so each pending entry is saved at most once per call.
        /// </summary>
        private void RefreshOpenedViews()
        {
            foreach (var tmEntry in tagManagers)
            {
                lock (tmEntry.Value)
                {
                    tmEntry.Value.Save();
                }
            }

            tagManagers.Clear();
        }

        /// <summary>
        /// Refreshes the open view grid for each object queued in typeStrings, then empties the
        /// queue. Only an ITag or a DynamicVector gets OnUpdateView; any other object still
        /// triggers a grid refresh with an empty view name.
        /// </summary>
        private void UpdateListedViews()
        {
            foreach (var o in typeStrings)
            {
                var tag = (o as ITag);
                string vName;
                if (tag != null)
                {
                    vName = tag.Name.ValueString;
                    // Keeps only the second segment of a slashed name: "A/B" becomes "B", and
                    // "A/B/C" also becomes "B".
                    if (vName.Contains('/')) vName = vName.Split('/')[1];
                    OnUpdateView(tag, null);
                    ViewUpdater.OnUpdateOpenedViewGrid(vName, currentGroup);
                }
                else
                {
                    var dv = (o as DynamicVector);
                    if (dv != null)
                    {
                        vName = TagManager.GetVectorFullName(dv);
                        // Same rule as for tags: the vector's full name is cut to its second
                        // slash-separated segment before the grid refresh.
                        if (vName.Contains('/')) vName = vName.Split('/')[1];
                        OnUpdateView(dv as ITag, null);
                        ViewUpdater.OnUpdateOpenedViewGrid(vName, currentGroup);
                    }
                    else
                    {
                        vName = "";
                        ViewUpdater.OnUpdateOpenedViewGrid(vName, currentGroup);
                    }
                }
            }

            typeStrings.Clear();
        }

        /// <summary>
        /// When saveDocument is false nothing is written and the result is CanSaveDocuments'
        /// verdict on items; when it is true the method returns true whatever the save pass did.
        /// </summary>
        public bool SaveDocuments(IViewContainer container, bool saveDocument, List<TagsListItem> items, bool deleting)
        {
            if (saveDocument)
            {
                if (deleting)
                {
                    // When deleting, the items go to DeleteCOMItems, and the save pass below then
                    // runs over an empty list, so it only refreshes the views and reloads the
                    // grid.
                    DeleteCOMItems(items);
                    items = new List<TagsListItem>();
                }

                SaveDocuments(container, items, deleting);

                return true;
            }
            else
            {
                return CanSaveDocuments(container, items);
            }
        }

        public void SaveDocuments(IViewContainer container, List<TagsListItem> itemsToAdd, bool deleting)
        {
            IsPasting = false;

            foreach (var t in itemsToAdd)
            {
                // A row with no tag name has its Item blanked and is removed from oTagsList; the
                // empty-tag error is logged, with currentGroup as header, only when not deleting.
                if (string.IsNullOrEmpty(t.Tag))
                {
                    t.Item = "";
                    if (!deleting)
                    {
                        var str = StringTable.TagsGrid_TagEmpty;
                        var header = currentGroup;
                        var md = new MessageData(str, header);
                        Logger.Log(LogLevel.MessageSeverity.Error, md);
                    }

                    oTagsList.Remove(t);
                }
                else
                {
                    // The trimmed name is written back into the item, so the lookup below,
                    // DeleteCOM and UpdateItemCommunication all see the same name.
                    t.Tag = TrimTrailingSeparator(t.Tag);

                    // The name is passed with a leading "@"; only the first result's MainTag is
                    // used, to find the manager that owns the tag.
                    var ite = new GeneralTagEnumerator("@" + t.Tag);
                    if (ite.MoveNext())
                    {
                        var manager = TagManager.GetManagerFromTagName(ite.Current.MainTag);
                        if (manager != null)
                        {
                            // The manager's document is its name plus ".tg" under the tags path;
                            // if that document is open and dirty it is saved through its "Save"
                            // menu command before the item's communication is changed.
                            var view = container.IsViewOpened(Paths.AppendTagsPath(manager.Name + ".tg"));
                            if (view != null)
                            {
                                if (view.Document.IsDirty)
                                {
                                    view.MenuCommand("Save");
                                }
                            }
                        }
                    }

                    ite.Dispose();

                    // Rows marked Deleted go to DeleteCOM with a null tag; every other action is
                    // handled as an update.
                    if (t.Action == TGAction.Deleted)
                    {
                        DeleteCOM(t, null);
                    }
                    else
                    {
                        UpdateItemCommunication(t);
                    }
                }
            }

            // These three steps run once after the whole pass, not per item, so each queued
            // manager is saved once and each listed view refreshed once.
            RefreshOpenedViews();
            UpdateListedViews();
            ReInitializeTagsGrid();
        }
        
        
        /// <summary>
        /// Checks the rows recorded in UpdatedItems.
        /// </summary>
        public bool CanSaveDocuments(IViewContainer container)
        {
            return CanSaveDocuments(container, UpdatedItems);
        }

        public bool CanSaveDocuments(IViewContainer container, List<TagsListItem> itemsToAdd)
        {
            foreach (var t in itemsToAdd)
            {
                // Unlike the save pass, rows with an empty name are skipped here, not removed.
                if (string.IsNullOrEmpty(t.Tag)) continue;

                // The trimmed name is stored back into the item even though this method only
                // checks.
                t.Tag = TrimTrailingSeparator(t.Tag);

                var ite = new GeneralTagEnumerator("@" + t.Tag);
                if (!ite.MoveNext())
                {
                    ite.Dispose();
                    continue;
                }

                var manager = TagManager.GetManagerFromTagName(ite.Current.MainTag);
                if (manager == null)
                {
                    ite.Dispose();
                    continue;
                }

                var tag = manager.GetTag(t.Tag);
                // When IsInList returns true, an error item holding a copy of the row marked New
                // is queued, with the tag name formatted into its message; checking continues with
                // the next row.
                var isInvalidAppChannel = IsInList(t, tag);
                if (isInvalidAppChannel == true)
                {
                    var tagErrorItem = new TagsListErrorItem();
                    tagErrorItem.Tag = new TagsListItem { Tag = t.Tag, Action = TGAction.New };
                    tagErrorItem.Message = string.Format(StringTable.TagsGrid_CommConfiguredAnotherServer, t.Tag);
                    errorItems.Add(tagErrorItem);
                }

                var view = container.IsViewOpened(Paths.AppendTagsPath(manager.Name + ".tg"));
                if (view != null)
                {
                    if (view.Document.IsDirty)
                    {
                        // A dirty open document stops the check: the user is told which manager's
                        // tags were modified, the errors gathered so far are discarded and false
                        // is returned, so no save happens.
                        WPFHelpers.MockHelper.Mock.notification.Show(string.Format(StringTable.TagsGrid_TagsModifiedError, manager.Name));
                        errorItems.Clear();
                        {
                            ite.Dispose();
                            return false;
                        }
                    }
                }

                ite.Dispose();
            }

            // Error items are only acted on once every row has been checked without finding a
            // dirty view.
            if (errorItems.Count > 0)
            {
                // Tags the notification hands back in updateCommItems are applied through
                // UndoChanges. That list is then emptied so the same items are not handled again
                // on a later call.
                CheckErrors(errorItems);

                var ErrorItemsToRemove = WPFHelpers.MockHelper.Mock.notification.updateCommItems;
                if (ErrorItemsToRemove.Count > 0)
                {
                    UndoChanges(ErrorItemsToRemove);
                    ErrorItemsToRemove.Clear();
                    RefreshOpenedViews();
                    UpdateListedViews();
                    ReInitializeTagsGrid();
                    UpdatedItems.Clear();
                }

                errorItems.Clear();
            }

            // Still true after error items were found and undone; only a dirty open view gives
            // false.
            return true;
        }
        #endregion

        #region Process items
        /// <summary>
        /// Reapplies the delete-or-update step to each row of oTagsList not already in
        /// UpdatedItems. A matching tag is looked up first so DeleteCOM can be given it.
        /// </summary>
        private void CheckForTagChanges()
        {
            foreach (var t in oTagsList)
            {
                // The name is trimmed and stored back before the UpdatedItems check, so skipped
                // rows are trimmed too.
                t.Tag = TrimTrailingSeparator(t.Tag);

                ITag tag = null;
                if (UpdatedItems.Contains(t)) continue;

                var ite = new GeneralTagEnumerator("@" + t.Tag);
                if (ite.MoveNext())
                {
                    var manager = TagManager.GetManagerFromTagName(ite.Current.MainTag);
                    // When no manager is found for a MainTag that starts with "@", the lookup is
                    // retried with that first character removed.
                    if (manager == null && ite.Current.MainTag.StartsWith("@"))
                    {
                        manager = TagManager.GetManagerFromTagName(ite.Current.MainTag.Substring(1));
                    }

                    if (manager == null)
                    {
                        ite.Dispose();
                        continue;
                    }

                    tag = manager.GetTag(t.Tag);
                    // The same fallback applies to the tag: a dummy result for a name starting
                    // with "@" is retried without the "@".
                    if (TagManager.IsDummyTag(tag) && t.Tag.StartsWith("@"))
                    {
                        tag = manager.GetTag(t.Tag.Substring(1));
                    }
                }

                // tag stays null when the enumerator gives no result, and DeleteCOM then receives
                // null, as it does from SaveDocuments.
                if (t.Action == TGAction.Deleted)
                {
                    DeleteCOM(t, tag);
                }
                else
                {
                    UpdateItemCommunication(t);
                }
            }
        }

        #endregion
    }
}
