/*
 * A WPF dialog for picking an OPC DA item ID. The constructor loads a runtime assembly from the
 * install path and finds its Connect, Browse, Disconnect and, in V2 mode, ClearBrowseV2 methods by
 * reflection. Connect fills the tree with root elements and tries to reselect the incoming item.
 * Clicking a tree node browses its ID: leaf items fill the filterable list, and branches become
 * child nodes the first time. Element fields (Name, ItemID, HasChildren, IsItem) are read as
 * strings by reflection, and Close disconnects and publishes SelectedItem.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Text.RegularExpressions;
using ConfigSuite.Internationalization;
using Kernel.Helpers;

namespace Editors.Controls
{
    /// <summary>
    /// Interaction logic for OPCDABrowser.xaml
    /// </summary>
    public partial class OPCDABrowser : Window
    {
        /// <summary>
        /// Set by Close: the ItemID text box contents on OK or double-click, and an empty string on
        /// cancel.
        /// </summary>
        public string SelectedItem;

        /// <summary>
        /// Instance of the reflected runtime class; the MethodInfo fields below are invoked against
        /// it, and Close sets it to null after disconnecting.
        /// </summary>
        private object runtime;
        private MethodInfo mBrowse;
        private MethodInfo mDisconnect;
        private MethodInfo mConnect;
        /// <summary>
        /// Only resolved when forceV2 is true, so ClearBrowse does nothing in other modes.
        /// </summary>
        private MethodInfo mClearBrowse;

        /// <summary>
        /// A remote host turns the server into a UNC-style name, e.g. remoteServer "host" and
        /// server "Srv.1" give \\host\Srv.1; with no host the server name is used as is.
        /// </summary>
        public OPCDABrowser(string remoteServer, string server, string currentItem, bool forceV2)
        {
            InitializeComponent();
            SelectedItem = string.Empty;
            string serverName;
            if (!string.IsNullOrEmpty(remoteServer))
                serverName = $@"\\{remoteServer}\{server}";
            else
                serverName = server;

            Assembly asy = Assembly.LoadFile(System.IO.Path.Combine(Paths.InstallPath, "SvOpcDA.dll"));

            if (asy != null)
            {
                runtime = asy.CreateInstance("SvOpcDA.Runtime");
                if (runtime != null)
                {
                    // GetMethod looks each method up by name alone and yields null when it is
                    // absent, which Connect and Close check before invoking.
                    mConnect = runtime.GetType().GetMethod("Connect");
                    if (forceV2)
                        mClearBrowse = runtime.GetType().GetMethod("ClearBrowseV2");
                    mBrowse = runtime.GetType().GetMethod("Browse");
                    mDisconnect = runtime.GetType().GetMethod("Disconnect");
                }
            }

            // The label shows the plain server name, not the remote-qualified form passed to
            // Connect.
            lblServerName.Content = server;

            lbItems.SelectionChanged += lbItems_SelectionChanged;

            // Connecting and the first browse run synchronously here, so the tree is filled before
            // the window is shown.
            Connect(serverName, currentItem, forceV2);
        }

        /// <summary>
        /// The runtime's Connect reports success as an empty string and failure as error text,
        /// which goes straight to the status bar; a null return counts as an unspecified error.
        /// </summary>
        private void Connect(string serverName, string currentItem, bool forceV2)
        {
            if (runtime == null || mConnect == null)
                return;

            var opcStr = mConnect.Invoke(runtime, new object[] {serverName, forceV2});
            if (opcStr == null)
            {
                tbStatus.Text = StringTable.OpcDa_Browser_Status_UnspecifiedError;
                return;
            }

            var opcRetCode = opcStr.ToString();
            if (!string.IsNullOrEmpty(opcRetCode))
            {
                //some error occurred
                tbStatus.Text = opcRetCode;
                return;
            }

            if (mBrowse == null)
                return;

            // A null item ID asks the runtime for the top level of the server's address space.
            var items = Browse(null);
            if (items != null)
            {
                foreach (var obj in items)
                {
                    AddChild(null, obj);
                }

                // Runs after the roots exist, because SelectTreeView matches against tree nodes
                // that must already be present.
                SelectTreeView(currentItem);
                tbStatus.Text = StringTable.OpcDa_Browser_Status_OK;
            }
            else tbStatus.Text = StringTable.OPCDA_Browser_NotImplemented;
        }

        private void lbItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            OnListViewSelectionChanged(lbItems.SelectedItem as ListBoxItem);
        }

        /// <summary>
        /// The list item's Tag holds the raw browse element, so the text box shows its ItemID
        /// rather than the displayed Name.
        /// </summary>
        private void OnListViewSelectionChanged(ListBoxItem item)
        {
            if (item != null)
                tbSelectedItemId.Text = GetElementId(item.Tag);
        }

        private void ClearBrowse()
        {
            if (mClearBrowse != null)
                mClearBrowse.Invoke(runtime, null);
        }

        /// <summary>
        /// Any result that is not an object array becomes an empty array, so callers can iterate
        /// without a null check.
        /// </summary>
        private object[] Browse(string itemId)
        {
            var parameters = new object[] {itemId};
            var result = mBrowse.Invoke(runtime, parameters);
            var items = result as object[];
            return items ?? new object[] {};
        }

        /// <summary>
        /// Selects the tree view element.
        /// </summary>
        /// <param name="item">The item.</param>
        private void SelectTreeView(string item)
        {
            // Walks the dotted ID one level at a time, matching the growing prefix against node
            // labels (which show full ItemIDs). For "A.B.C" it looks for "A" among the roots, then
            // "A.B" in A's children, then "A.B.C". Each match is passed to SelectTreeViewItem,
            // which browses it and may add the children that the next level searches.
            if (!string.IsNullOrEmpty(item))
            {
                string[] path;
                string currentPath;
                TreeViewItem currentNode = null;
                bool found;
                path = item.Split('.');
                if (path.Length != 0)
                {
                    currentPath = string.Empty;
                    foreach (string part in path)
                    {
                        currentPath =
                            string.Concat(currentPath, string.IsNullOrEmpty(currentPath) ? "" : ".", part);
                        found = false;
                        ItemCollection nodes = currentNode != null ? currentNode.Items : tvItems.Items;
                        foreach (TreeViewItem t in nodes)
                        {
                            if (currentPath == GetTreeViewItemText(t))
                            {
                                SelectTreeViewItem(t);
                                currentNode = t;
                                setTreeImage(t, true);
                                found = true;
                                break;
                            }
                        }

                        // With no match at this level, the next prefix is searched among the root
                        // nodes again.
                        if (!found) currentNode = null;
                    }

                    // List entries display Name, not ItemID, so only the last dotted segment ("C"
                    // in "A.B.C") is compared.
                    currentPath = path[path.Length - 1];
                    foreach (ListBoxItem li in lbItems.Items)
                    {
                        if (currentPath == li.Content.ToString())
                        {
                            lbItems.SelectedItem = li;
                            lbItems.Focus();
                            break;
                        }
                    }
                }

                // The text box ends up showing the requested ID even when no tree node or list
                // entry matched.
                if (tbSelectedItemId.Text != item)
                    tbSelectedItemId.Text = item;
            }
        }

        /// <summary>
        /// Gets the text shown in the header of a tree view item.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        private string GetTreeViewItemText(TreeViewItem node)
        {
            // Relies on the header layout built by AddChild: an Image at index 0 and the ItemID
            // Label at index 1; any other shape yields null.
            if (node == null) return null;

            StackPanel hp = node.Header as StackPanel;
            if (hp == null) return null;
            if (hp.Children.Count <= 1) return null;

            Label label = hp.Children[1] as Label;
            if (label == null || label.Content == null) return null;

            return label.Content.ToString();
        }

        /// <summary>
        /// PreviewMouseUp tunnels from the outermost node inward, so each ancestor TreeViewItem's
        /// handler runs before the clicked node's. The clicked node's call comes last, so the list
        /// ends up with its contents.
        /// </summary>
        private void previewUp(object sender, MouseButtonEventArgs e)
        {
            var item = sender as TreeViewItem;
            SelectTreeViewItem(item);
        }

        /// <summary>
        /// Selects the tree view item.
        /// </summary>
        /// <param name="item">The item.</param>
        private void SelectTreeViewItem(TreeViewItem item)
        {
            List<ListBoxItem> lbItemsSource;
            bool emptyFolder = false;

            if (item == null) return;

            object browsePath = item.Tag;
            // A fresh list replaces the previous contents each time, so the list box empties even
            // if this node is not browsable.
            lbItemsSource = new List<ListBoxItem>();
            lbItems.ItemsSource = lbItemsSource;

            // Only elements reporting HasChildren are browsed; others just leave the list empty.
            if (browsePath != null && GetElementHasChildren(browsePath))
            {
                if (item.IsSelected)
                    setTreeImage(item, true);

                // Child nodes are added only while the node has none, so repeated clicks refresh
                // the list without duplicating tree branches.
                emptyFolder = item.Items.Count == 0;

                // Only root nodes carry a Name (set in AddChild), so the runtime's browse state is
                // cleared before browsing from a top-level node.
                if (!string.IsNullOrEmpty(item.Name))
                    ClearBrowse();

                object[] result = Browse(GetElementId(browsePath));
                if (result != null)
                {
                    foreach (var r in result)
                    {
                        // Leaf items go to the list with a double-click handler; branch elements
                        // become tree children, but only on the first browse.
                        if (GetElementIsItem(r))
                        {
                            ListBoxItem li = new ListBoxItem();
                            li.Content = GetElementName(r);
                            li.Tag = r;
                            li.MouseDoubleClick += li_DoubleClick;
                            lbItemsSource.Add(li);
                        }
                        else if (emptyFolder)
                        {
                            AddChild(item, r);
                        }
                    }
                }

                if (emptyFolder && item.HasItems)
                    item.IsExpanded = true;
            }

            // The filter is attached through the default collection view of the new list, so the
            // current filter text applies to it at once.
            if (lbItems.ItemsSource == null) return;
            var cv = (CollectionView) CollectionViewSource.GetDefaultView(lbItems.ItemsSource);
            if (cv != null)
            {
                cv.Filter = FilterList;
            }
        }

        /// <summary>
        /// Double-clicking accepts the item directly: it updates the ID text box first, then closes
        /// with a positive result.
        /// </summary>
        private void li_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            OnListViewSelectionChanged(sender as ListBoxItem);
            Close(true, tbSelectedItemId.Text);
        }

        /// <summary>
        /// Adds the child.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="child">The child.</param>
        /// <returns></returns>
        private TreeViewItem AddChild(TreeViewItem parent, object child)
        {
            TreeViewItem result;
            StackPanel hp;
            Label label;
            Image image;

            result = new TreeViewItem();

            // The non-empty Name marks top-level nodes; SelectTreeViewItem uses it to decide when
            // to call ClearBrowse.
            result.Name = parent == null ? "teste" : null;

            hp = new StackPanel();
            hp.Orientation = Orientation.Horizontal;
            result.Header = hp;

            image = new Image();
            hp.Children.Add(image);

            label = new Label();
            label.Content = GetElementId(child);
            hp.Children.Add(label); //ItemID dos sinais

            // Tag keeps the runtime's element so later browsing and ID lookups can read its
            // properties by reflection.
            result.Tag = child;
            result.PreviewMouseUp += previewUp;
            result.Unselected += tvi_Unselected;

            // New nodes start with the closed-folder icon; SelectTreeView and SelectTreeViewItem
            // switch it to open.
            setTreeImage(result, false);

            if (parent == null)
            {
                tvItems.Items.Add(result);
            }
            else
            {
                parent.Items.Add(result);
                // Child nodes are expanded as soon as they are added.
                result.IsExpanded = true;
            }

            return result;
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <param name="elem">The elem.</param>
        /// <returns></returns>
        public string GetElementName(object elem)
        {
            return GetElementValue(elem, "Name");
        }

        /// <summary>
        /// Gets the id of the element.
        /// </summary>
        /// <param name="elem">The elem.</param>
        /// <returns></returns>
        public string GetElementId(object elem)
        {
            return GetElementValue(elem, "ItemID");
        }

        /// <summary>
        /// Gets if the element has children.
        /// </summary>
        /// <param name="elem">The elem.</param>
        /// <returns></returns>
        public bool GetElementHasChildren(object elem)
        {
            // The value is the property's ToString output, so a bool True compares
            // case-insensitively as "TRUE"; a missing property gives "" and therefore false.
            string value = GetElementValue(elem, "HasChildren");
            if (value != null)
                return value.ToUpper() == "TRUE";
            else
                return false;
        }

        /// <summary>
        /// Gets if the element is a item.
        /// </summary>
        /// <param name="elem">The elem.</param>
        /// <returns></returns>
        public bool GetElementIsItem(object elem)
        {
            string value = GetElementValue(elem, "IsItem");
            if (value == null) return false;
            return (value.ToUpper() == "TRUE");
        }

        /// <summary>
        /// Gets the value of a key in the element
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetElementValue(object elem, string key)
        {
            // Reads a public property by name through reflection. A null element, a missing
            // property or a null value all give an empty string rather than null.
            if (elem != null)
            {
                var propType = elem.GetType().GetProperty(key);
                if (propType != null)
                {
                    var obj = propType.GetValue(elem);
                    if (obj != null)
                        return obj.ToString();
                }
            }

            return "";
        }

        /// <summary>
        /// Resets the icon to closed unless the node still reports itself selected.
        /// </summary>
        private void tvi_Unselected(object sender, RoutedEventArgs e)
        {
            var node = sender as TreeViewItem;
            if (node == null || node.IsSelected) return;
            setTreeImage(node, false);
        }

        /// <summary>
        /// Refreshing the view reruns FilterList on every entry after each keystroke.
        /// </summary>
        private void tbFilter_KeyUp(object sender, KeyEventArgs e)
        {
            if (lbItems.ItemsSource != null)
            {
                var view = CollectionViewSource.GetDefaultView(lbItems.ItemsSource);
                if (view != null)
                    view.Refresh();
            }
        }

        /// <summary>
        /// An empty filter shows everything. A filter with '*' is a wildcard pattern over the whole
        /// name, and without one it needs an exact, case-sensitive match. For example, "Tag*" keeps
        /// "Tag1" but drops "MyTag".
        /// </summary>
        private bool FilterList(object item)
        {
            var itm = item as ListBoxItem;
            if (itm != null)
            {
                var itemText = itm.Content;

                if (itemText != null)
                {
                    var name = itemText.ToString();
                    var filter = tbFilter.Text;
                    if (!string.IsNullOrEmpty(filter))
                        if (filter.Contains('*'))
                            return Regex.IsMatch(name, RegexFormat(filter));
                        else
                            return filter.Equals(name);
                }
            }

            return true;
        }

        private static string RegexFormat(object text)
        {
            // Regex.Escape turns each '*' into "\*", which is then replaced by ".*", and the
            // anchors force a whole-name match: "Tag*" becomes "^Tag.*$".
            string formattedText = Regex.Escape((String)text).Replace(@"\*", ".*");
            formattedText = '^' + formattedText + '$';
            return (formattedText);
        }

        private void OKbt_Click(object sender, RoutedEventArgs e)
        {
            Close(true, tbSelectedItemId.Text);
        }

        private void Cancelbt_Click(object sender, RoutedEventArgs e)
        {
            Close(false, string.Empty);
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        /// <param name="dialogResult">if set to <c>true</c> [dialog result].</param>
        /// <param name="currentItem">The current item.</param>
        private void Close(bool dialogResult, string currentItem)
        {
            // Setting DialogResult can throw, for instance when the window was not shown with
            // ShowDialog. The catch then skips SelectedItem and the disconnect, and only
            // base.Close runs.
            try
            {
                DialogResult = dialogResult;
                SelectedItem = currentItem;
                if (runtime != null)
                {
                    // Disconnect runs once; clearing the runtime and the method references makes
                    // any later Close skip this block.
                    if (mDisconnect != null) mDisconnect.Invoke(runtime, null);
                    runtime = null;
                    mDisconnect = null;
                    mConnect = null;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            base.Close();
        }

        /// <summary>
        /// Sets the image.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="open">if set to <c>true</c> [open].</param>
        private void setTreeImage(TreeViewItem node, bool open)
        {
            // Expects the Image created by AddChild at index 0 of the header StackPanel; nodes
            // with another header are left unchanged.
            StackPanel hp = node?.Header as StackPanel;

            if (hp == null) return;

            if (hp.Children.Count > 0)
                if (hp.Children[0] is Image)
                {
                    BitmapImage src = new BitmapImage();
                    // BeginInit and EndInit group the UriSource assignment, so the bitmap loads
                    // only after the source is set. The icons are pack URIs for resources compiled
                    // into the Editors assembly.
                    src.BeginInit();
                    if (open)
                    {
                        src.UriSource = new Uri("pack://application:,,,/Editors;component/Controls/Icons/folder_opened.ico");
                    }
                    else
                    {
                        src.UriSource = new Uri("pack://application:,,,/Editors;component/Controls/Icons/folder_closed.ico");
                    }

                    src.EndInit();

                    ((Image)hp.Children[0]).Source = src;
                }
        }
    }
}
