/*
 * Removes watched tag rows from the tree when the user presses Delete on a tree item, and offers a
 * bracket-count check for tag names. key_down takes a snapshot of the selection. For each selected
 * node found in tree.Nodes, it first tears down all descendants through RemoveNodeItems, then
 * tears down the queued node itself and calls RefreshTagList. Teardown of a row whose Tag is a
 * RowStruct looks up each tag event's property and calls Subscribe with both flags false while the
 * runtime is running. It then disposes the event, drops the row's event list and removes the row
 * from tree.Rows.
 */
using Aga.Controls.Tree;
using ConfigSuite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading; 
using Kernel;
using WPFHelpers.MockHelper;
using Helpers = Kernel.Helpers;
using Messages = Kernel.Messages;

namespace DataTreeViewer
{
    /// <summary>
    /// Interaction logic for DataWatcher.xaml
    /// </summary>
    public partial class DataWatcher : System.Windows.Controls.UserControl, Kernel.Tag.IEventHandler
    {
        #region IEventHandler Members
        /// <summary>
        /// Returns true when the name holds as many '[' as ']' characters. Only the counts are
        /// compared, not order or nesting, so "a[1]" and "][" both pass while "a[1" fails. An empty
        /// name has zero of each and returns true.
        /// </summary>
        public bool CheckOpenAndCloseArrayCount(string tagName)
        {
            int count = 0;
            int temp = 0;

            string tmpName = tagName;
            foreach (char c in tmpName)
            {
                if (c == '[')
                    count++;
                else if (c == ']')
                    temp++;
            }
            if (count == temp)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Recurses depth-first, so deeper rows are torn down before the child that holds them. It
        /// works only on the children of o; o's own row and events are left to the caller.
        /// </summary>
        private void RemoveNodeItems(TreeNode o)
        {                        
            foreach (TreeNode node in o.Children)
            {
                RemoveNodeItems(node);

                // A child whose Tag isn't a RowStruct is skipped after its descendants are
                // handled, and that includes the tree.Rows removal at the end of the loop.
                if (!(node.Tag is RowStruct))
                    continue;

                RowStruct row = (RowStruct)node.Tag;
                if (row.tagEvent != null && row.tagEvent.Count > 0)
                {
                    for (int i = 0; i < row.tagEvent.Count; i++)
                    {
                        Kernel.Tag.ITagEvent tagEvent = row.tagEvent[i];

                        Kernel.Tag.ITagProperty tagData = null;
                        try
                        {
                            if (row.rowType == Kernel.Tag.RowStructType.DynamicVector)
                            {
                                tagData = Kernel.Tag.ViewerTagManager.GetDynamicVectorSize(tagEvent.Tag.ToString());
                            }
                            else
                            {
                                tagData = Kernel.Tag.ViewerTagManager.GetTagProperty(tagEvent.Tag.ToString(), false);
                            }
                            // Subscribe is called only while the runtime is running; otherwise the
                            // event is just disposed.
                            if (tagData != null && IsRunTimeRunning())
                            {
                                tagData.Subscribe(tagEvent, false, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.DataWatcher,
                                "Data Watcher Remove Item -- ", ex);
                        }
                        // Dispose sits after the try/catch, so each event is disposed even when
                        // the lookup or Subscribe throws; that failure is only logged.
                        tagEvent.Dispose();
                    }

                    row.tagEvent.Clear();
                    // Once the list is null, a later teardown of the same row skips this block,
                    // because the check above requires a non-null list.
                    row.tagEvent = null;
                }

                tree.Rows.Remove(node);
            }
            
        }

        /// <summary>
        /// Acts only on Delete pressed with a TreeListItem as the original source. Any exception
        /// from the whole operation is swallowed by the outer catch.
        /// </summary>
        private void key_down(object Sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (WPFHelpers.MockHelper.Mock.GetOriginalSource(e) is Aga.Controls.Tree.TreeListItem)
                {
                    //loop through, get all nodes and children associated with them, clear out depending on if they are done or not        
                    if (e.Key == System.Windows.Input.Key.Delete)
                    {
                        List<TreeNode> nodesSelected = new List<TreeNode>();
                        TreeNode elementNode;
                        // Copying SelectedItems into an ArrayList gives a fixed snapshot, so rows
                        // removed during the loop don't change the collection being enumerated.
                        IEnumerator enumerator = new ArrayList(tree.SelectedItems).GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            //loop through tree list, search for tags
                            elementNode = (TreeNode)enumerator.Current;

                            // Selected nodes not found in tree.Nodes are ignored entirely.
                            if (tree.Nodes.Contains(elementNode))
                            {
                                RemoveNodeItems(elementNode);

                                // A node is queued for its own removal only if rows remain and it
                                // isn't the last row; otherwise only its descendants are gone. For
                                // example, a single selected top-level row with children stays
                                // once its children are removed, since it is then the last row.
                                if (tree.Rows.Count > 0 && !tree.Rows[tree.Rows.Count - 1].Equals(elementNode))
                                {
                                    nodesSelected.Add(elementNode);
                                }
                            }
                        }

                        // Repeats the per-row teardown of RemoveNodeItems on each queued node
                        // itself, but here exceptions are discarded without logging.
                        foreach (TreeNode newNode in nodesSelected)
                        {
                            if (newNode.Tag is RowStruct)
                            {
                                RowStruct row = (RowStruct)newNode.Tag;
                                if (row.tagEvent != null && row.tagEvent.Count > 0)
                                {
                                    for (int i = 0; i < row.tagEvent.Count; i++)
                                    {
                                        Kernel.Tag.ITagEvent tagEvent = row.tagEvent[i];

                                        Kernel.Tag.ITagProperty tagData = null;
                                        try
                                        {
                                            if (row.rowType == Kernel.Tag.RowStructType.DynamicVector)
                                            {
                                                tagData = Kernel.Tag.ViewerTagManager.GetDynamicVectorSize(tagEvent.Tag.ToString());
                                            }
                                            else
                                            {
                                                tagData = Kernel.Tag.ViewerTagManager.GetTagProperty(tagEvent.Tag.ToString(), false);
                                            }
                                            if (tagData != null && IsRunTimeRunning())
                                            {
                                                tagData.Subscribe(tagEvent, false, false);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        tagEvent.Dispose();
                                    }

                                    row.tagEvent.Clear();
                                    row.tagEvent = null;
                                }
                            }

                            // Unlike in RemoveNodeItems, the row is removed even when its Tag
                            // isn't a RowStruct.
                            tree.Rows.Remove(newNode);
                        }

                        // Runs once, after every queued node has been removed.
                        RefreshTagList();
                    }
                }

            }
            catch (Exception e1)
            {

            }
        }
        #endregion

    }
}
