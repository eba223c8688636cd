/*
 * Reorders the tree's rows when a column header is clicked, keeping only rows whose RowStruct is
 * marked IsZeroLevel and sorting them by the matching field. The direction comes from the shared
 * loginState field. It goes from unsorted to ascending, then alternates between descending and
 * ascending on each later click, whichever column is clicked. After the rows are replaced, child
 * nodes with an empty tagName are dropped and every top-level node has its expansion state applied
 * again.
 */
using ConfigSuite.Internationalization;
using Kernel.Tag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Aga.Controls;
using Aga.Controls.Tree;
using WPFHelpers;
using Editors;
using System.Security.Cryptography;
using System.Diagnostics.Eventing.Reader;

namespace DataTreeViewer
{
    public partial class DataWatcher : UserControl, IEventHandler
    {
        #region Private Methods

        /// <summary>
        /// Sort direction of the last header click; NotOrdened is only the starting state, since no
        /// branch sets it again.
        /// </summary>
        private enum LoginState
        {
            NotOrdened,
            Ascending,
            Descending
        }

        /// <summary>
        /// Header click handler; a click whose source is not a GridViewColumnHeader, or whose
        /// header has no content, is ignored.
        /// </summary>
        private void SortTreeByColumn(object o, RoutedEventArgs ab)
        {
            GridViewColumnHeader header = ab.OriginalSource as GridViewColumnHeader;
            int i;

            if (header == null)
                return;

            if (header.Content == null)
                return;

            // Rows are copied into a separate list because the Where/OrderBy query below is
            // deferred and is enumerated only after tree.Rows has been cleared.
            List<TreeNode> rows = new List<TreeNode>();

            for (i = 0; i < tree.Rows.Count; i++)
            {
                rows.Add(tree.Rows[i]);
            }

            // Stays an empty list when the header text matches none of the four localized column
            // titles.
            IEnumerable<TreeNode> x = new List<TreeNode>();

            // Example: a first click on Tag sorts by tagName ascending, and a following click on
            // Value sorts by value descending, because the state is not kept per column.
            if (loginState == LoginState.NotOrdened)
            {
                loginState = LoginState.Ascending;

                // Columns are identified by comparing the header text with the localized
                // StringTable titles, so the order of these checks is also the order of
                // precedence.
                if (header.Content.ToString() == StringTable.DataWatcher_Tag.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderBy(c => ((RowStruct) c.Tag).tagName);
                }
                else if (header.Content.ToString() == StringTable.DataWatcher_Value.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderBy(c => ((RowStruct) c.Tag).value);
                }
                else if (header.Content.ToString() == StringTable.DataWatcher_Quality.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderBy(c => ((RowStruct) c.Tag).quality);
                }
                else if (header.Content.ToString() == StringTable.DataWatcher_TimeStamp.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderBy(c => ((RowStruct) c.Tag).timeStamp);
                }
            }
            else if (loginState == LoginState.Ascending)
            {
                loginState = LoginState.Descending;

                if (header.Content.ToString() == StringTable.DataWatcher_Tag.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderByDescending(c => ((RowStruct) c.Tag).tagName);
                }
                else if (header.Content.ToString() == StringTable.DataWatcher_Value.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderByDescending(c => ((RowStruct) c.Tag).value);
                }
                else if (header.Content.ToString() == StringTable.DataWatcher_Quality.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderByDescending(c => ((RowStruct) c.Tag).quality);
                }
                else if (header.Content.ToString() == StringTable.DataWatcher_TimeStamp.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderByDescending(c => ((RowStruct) c.Tag).timeStamp);
                }
            }
            else
            {
                // Reached from Descending and switches back to ascending, so after the first click
                // the direction keeps alternating.
                loginState = LoginState.Ascending;

                if (header.Content.ToString() == StringTable.DataWatcher_Tag.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderBy(c => ((RowStruct) c.Tag).tagName);
                }
                else if (header.Content.ToString() == StringTable.DataWatcher_Value.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderBy(c => ((RowStruct) c.Tag).value);
                }
                else if (header.Content.ToString() == StringTable.DataWatcher_Quality.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderBy(c => ((RowStruct) c.Tag).quality);
                }
                else if (header.Content.ToString() == StringTable.DataWatcher_TimeStamp.ToString())
                {
                    x = rows.Where(c => ((RowStruct) c.Tag).IsZeroLevel)
                        .OrderBy(c => ((RowStruct) c.Tag).timeStamp);
                }
            }

            // The sorted query reads from the copied list, so clearing the live collection here
            // does not empty the result.
            tree.Rows.Clear();

            // Inserting at index 0 puts the sorted sequence in place of the whole previous
            // content.
            tree.Rows.InsertRange(0, x);

            tree.RefreshItens();

            // Children whose RowStruct has an empty tagName are removed from every top-level node
            // after the rows are rebuilt.
            foreach (TreeNode tn in tree.Nodes)
            {
                if (tn.Children.Count > 0)
                {
                    for (i = 0; i < tn.Children.Count; i++)
                    {
                        if (((RowStruct) tn.Children[i].Tag).tagName == string.Empty)
                        {
                            tn.Children.RemoveAt(i);
                            // Steps back after RemoveAt because the next child shifts into index
                            // i. Without this, adjacent empty children at indexes 2 and 3 would
                            // leave the second one in place.
                            i--;
                        }
                    }
                }
            }

            // Passes each node's own IsExpanded value back through SetIsExpanded so the tree
            // applies it again after the reload.
            foreach (TreeNode tn in tree.Nodes)
            {
                tree.SetIsExpanded(tn, tn.IsExpanded);
            }
        }

        #endregion
    }
}
