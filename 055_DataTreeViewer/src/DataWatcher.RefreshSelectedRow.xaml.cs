/*
 * Re-evaluates one tree row in the data watcher, and only when dialogResult holds true. It first
 * finds the TreeListItem that hosts the sender and passes the row's tag events back to their
 * properties, disposing each one. It then resolves the tag the row now names and either rebuilds
 * the row's children or clears them. The work runs through fields shared with the rest of the
 * control (dialogResult, selNode, connectionLabel, tagFullName, statusText) and through the tree
 * helpers and UpdateTag. statusText stores the first text box's value at the end of each call, and
 * the next call compares against it to decide whether the row changed.
 */
using Aga.Controls.Tree;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Linq;
using System.Windows;
using WPFHelpers;
using WPFHelpers.Controls;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DataTreeViewer
{
    public partial class DataWatcher : UserControl, IEventHandler
    {
        void RefreshSelectedRow(object o)
        {
            // A null result and a false result both stop here, so the row is left untouched unless
            // dialogResult is explicitly true.
            if (!dialogResult.HasValue || !dialogResult.Value)
                return;

            // selNode is a field, so the row picked here stays visible to the other DataWatcher
            // methods after this call.
            selNode = WPFHelper.GetVisualParent<TreeListItem>(o as System.Windows.Media.Visual);

            if (selNode == null || selNode.Node == null)
                return;

            // A node that is still expanding is skipped, so the children being added to it are not
            // removed underneath it.
            if (selNode.Node.IsExpanding)
                return;

            // Rows whose rowType casts to -1 skip the event pass but still go through the refresh
            // below.
            if (selNode.Node.Tag is RowStruct && (int)((RowStruct)selNode.Node.Tag).rowType != -1)
            {
                RowStruct row = (RowStruct)selNode.Node.Tag;

                if (row.tagName != null)
                {
                    foreach (string systemTag in TagManager.ViewerSystemTags)
                    {
                        // The comparison ignores case and drops every '@' from the row name, so
                        // "@Foo" matches a system tag "foo". Such rows leave the method before
                        // anything is refreshed.
                        if (systemTag.ToLower().Equals(row.tagName.Replace("@", "").ToLower()))
                            return;
                    }
                }

                // The event pass is skipped for the connection label row, and also whenever no
                // connection label is set.
                if (row.tagName != connectionLabel && !String.IsNullOrEmpty(connectionLabel))
                {
                    if (row.tagEvent != null && row.tagEvent.Count > 0)
                    {
                        for (int i = 0; i < row.tagEvent.Count; i++)
                        {
                            ITagEvent e = row.tagEvent[i];
                            ITagProperty tp = null;

                            try
                            {
                                if (e != null && e.Tag != null)
                                {
                                    try
                                    {
                                        // Dynamic vector rows resolve their events through the
                                        // vector-size property, and all other rows use the tag's
                                        // own property.
                                        if (row.rowType == RowStructType.DynamicVector)
                                            tp = ViewerTagManager.GetDynamicVectorSize(e.Tag.ToString());
                                        else
                                            tp = ViewerTagManager.GetTagProperty(e.Tag.ToString(), false);

                                        if (tp != null && IsRunTimeRunning())
                                        {
                                            // The event is handed to the property's Subscribe with
                                            // both flags false, and only while the runtime is
                                            // running.
                                            tp.Subscribe(e, false, false);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, "Data Watcher (TextBox) Value changed -- ", ex);
                                    }

                                    // Dispose still runs when the lookup above threw, because the
                                    // inner catch swallows that exception.
                                    e.Dispose();
                                }
                            }
                            catch (Exception ex)
                            {
                                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, "Data Watcher (TextBox) Value changed -- ", ex);
                            }
                        }
                    }

                    // The children of an expanded row are removed here so they can be rebuilt from
                    // the row's current tag below.
                    if (selNode.Node.IsExpanded && selNode.Node.HasChildren)
                        RemoveNodeItems(selNode.Node);
                }
            }

            // Cleared first so that an early return below leaves no name from an earlier row.
            tagFullName = "";

            // Both lists hold every PhiTextBox under the row in visual order. Index 0 is the box
            // whose Valor becomes statusText, and index 1 is the next box.
            List<PhiTextBox> tags = WPFHelper.FindAllVisualChild<PhiTextBox>(selNode);
            List<PhiTextBox> textBoxes = WPFHelper.FindAllVisualChild<PhiTextBox>(selNode);

            // Rows with no name, or whose name starts with "[" or ".", only record the first box's
            // value and return, which skips RefreshTagList.
            if (selNode.Node == null
                || !(selNode.Node.Tag is RowStruct)
                || ((RowStruct)selNode.Node.Tag).tagName == null
                || ((RowStruct)selNode.Node.Tag).tagName.StartsWith("[")
                || ((RowStruct)selNode.Node.Tag).tagName.StartsWith(".")
                || String.IsNullOrEmpty(((RowStruct)selNode.Node.Tag).tagName))
            {
                statusText = tags[0].Valor;
                return;
            }

            // Example: "@Motor[2].Speed" becomes "Motor[2].Speed" and is then cut at the first '['
            // or '.' to "Motor". The result is used only to find the owning manager.
            string baseTagName = ((RowStruct)selNode.Node.Tag).tagName;
            if (baseTagName.StartsWith("@"))
                baseTagName = baseTagName.Substring(1);
            if (baseTagName.Contains('[') || baseTagName.Contains('.'))
                baseTagName = baseTagName.Split(new char[] { '[', '.' })[0];

            string managerName = ViewerTagManager.GetManagerNameFromTagName(baseTagName);
            // The match against "SystemTags" ignores case. An unchecked show-system-tags box is
            // set to the indeterminate (null) state, while a checked or already null box is left
            // as it is.
            if (!String.IsNullOrEmpty(managerName) && managerName.ToUpper() == "SystemTags".ToUpper())
            {
                bool? showSystemTags = cbShowHideSystemTags.IsChecked;
                if (showSystemTags == false)
                    cbShowHideSystemTags.IsChecked = null;
            }

            #region Store tagName

            // The full name keeps its index and member parts and only loses a leading '@', so the
            // example above stays "Motor[2].Speed".
            tagFullName = ((RowStruct)selNode.Node.Tag).tagName;
            if (tagFullName.StartsWith("@"))
                tagFullName = tagFullName.Substring(1);

            #endregion

            try
            {
                // A null property means the name did not resolve, and the else branch below then
                // treats the row as an array or an error row.
                ITagProperty tp = ViewerTagManager.GetTagProperty(ViewerTagManager.GetPropertyFromName(tagFullName), false);

                if (tp != null)
                {
                    if (tagFullName.Contains('.'))
                    {
                        // For a ".Type" member, the property's type is written into the second box
                        // when one exists, and the row's children are then removed below.
                        if (tagFullName.EndsWith(".Type"))
                        {
                            if (textBoxes.Count > 1)
                                textBoxes[1].Valor = tp.Type.ToString();
                        }
                        else
                        {
                            // A change from the previous statusText triggers reconciliation. If
                            // CheckOpenAndCloseArrayCount accepts the name, it goes through
                            // VerifyChildren, which blanks the first box when it returns true.
                            // Otherwise the node goes to CleanNodeWithError, its children are
                            // removed, its expander is hidden and the later boxes are blanked.
                            if (tags[0].Valor != statusText)
                            {
                                if (CheckOpenAndCloseArrayCount(((RowStruct)selNode.Node.Tag).tagName)) // Array
                                {
                                    if (tree.VerifyChildren(selNode.Node))
                                        tags[0].Valor = "";
                                }
                                else
                                {
                                    tree.CleanNodeWithError(selNode.Node);

                                    // Each child's descendants go through RemoveChildren before
                                    // the child leaves tree.Rows, and the Children collection is
                                    // cleared only after the loop.
                                    foreach (TreeNode child in selNode.Node.Children)
                                    {
                                        tree.RemoveChildren(child);
                                        tree.Rows.Remove(child);
                                    }

                                    selNode.Node.Children.Clear();

                                    WPFHelper.FindVisualChild<RowExpander>(selNode).Visibility = System.Windows.Visibility.Hidden;

                                    // Index 0 is skipped, so the first box keeps its text while
                                    // every later box is blanked in both Valor and TextBox.Text.
                                    for (int i = 0; i < tags.Count; i++)
                                    {
                                        if (i > 0)
                                        {
                                            tags[i].Valor = "";
                                            tags[i].TextBox.Text = "";
                                        }
                                    }
                                }
                            }

                            // UpdateTag receives the selected index minus one, so a selected index
                            // of 5 passes 4.
                            UpdateTag(tree.SelectedIndex - 1);
                        }

                        // Dotted names always end with no children, whichever branch ran above.
                        foreach (TreeNode child in selNode.Node.Children)
                        {
                            tree.RemoveChildren(child);
                            tree.Rows.Remove(child);
                        }

                        selNode.Node.Children.Clear();
                    }
                    else
                    {
                        // A plain name follows the same reconciliation when its first box changed,
                        // and otherwise only calls UpdateTag.
                        if (tags[0].Valor != statusText)
                        {
                            if (CheckOpenAndCloseArrayCount(((RowStruct)selNode.Node.Tag).tagName)) // Array
                            {
                                if (tree.VerifyChildren(selNode.Node))
                                    tags[0].Valor = "";

                                UpdateTag(tree.SelectedIndex - 1);
                            }
                            else
                            {
                                tree.CleanNodeWithError(selNode.Node);

                                foreach (TreeNode child in selNode.Node.Children)
                                {
                                    tree.RemoveChildren(child);
                                    tree.Rows.Remove(child);
                                }

                                selNode.Node.Children.Clear();

                                WPFHelper.FindVisualChild<RowExpander>(selNode).Visibility = System.Windows.Visibility.Hidden;

                                for (int i = 0; i < tags.Count; i++)
                                {
                                    if (i > 0)
                                    {
                                        tags[i].Valor = "";
                                        tags[i].TextBox.Text = "";
                                    }
                                }
                            }
                        }
                        else
                        {
                            UpdateTag(tree.SelectedIndex - 1);
                        }
                    }
                }
                else
                {
                    // This stays empty unless an IndexOutOfRangeException is caught below.
                    string selectedTextBoxValidEnum = "";

                    try
                    {
                        // An unresolved name uses the same array/error split as above, but then
                        // calls UpdateTag in both cases.
                        if (CheckOpenAndCloseArrayCount(((RowStruct)selNode.Node.Tag).tagName)) // Array
                        {
                            if (tree.VerifyChildren(selNode.Node))
                                textBoxes[0].Valor = "";
                        }
                        else
                        {
                            tree.CleanNodeWithError(selNode.Node);

                            foreach (TreeNode child in selNode.Node.Children)
                            {
                                tree.RemoveChildren(child);
                                tree.Rows.Remove(child);
                            }

                            selNode.Node.Children.Clear();

                            WPFHelper.FindVisualChild<RowExpander>(selNode).Visibility = System.Windows.Visibility.Hidden;

                            for (int i = 0; i < tags.Count; i++)
                            {
                                if (i > 0)
                                {
                                    tags[i].Valor = "";
                                    tags[i].TextBox.Text = "";
                                }
                            }
                        }

                        UpdateTag(tree.SelectedIndex - 1);
                    }
                    catch (IndexOutOfRangeException)
                    {
                        // After an out-of-range index with a non-blank first box, the row's
                        // children are removed and the second box is cleared.
                        selectedTextBoxValidEnum = StringTable.DataWatcher_InvalidIndex;
                    }

                    if (!String.IsNullOrEmpty(selectedTextBoxValidEnum) && tags[0].Valor.Trim().Length > 0)
                    {
                        foreach (TreeNode child in selNode.Node.Children)
                        {
                            tree.RemoveChildren(child);
                            tree.Rows.Remove(child);
                        }

                        selNode.Node.Children.Clear();

                        if (textBoxes.Count > 1)
                            textBoxes[1].Valor = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged as a warning, and the method still goes on to
                // refresh the list and tree.
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, "Data Watcher (TextBox) Value changed -- ", ex);
            }

            // Reached on every path that passes the earlier returns.
            RefreshTagList();
            tree.RefreshItens();

            // This value is what the next call compares against when deciding whether the row
            // changed.
            statusText = tags[0].Valor;
        }
    }
    //End Class
}
//End Namespace
