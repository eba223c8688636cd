/*
 * Keeps a tree of RowStruct rows in step with the tag runtime: it selects the focused row, removes
 * single rows or system-tag rows, releases every row on close, and reloads system tags from the
 * show/hide checkbox. Each removal path follows the same steps for each tagEvent of a row. It
 * looks up the tag's property (the dynamic vector size for DynamicVector rows), calls
 * Subscribe(tagEvent, false, false) only while the runtime is running, then disposes the event.
 * The handlers share the selNode, connectionLabel and tree fields. RefreshTagList then
 * tree.RefreshItens run after the rows change.
 */
using Aga.Controls.Tree;
using Kernel.Clients;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers;
using WPFHelpers.Controls;

namespace DataTreeViewer
{
    /// <summary>
    /// Lógica interna para DataWatcher.xaml
    /// </summary>
    public partial class DataWatcher : UserControl, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// Finds the TreeListItem that contains the focused element and stores it in selNode. If
        /// the node's Tag is not a RowStruct, connectionLabel keeps its previous value.
        /// </summary>
        private void HandleTreeFocusChanged(object o, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            selNode = WPFHelper.GetVisualParent<TreeListItem>(o as Visual);

            if ((selNode != null))
            {
                // Syncs the tree's selected index with the position of the focused item's node in
                // tree.Rows.
                tree.SelectedIndex = tree.Rows.IndexOf(selNode.Node);


                if (selNode.Node.Tag is RowStruct)
                {
                    connectionLabel = ((RowStruct)selNode.Node.Tag).tagName;
                }

            }
        }

        private void SelectAllOnMouseEvent(object sender, MouseEventArgs e)
        {
            (sender as PhiTextBox).SelectAll();
        }

        public void CloseDataWatcher()
        {
            // Blocks the calling thread for one second before any events or connections are
            // released.
            System.Threading.Thread.Sleep(1000);

            // Row events are released before the connections are closed.
            LimparEvents();
            CloseConnections();
        }

        /// <summary>
        /// Releases the events of every row (unsubscribing them from their tags while the runtime
        /// runs) and empties the tree down to its blank row.
        /// </summary>
        private void LimparEvents()
        {
            // Iterates over a copy of the rows, and tree.CleanRows clears the live collection
            // afterwards.
            foreach (TreeNode node in tree.Rows.ToList())
            {
                RowStruct rowStruct = node.Tag as RowStruct;
                // Rows without a RowStruct, or rows already released (tagEvent null), are skipped.
                if (rowStruct == null || rowStruct.tagEvent == null)
                    continue;
                foreach (ITagEvent tagEvent in rowStruct.tagEvent)
                {
                    // A failed lookup or Subscribe is swallowed, so Dispose below still runs for
                    // every event.
                    try
                    {
                        ITagProperty tag = rowStruct.rowType == RowStructType.DynamicVector
                            ? ViewerTagManager.GetDynamicVectorSize(tagEvent.Tag.ToString())
                            : ViewerTagManager.GetTagProperty(tagEvent.Tag.ToString(), false);
                        if (tag != null && IsRunTimeRunning())
                            tag.Subscribe(tagEvent, false, false);
                    }
                    catch (Exception)
                    {
                    }
                    tagEvent.Dispose();
                }
                // Setting the list to null marks the row as released, so a later pass skips it.
                rowStruct.tagEvent = null;
            }
            tree.CleanRows();
        }

        /// <summary>
        /// Removes the row under the clicked element. Its child items are removed first, then its
        /// tag events are released, then the row itself.
        /// </summary>
        private void ClearSelectedTagEvents(object o, RoutedEventArgs e)
        {
            selNode = WPFHelper.GetVisualParent<TreeListItem>(o as Visual);

            if ((selNode == null))
            {
                return;
            }

            RemoveNodeItems(selNode.Node);

            // Hard cast: the node's Tag must be a RowStruct, or this throws.
            RowStruct rowStruct = (RowStruct)selNode.Node.Tag;

            if (rowStruct.tagEvent != null && rowStruct.tagEvent.Count > 0)
            {
                // Remove o Evento do Tag
                for (int i = 0; i < rowStruct.tagEvent.Count; i++)
                {
                    ITagEvent tagEvent = rowStruct.tagEvent[i];
                    ITagProperty tag = null;

                    try
                    {
                        if (rowStruct.rowType == RowStructType.DynamicVector)
                        {
                            tag = ViewerTagManager.GetDynamicVectorSize(tagEvent.Tag.ToString());
                        }
                        else
                        {
                            tag = ViewerTagManager.GetTagProperty(tagEvent.Tag.ToString(), false);
                        }

                        if ((tag != null) && IsRunTimeRunning())
                        {
                            tag.Subscribe(tagEvent, false, false);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    tagEvent.Dispose();
                }

                // Clears the list before dropping the reference, in case anything else still holds
                // it.
                rowStruct.tagEvent.Clear();
                rowStruct.tagEvent = null;
            }

            tree.Rows.Remove(selNode.Node);

            // The tag list is refreshed only after the row is gone, so the refresh no longer
            // includes it.
            RefreshTagList();

            tree.RefreshItens();
        }


        private void ReloadTagTree(object o, RoutedEventArgs e)
        {
            string tag;
            List<string> lstSystemTags;
            bool? isCheckd;

            // The manager name is upper-cased when the runtime is Windows. Otherwise it is used as
            // written.
            tag = "SystemTags";

            if (HelpersServiceClients.IsRuntimeWindows())
            {
                tag = tag.ToUpper();
            }

            lstSystemTags = ViewerTagManager.RetrieveTagsNameByManager(tag, false).ToList();

            if (lstSystemTags == null)
            {
                return;
            }

            // With no system tags, the method returns early and neither the tree nor the tag list
            // is refreshed.
            if (lstSystemTags.Count == 0)
            {
                return;
            }

            // Drops every name listed in TagManager.ViewerSystemTags. Names are compared after
            // removing '@' and lower-casing both sides, so "@Foo" matches "foo".
            foreach (var tagPath in TagManager.ViewerSystemTags)
            {
                for (int i = 0; i < lstSystemTags.Count; i++)
                {
                    if (lstSystemTags[i].Replace('@'.ToString(), "").ToLower().Equals(tagPath.ToLower()))
                    {
                        lstSystemTags.RemoveAt(i);
                        // Steps back after RemoveAt so the element shifted into slot i is also
                        // checked.
                        i--;
                    }
                }
            }

            isCheckd = cbShowHideSystemTags.IsChecked;

            // An unchecked or indeterminate checkbox is normalised to false, and the rows of the
            // remaining system tags are removed.
            if (!isCheckd.HasValue || cbShowHideSystemTags.IsChecked == false)
            {
                cbShowHideSystemTags.IsChecked = false;

                TreeNode existingTagNode;

                foreach (string systemTag in lstSystemTags)
                {
                    string tagName = systemTag;

                    if (tagName.Contains('/'))
                    {
                        // Keeps only the second '/' segment, for example "SYSTEMTAGS/Clock"
                        // becomes "Clock" and "a/b/c" becomes "b".
                        tagName = tagName.Split('/')[1];
                    }

                    // A row's tag name without '/' is never matched here, because the Contains
                    // check stops the Split before indexing [1].
                    existingTagNode = tree.Rows.FirstOrDefault(x => ((RowStruct)x.Tag).tagName.Contains('/') && ((RowStruct)x.Tag).tagName.Split('/')[1] == tagName);

                    // FirstOrDefault finds at most one row per system tag, so only the first
                    // matching row is removed.
                    if ((existingTagNode != null))
                    {
                        RemoveNodeItems(existingTagNode);

                        var rowStruct1 = (RowStruct)existingTagNode.Tag;

                        if (rowStruct1.tagEvent != null && rowStruct1.tagEvent.Count > 0)
                        {
                            // Remove o Evento do Tag
                            for (int ii = 0; ii < rowStruct1.tagEvent.Count; ii++)
                            {
                                ITagEvent tagEvent = rowStruct1.tagEvent[ii];
                                ITagProperty tagProperty = null;

                                try
                                {
                                    if (rowStruct1.rowType == RowStructType.DynamicVector)
                                    {
                                        tagProperty = Kernel.Tag.ViewerTagManager.GetDynamicVectorSize(tagEvent.Tag.ToString());
                                    }
                                    else
                                    {
                                        tagProperty = ViewerTagManager.GetTagProperty(tagEvent.Tag.ToString(), false);
                                    }

                                    if ((tagProperty != null) && IsRunTimeRunning())
                                    {
                                        tagProperty.Subscribe(tagEvent, false, false);
                                    }
                                }
                                catch (Exception)
                                {
                                }

                                tagEvent.Dispose();
                            }

                            rowStruct1.tagEvent.Clear();
                            rowStruct1.tagEvent = null;
                        }

                        // The row is removed only after its child items and events have been
                        // released.
                        tree.Rows.Remove(existingTagNode);
                    }
                }
            }
            else
            {
                isCheckd = cbShowHideSystemTags.IsChecked;

                // When the box is checked, rows are built for the remaining system-tag names and
                // added to the tree.
                if (isCheckd.GetValueOrDefault())
                {
                    List<Kernel.Helpers.DataWatcherItem> lst = Kernel.Tag.ViewerTagManager.LoadAllTagsDataWatcher(true, false, lstSystemTags);

                    AddTagRows(lst);
                }
            }

            // Both branches end with the same tag-list and item refresh.
            RefreshTagList();

            tree.RefreshItens();
        }
    }
}
