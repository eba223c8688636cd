/*
 * Lets the user browse an OPC UA server and build a grid of rows that map tag names to server node
 * ids, data types and folders. After construction, FillOpcUaInfo must be called. It stores the
 * credentials, connects, fills the top level of a WinForms TreeView, and seeds the grid from the
 * passed items by reading their current values. Deeper tree levels load lazily: each unbrowsed
 * node carries a single "fake" placeholder child, which is swapped for real children on expand.
 * Rows are added by double click, by drag and drop onto the grid, or from checked nodes. Each of
 * these goes through GetItemList, which checks names and items against the grid plus the current
 * batch held in _pending. OK checks the license tag limit, then disconnects and closes.
 */
using Editors.Controls;
using ConfigSuite.Internationalization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LibUA;

using LibUA.Core;
using Kernel;
using Kernel.Tag;
using Kernel.Messages;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.ProjectInfo;
using WPFHelpers.Dialogs;
using Cursors = System.Windows.Input.Cursors;
using Cursor = System.Windows.Input.Cursor;
using System.Windows.Forms;
using Button = System.Windows.Controls.Button;
using TreeView = System.Windows.Forms.TreeView;
using Res = WPFHelpers.Res;
using MessageBox = System.Windows.MessageBox;
using CheckBox = System.Windows.Controls.CheckBox;
using TextBox = System.Windows.Controls.TextBox;
using TextBlock = System.Windows.Controls.TextBlock;

namespace OPCUAClientEditor.Dialogs
{
    /// <summary>
    /// Interaction logic for OpcUaTagIntegrationDlg.xaml
    /// </summary>
    public partial class OpcUaTagIntegrationDlg : Window
    {
        /// <summary>
        /// Created by Connect and set back to null by CloseDialog. Every browse and read in the
        /// dialog goes through this client.
        /// </summary>
        SVClientUaWrapper? uaClient = null;
        /// <summary>
        /// Bound as the grid's ItemsSource in the constructor, so rows added here appear in the
        /// grid. It is also the set NameToValidTag checks for taken names and items.
        /// </summary>
        private ObservableCollection<TagIntegrationOpcUaItem> _tags = null;
        /// <summary>
        /// These connection settings are stored by FillOpcUaInfo, passed to the client in Connect,
        /// and cleared in CloseDialog.
        /// </summary>
        private bool _isAnonymous;
        private string? _username;
        private string? _password;
        private string? _securityMode;
        private string? _securityPolicy;

        /// <summary>
        /// The existing tag-to-item list given to the constructor. FillOpcUaInfo reads these items
        /// to seed the grid.
        /// </summary>
        List<TagsListItem> _items;
        /// <summary>
        /// Holds rows built by GetItemList in the current batch but not yet in _tags. AllTags
        /// includes them, so a second visit to the same node in one batch is rejected. Every caller
        /// clears it after adding the batch to _tags.
        /// </summary>
        private List<TagIntegrationOpcUaItem> _pending = new List<TagIntegrationOpcUaItem>();
        /// <summary>
        /// Creates the collection only if it is null. The constructor already sets it, so this
        /// normally returns the instance bound to the grid.
        /// </summary>
        public ObservableCollection<TagIntegrationOpcUaItem> Tags
        {
            get
            {
                if (this._tags == null)
                {
                    this._tags = new ObservableCollection<TagIntegrationOpcUaItem>();
                }
                return this._tags;
            }
        }

        /// <summary>
        /// The grid is bound to this exact collection instance. If _tags were later replaced with a
        /// new collection, the grid would keep showing the old one.
        /// </summary>
        public OpcUaTagIntegrationDlg(List<TagsListItem> items)
        {
            this.InitializeComponent();
            this._tags = new ObservableCollection<TagIntegrationOpcUaItem>();
            _items = items;
            this.dgItems.ItemsSource = this._tags;
        }

        /// <summary>
        /// The server text and credentials are stored before Connect because Connect reads both.
        /// Calling this method is what connects and fills the tree.
        /// </summary>
        public void FillOpcUaInfo(string serverName, bool isAnonymous, string username, string password, string securityMode, string securityPolicy)
        {
            this.tbServerName.Text = serverName;

            this._isAnonymous = isAnonymous;
            this._username = username;
            this._password = password;
            this._securityMode = securityMode;
            this._securityPolicy = securityPolicy;

            Editors.Controls.TagsListItem tag;
            int j;
            string path;
            LibUA.Core.DataValue value;
            string value_type;
            int index;
            LibUA.Core.DataValue[] dataValues = null;

            // Child nodes are only browsed when a node is expanded, through this handler.
            this.tagTree.BeforeExpand += this.TvItems_BeforeExpand;

            this.Loadimages();

            this.Connect();

            if (this.uaClient != null && this.uaClient.IsConnected())
            {
                var nodes = new List<NodeId>();
                var readItems = new List<Editors.Controls.TagsListItem>();
                // With no items, the method stops after connecting: the tree is usable and the
                // grid stays empty.
                if (_items == null)
                {
                    return;
                }

                foreach (Editors.Controls.TagsListItem item in _items)
                {
                    path = item.Item;
                    if (string.IsNullOrEmpty(path))
                    {
                        continue;
                    }

                    // Drops an element suffix so the whole node is read, e.g. "ns=2;s=Arr[3]"
                    // becomes "ns=2;s=Arr". A '[' at position 0 is left in place.
                    index = path.IndexOf('[');
                    if ((index > 0))
                    {
                        path = path.Substring(0, index);
                    }

                    // Only non-empty paths add a node, and readItems keeps the matching item. The
                    // loop below reads readItems[j] and dataValues[j] using the same j.
                    nodes.Add(NodeId.TryParse(path));
                    readItems.Add(item);
                }

                // One read covers all nodes. The loop below pairs each result with readItems by
                // position.
                dataValues = this.uaClient.Read(nodes);
                if (dataValues == null)
                {
                    return;
                }

                for (j = 0; j < nodes.Count; j++)
                {
                    if (readItems.Count < j || dataValues.Length < j)
                    {
                        continue;
                    }

                    tag = readItems[j];
                    value = dataValues[j];
                    // The type is the runtime type name of the value, with any array brackets
                    // removed: "Int32[]" becomes "Int32". A null value leaves the type empty.
                    value_type = "";
                    if (value.Value != null)
                    {
                        value_type = value.Value.GetType().Name;
                        index = value_type.IndexOf('[');
                        if (index > 0)
                        {
                            value_type = value_type.Substring(0, index);
                        }
                    }
                    // Items with no tag name give null and are not added.
                    TagIntegrationOpcUaItem tr = DTDataSet2TagItem(tag, value_type);
                    if (tr != null)
                    {
                        this._tags.Add(tr);
                    }
                }
            }
        }

        private void TvItems_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeNode tn = e.Node;
            RefineTreeNode(tn);
        }

        /// <summary>
        /// Only a node whose sole child is the "fake" placeholder is browsed. Because the
        /// placeholder is cleared here, later expansions of the same node do nothing. Any exception
        /// is swallowed, and the wait cursor is put back in finally.
        /// </summary>
        private void RefineTreeNode(TreeNode treeNode)
        {
            if (this.CheckForFakeNode(treeNode) == false) //refine
            {
                return;
            }

            Cursor previous = System.Windows.Input.Mouse.OverrideCursor;
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // Returning here leaves the placeholder in place, so the next expand tries again.
                if (this.uaClient.CheckClient() == false)
                {
                    return;
                }

                treeNode.Nodes.Clear();

                NodeId nodeId;
                // Tag holds the node id text set in RefineReference2. It is parsed back to a
                // NodeId for the browse.
                if (treeNode.Tag != null)
                {
                    nodeId = NodeId.TryParse(treeNode.Tag.ToString());
                    this.RefineReference(treeNode, nodeId);
                }
            }
            catch
            {
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = previous;
            }
        }

        /// <summary>
        /// True only when there is exactly one child and that child's Tag text is "fake".
        /// </summary>
        private bool CheckForFakeNode(TreeNode treeNode)
        {
            if (treeNode != null)
            {
                if ((treeNode.Nodes.Count == 1))
                {
                    if ((treeNode.Nodes[0].Tag != null))
                    {
                        return treeNode.Nodes[0].Tag.ToString() == "fake";
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The order of these icons sets the ImageIndex values used across the tree: 0 for folder,
        /// 1 for editor, 2 for tag, 3 for method. GetItemList decides how to treat a node from this
        /// index.
        /// </summary>
        private void Loadimages()
        {
            ImageList il = new ImageList();

            foreach (var item in new List<System.Drawing.Icon> {
                new System.Drawing.Icon(System.Windows.Application.GetResourceStream(Res.GetBmpPackedImageUri("/Icons/folder_classic.ico", "TagsEditor")).Stream),
                new System.Drawing.Icon(System.Windows.Application.GetResourceStream(Res.GetBmpPackedImageUri("/Icons/Editor.ico", "TagsEditor")).Stream),
                new System.Drawing.Icon(System.Windows.Application.GetResourceStream(Res.GetBmpPackedImageUri("/Icons/docTag.ico", "TagsEditor")).Stream),
                new System.Drawing.Icon(System.Windows.Application.GetResourceStream(Res.GetBmpPackedImageUri("/Icons/method.ico", "TagsEditor")).Stream)
            })
            {
                il.Images.Add(item);

            }

            tagTree.ImageList = il;

        }

        /// <summary>
        /// Parses tbServerName as "host[:port[/prefix]]". For example, "plc:4840/ua" gives domain
        /// "plc", port 4840 and prefix "ua". Without a colon, the port stays at the configured
        /// default. If the port text does not parse, int.TryParse sets port to 0.
        /// </summary>
        private void Connect()
        {
            string domain = "127.0.0.1";
            int port;
            port = ConfigSuite.Configuration.ValroVoPorts.OpcUaServerPort;

            try
            {
                string server_prefix = "";

                string[] split = this.tbServerName.Text.Split(':');

                domain = split[0];
                if (split.Length > 1)
                {
                    string port_prefix = split[1];
                    int pos = port_prefix.IndexOf("/");
                    if (pos >= 0)
                    {
                        server_prefix = port_prefix.Substring(pos + 1);
                        port_prefix = port_prefix.Substring(0, pos);
                    }

                    int.TryParse(port_prefix, out port);
                }

                this.uaClient = new SVClientUaWrapper(domain, port, server_prefix, 120, _isAnonymous, _username, _password, _securityMode, _securityPolicy, false, "", null, null);

                // On a failed connection, the client's status code is shown in tbConnectionError
                // and the tree stays empty.
                if (this.uaClient.IsConnected() == false)
                {
                    this.tbConnectionError.Text = this.uaClient.GetStatusCode().ToString();
                    return;
                }

                this.tbConnectionError.Text = "";

                // "Server UA" is the root of the tree, and GetFolder stops at this text. Its
                // children are browsed right away from the standard Root folder, not lazily.
                TreeNode node = new TreeNode("Server UA");
                node.ImageIndex = 1;

                this.RefineReference(node, new NodeId(UAConst.RootFolder));
                this.tagTree.Nodes.Add(node);

                this.uaClient.KeepAlive();
            }
            catch (Exception ex)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
            }
        }

        /// <summary>
        /// First, if the node's value is an array, one child is added per element, tagged
        /// "&lt;nodeId&gt;[n]" and shown with the tag icon. For example, a node with 3 elements
        /// gets "Arr[0]" to "Arr[2]". These element children have no placeholder, so they are never
        /// browsed. The forward references are then added through RefineReference2. Errors are
        /// logged with the node id, the parent text and the server name.
        /// </summary>
        private void RefineReference(TreeNode tvItem, LibUA.Core.NodeId nodeId)
        {
            int index, x;
            LibUA.Core.BrowseResult[] browseResults;

            try
            {
                x = this.GetArraySize(nodeId);

                for (index = 0; index < x; index++)
                {
                    TreeNode node = new TreeNode(tvItem.Text + "[" + index.ToString() + "]") { Tag = nodeId.ToString() + "[" + index.ToString() + "]" };
                    node.ImageIndex = 2;
                    node.SelectedImageIndex = 2;
                    tvItem.Nodes.Add(node);
                }

                browseResults = this.uaClient.Browse(nodeId, true, LibUA.Core.BrowseDirection.Forward);
                // An empty browse result adds no browsed children.
                if (browseResults.Length != 0)
                {
                    this.RefineReference2(browseResults, tvItem, nodeId);
                }
            }
            catch (Exception ex)
            {
                string path = "";
                if (nodeId != null)
                    path = nodeId.ToString();
                string par = "";
                if (tvItem != null)
                    par = tvItem.Text;

                Kernel.Messages.MessageData msg = new Kernel.Messages.MessageData(string.Format(ConfigSuite.Internationalization.StringTable.OpcUaClient_Error_Browse, path, par, this.tbServerName.Text, ex.Message), "Opc Ua Client");
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, msg);
            }
        }

        /// <summary>
        /// Keeps only Object, Variable and Method references and skips display names "Root" and
        /// "Types". Each new node gets a "fake" child so it shows as expandable and is browsed on
        /// first expand. Continuation points are followed recursively, and those later pages are
        /// added under the same parent.
        /// </summary>
        private void RefineReference2(LibUA.Core.BrowseResult[] results, TreeNode parentNode, LibUA.Core.NodeId parentId)
        {
            LibUA.Core.BrowseResult[] browseResults;
            LibUA.Core.BrowseResult browseResult;
            LibUA.Core.BrowseResult[] nextResults;
            List<string> reference_string;
            LibUA.Core.ReferenceDescription[] reference2;
            TreeNode node;
            TreeNode fakeNode;
            int j, z;
            List<byte[]> continuationPoint;
            LibUA.Core.ReferenceDescription reference;

            if (results == null)
                return;

            browseResults = results;
            for (j = 0; j < browseResults.Length; j++)
            {
                browseResult = browseResults[j];
                reference_string = new List<string>();
                reference2 = browseResult.Refs;
                for (z = 0; z < reference2.Length; z++)
                {
                    reference = reference2[z];
                    if (reference == null)
                        continue;

                    if (reference.NodeClass != LibUA.Core.NodeClass.Object &&
                        reference.NodeClass != LibUA.Core.NodeClass.Variable &&
                        reference.NodeClass != LibUA.Core.NodeClass.Method)
                        continue;

                    if (reference.DisplayName.Text == "Root" || reference.DisplayName.Text == "Types")
                        continue;

                    if (reference_string.Contains(reference.DisplayName.Text))
                        continue;

                    node = new TreeNode(reference.DisplayName.Text);
                    // The Tag is the target node id text, or empty when there is none. GetItemList
                    // uses it as the row's item.
                    node.Tag = reference.TargetId != null ? reference.TargetId.ToString() : "";

                    // The checks run in order. Variables get icon 2. Any other node directly under
                    // the standard Objects folder gets icon 1, even a method. Other methods get 3
                    // and other objects get 0. GetItemList later treats 0 and 1 as folders and 2
                    // as tags, and makes no rows for 3.
                    if (reference.NodeClass == LibUA.Core.NodeClass.Variable)
                    {
                        node.ImageIndex = 2;
                        node.SelectedImageIndex = 2;
                    }
                    else if (parentId.NamespaceIndex == 0 && parentId.NumericIdentifier == (uint)UAConst.ObjectsFolder)
                    {
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                    }
                    else if (reference.NodeClass == LibUA.Core.NodeClass.Method)
                    {
                        node.ImageIndex = 3;
                        node.SelectedImageIndex = 3;
                    }
                    else { node.ImageIndex = 0; node.SelectedImageIndex = 0; }

                    // This placeholder makes the node expandable without browsing it now.
                    // CheckForFakeNode recognises it by the "fake" Tag.
                    fakeNode = new TreeNode("");
                    fakeNode.Tag = "fake";
                    node.Nodes.Add(fakeNode);

                    parentNode.Nodes.Add(node);
                    reference_string.Add(reference.DisplayName.Text);
                }

                // The next page is appended to the same parent node. Names are de-duplicated
                // only within each page.
                if (browseResult.ContinuationPoint != null)
                {
                    continuationPoint = new List<byte[]>() { browseResult.ContinuationPoint };
                    nextResults = this.uaClient.BrowseNext(continuationPoint, false);
                    this.RefineReference2(nextResults, parentNode, parentId);
                }
            }
        }

        /// <summary>
        /// Returns the length of the node's value when it is an array. Returns 0 when there is no
        /// client, the id is null, the read gives nothing, or the value is not an array.
        /// </summary>
        private int GetArraySize(LibUA.Core.NodeId nodeId)
        {
            LibUA.Core.DataValue dataValue;
            LibUA.Core.DataValue[] dataValue2;
            Array array;

            dataValue = null;
            if (this.uaClient != null)
            {
                if (nodeId != null)
                {
                    dataValue2 = this.uaClient.Read(nodeId);
                    if (dataValue2 != null)
                    {
                        if (dataValue2.Length != 0)
                        {
                            dataValue = dataValue2[0];
                        }
                    }
                }
            }
            if (dataValue != null)
            {
                array = dataValue.Value as Array;
                if (array != null)
                {
                    return array.Length;
                }
            }
            return 0;
        }

        /// <summary>
        /// Walks the tree depth first and adds each parent before its children. A checked folder
        /// and its checked children are both returned; the _pending check in NameToValidTag stops a
        /// variable reached twice from giving a second row.
        /// </summary>
        public List<TreeNode> GetCheckedNodes(TreeView treeView)
        {
            List<TreeNode> checkedNodes = new List<TreeNode>();
            foreach (TreeNode node in treeView.Nodes)
            {
                GetCheckedNodes(node, checkedNodes);
            }
            return checkedNodes;
        }

        /// <summary>
        /// Recurses through every child, expanded or not. Only children already loaded into the
        /// tree are visited.
        /// </summary>
        private void GetCheckedNodes(TreeNode node, List<TreeNode> checkedNodes)
        {
            if (node.Checked)
            {
                checkedNodes.Add(node);
            }
            foreach (TreeNode childNode in node.Nodes)
            {
                GetCheckedNodes(childNode, checkedNodes);
            }
        }

        /// <summary>
        /// Clears every check mark in the whole tree, used after the checked nodes have been turned
        /// into rows.
        /// </summary>
        private void uncheck_all()
        {
            foreach (System.Windows.Forms.TreeNode node in tagTree.Nodes)
            {
                node.Checked = false;
                uncheck_all2(node);
            }
        }
        private void uncheck_all2(TreeNode parent)
        {
            if (parent != null)
            {
                foreach (TreeNode node in parent.Nodes)
                {
                    node.Checked = false;
                    uncheck_all2(node);
                }
            }
        }

        /// <summary>
        /// Turns tree check boxes on. While they are shown, tvItems_MouseDown neither adds rows nor
        /// starts a drag.
        /// </summary>
        private void ckbShowCheckbox_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.tagTree.CheckBoxes = true;
        }

        private void ckbShowCheckbox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.tagTree.CheckBoxes = false;
        }

        /// <summary>
        /// Adds rows for all checked nodes in one batch. _pending is cleared only after the batch
        /// is in _tags, and the checks are then removed.
        /// </summary>
        private void btnCreateTag_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            List<TreeNode> nodes = GetCheckedNodes(this.tagTree);

            if (nodes == null)
                return;

            foreach (TreeNode node in nodes)
            {
                List<TagIntegrationOpcUaItem> list = GetItemList(node);
                if (list == null)
                    continue;

                foreach (var item in list)
                {
                    this._tags.Add(item);
                }
            }

            this._pending.Clear();
            this.uncheck_all();
        }

        /// <summary>
        /// Returns an empty list, never null, for a null node, the placeholder, or a rejected name.
        /// Folder nodes (icons 0 and 1) are browsed first if needed and then searched recursively.
        /// Variable nodes (icon 2) become one row, or one row per array element. Nodes with any
        /// other icon give nothing.
        /// </summary>
        private List<TagIntegrationOpcUaItem> GetItemList(TreeNode treeNode)
        {
            List<TagIntegrationOpcUaItem> items = new List<TagIntegrationOpcUaItem>();

            if ((treeNode == null) || (this._tags == null))
            {
                return items;
            }
            string itemId = treeNode.Tag?.ToString().Trim();
            string tagName = treeNode.Text.Trim();

            if ((itemId == "fake"))
            {
                return items;
            }

            // This check runs before the branch on node kind, so a node whose name resolves to
            // null gives no rows, even if it is a folder.
            tagName = this.NameToValidTag(tagName, itemId);
            if (tagName == null)
            {
                return items;
            }

            // The name is made valid only after the uniqueness check, so that check saw the raw
            // node text.
            tagName = this.ConvertStringIntoValidTagName(tagName);

            if (treeNode.ImageIndex == 1 || treeNode.ImageIndex == 0)
            {
                if (treeNode.Nodes.Count == 1)
                {
                    if (treeNode.Nodes[0].Tag != null)
                    {
                        if (treeNode.Nodes[0].Tag.ToString() == "fake")
                        {
                            // Browses an unexpanded folder on demand so its real children are
                            // included.
                            this.RefineTreeNode(treeNode);
                        }
                    }
                }

                foreach (TreeNode item in treeNode.Nodes)
                {
                    items.AddRange(GetItemList(item));
                }
            }
            else
            if (treeNode.ImageIndex == 2 && !string.IsNullOrEmpty(itemId))
            {
                int elementCount = 0;

                string type;
                // An id containing '[' comes from an element node made by RefineReference. Its
                // type is read from the base node id before the suffix.
                if (itemId.Contains('['))
                {
                    int j = itemId.IndexOf('[');
                    type = this.GetOpcUaNodeDatatype(itemId.Substring(0, j), out elementCount);
                    // The tag already names a single element, so elementCount is forced to 1 and exactly one
                    // row is made, keeping itemId with its "[n]" suffix.
                    elementCount = 1;
                }
                else
                {
                    type = this.GetOpcUaNodeDatatype(itemId, out elementCount);
                }
                string folder = this.GetFolder(treeNode);
                // A count above 0 means the value is an array. Its type name, e.g. "Int32[]", is
                // cut to "Int32" so GetTypeNameByItem can map it.
                if (elementCount > 0)
                {
                    type = type.Replace("[]","");
                    for (int j = 0; j < elementCount; j++)
                    {
                        // For itemId "ns=2;s=Arr" and elementCount = 3, the items are "ns=2;s=Arr[0]" to "[2]",
                        // and the names are "Arr_0_" to "Arr_2_".
                        string elementItemId = itemId.EndsWith(']') ? itemId : itemId + "[" + j.ToString() + "]";
                        string elementTagName = tagName.EndsWith('_') ? tagName : tagName + "_" + j.ToString() + "_";

                        // Each element name goes through the same check: an element already in the
                        // grid or batch is skipped, and a name clash gets a numbered suffix.
                        elementTagName = this.NameToValidTag(elementTagName, elementItemId);

                        if (elementTagName != null)
                        {
                            TagIntegrationOpcUaItem elementTagItem = new TagIntegrationOpcUaItem(elementTagName, GetTypeNameByItem(type), elementItemId, type, folder);
                            items.Add(elementTagItem);
                            this._pending.Add(elementTagItem);
                        }
                    }
                }
                else
                {
                    // Covers scalar values and nodes that could not be read. An empty type maps to
                    // "Integer" in GetTypeNameByItem.
                    TagIntegrationOpcUaItem tagItem = new TagIntegrationOpcUaItem(tagName, GetTypeNameByItem(type), itemId, type, folder);
                    items.Add(tagItem);
                    this._pending.Add(tagItem);
                }
            }

            return items;
        }

        /// <summary>
        /// Returns null for an empty name, and when the name is taken case-insensitively and the item
        /// is already in the grid or the rows being built, so the same item is not added twice. A taken name with a new
        /// item gets a numbered suffix.
        /// </summary>
        private string NameToValidTag(string tagName, string itemId)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                return null;
            }

            if (this._tags == null)
            {
                return tagName;
            }

            // The name lookup ignores case. Only when the name is taken does the item decide
            // whether the row is dropped or renamed.
            TagIntegrationOpcUaItem TR = this.AllTags().FirstOrDefault(p => p.TagName.ToUpper() == tagName.ToUpper());

            if (TR == null)
            {
                return tagName;
            }

            TR = this.AllTags().FirstOrDefault(p => p.Item == itemId);

            if (TR != null)
            {
                return null;
            }

            return this.GetUniqueTagName(tagName);
        }

        /// <summary>
        /// Tries "Speed", then "Speed_1", then "Speed_2", and so on, until no grid or batch row has
        /// that exact name.
        /// </summary>
        private string GetUniqueTagName(string tagName)
        {
            int i = 1;
            string candidate = tagName;

            while (this.AllTags().Any(p => p.TagName == candidate))
            {
                candidate = tagName + "_" + i.ToString();
                i++;
            }
            return candidate;
        }

        /// <summary>
        /// Grid rows plus the rows of the current batch, so both count when checking names and
        /// items.
        /// </summary>
        private IEnumerable<TagIntegrationOpcUaItem> AllTags()
        {
            return this._tags.Concat(this._pending);
        }

        private string ConvertStringIntoValidTagName(string itemname)
        {
            return TagManager.FixInvalidTagName(itemname, '_');
        }

        /// <summary>
        /// Joins the node texts from below "Server UA" down to this node with the platform
        /// directory separator. For example, "Temp" under "Objects" gives "Objects\Temp" on
        /// Windows. A node directly under the root returns only its own text.
        /// </summary>
        private string GetFolder(System.Windows.Forms.TreeNode treeNode)
        {
            if ((treeNode == null))
            {
                return "";
            }

            if ((treeNode.Parent != null))
            {
                if (!(treeNode.Parent.Text == "Server UA"))
                {
                    return this.GetFolder(treeNode.Parent) + System.IO.Path.DirectorySeparatorChar + treeNode.Text;
                }
            }

            return treeNode.Text;
        }

        /// <summary>
        /// Reads the node and returns the runtime type name of its value, setting the element count
        /// when the value is an array. It returns "" with a count of 0 when there is no id, no
        /// client, no result, or a null value.
        /// </summary>
        private string GetOpcUaNodeDatatype(string itemId, out int _numberOfArrayElements)
        {
            DataValue[] dataValues;
            Array arrayClass;

            _numberOfArrayElements = 0;

            if (string.IsNullOrEmpty(itemId))
            {
                return "";
            }

            if (this.uaClient == null)
            {
                return "";
            }

            dataValues = this.uaClient.Read(NodeId.TryParse(itemId));
            if ((dataValues == null) || (dataValues.Length == 0))
            {
                return "";
            }

            DataValue c = dataValues[0];
            if ((c != null))
            {
                if ((c.Value != null))
                {
                    arrayClass = c.Value as Array;
                    if ((arrayClass != null))
                    {
                        _numberOfArrayElements = arrayClass.Length;
                    }

                    return c.Value.GetType().Name;
                }
            }

            return "";
        }

        /// <summary>
        /// Maps a runtime type name to a tag type, e.g. "Single" to "Double". Any name not listed,
        /// including "", gives "Integer".
        /// </summary>
        private string GetTypeNameByItem(string typeName)
        {
            switch (typeName)
            {
                case "Int64":
                case "UInt16":
                case "Int16":
                case "Int32":
                case "UInt32":
                case "UInt64":
                case "Byte":
                case "SByte":
                    return "Integer";
                case "Double":
                case "Single":
                    return "Double";
                case "DateTime":
                    return "DateTime";
                case "Boolean":
                    return "Boolean";
                case "String":
                    return "String";
            }

            return "Integer";
        }

        /// <summary>
        /// Each row's delete button carries its row item in Tag. Only that row is removed.
        /// </summary>
        private void btnDeleteSelected_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Button k = sender as Button;
            if ((k != null))
            {
                TagIntegrationOpcUaItem o = k.Tag as TagIntegrationOpcUaItem;
                if ((o != null))
                {
                    this._tags.Remove(o);
                }
            }
        }

        private void btnDeleteSelectedRows_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BtnDeleteSelectedRows();
        }

        /// <summary>
        /// Delete in the grid removes the selected rows. Any other key is ignored.
        /// </summary>
        private void dataGrid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != Key.Delete)
                return;

            BtnDeleteSelectedRows();
        }

        /// <summary>
        /// The selection is copied first because removing rows from _tags changes SelectedItems,
        /// which would otherwise change while being looped over.
        /// </summary>
        private void BtnDeleteSelectedRows()
        {
            List<TagIntegrationOpcUaItem> items = new List<TagIntegrationOpcUaItem>();

            foreach (var x in this.dgItems.SelectedItems)
            {
                items.Add((TagIntegrationOpcUaItem)x);
            }

            foreach (TagIntegrationOpcUaItem z in items)
            {
                this._tags.Remove(z);
            }
        }

        /// <summary>
        /// The delete button is enabled only while at least one row is selected.
        /// </summary>
        private void dgItems_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.btnDeleteSelected.IsEnabled = this.dgItems.SelectedItems.Count > 0;

        }

        /// <summary>
        /// Works only when tree check boxes are hidden. A double click adds the node's rows
        /// straight away. Any other press starts a drag that dgItems_Drop accepts.
        /// </summary>
        private void tvItems_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TreeView treeView = sender as TreeView;
            if (treeView == null)
            {
                return;
            }

            TreeNode nodeUnderMouse = treeView.GetNodeAt(e.X, e.Y);
            if (nodeUnderMouse == null)
            {
                return;
            }

            if (this.ckbShowCheckbox.IsChecked != false)
            {
                return;
            }

            if (e.Clicks == 2)
            {
                List<TagIntegrationOpcUaItem> items = GetItemList(nodeUnderMouse);
                if (items == null)
                {
                    return;
                }

                foreach (var y in items)
                {
                    this._tags.Add(y);
                }
                this._pending.Clear();
                return;
            }

            // The "TreeNode" format name must match the one dgItems_Drop looks for.
            System.Windows.DataObject dragData = new System.Windows.DataObject("TreeNode", nodeUnderMouse);
            treeView.DoDragDrop(dragData, System.Windows.Forms.DragDropEffects.Move);
        }

        /// <summary>
        /// Accepts only data in the "TreeNode" format put there by tvItems_MouseDown. The dropped
        /// node is turned into rows and added as one batch.
        /// </summary>
        private void dgItems_Drop(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent("TreeNode") == false)
            {
                return;
            }

            TreeNode treeNode = e.Data.GetData("TreeNode") as TreeNode;
            if (treeNode == null)
            {
                return;
            }

            List<TagIntegrationOpcUaItem> items = GetItemList(treeNode);

            if (items == null)
                return;

            foreach (var item in items)
            {
                this._tags.Add(item);
            }
            this._pending.Clear();
        }

        /// <summary>
        /// Returns true when the license allows the current row count. Otherwise it warns the user:
        /// answering No returns false and keeps the dialog open, while Yes goes on.
        /// </summary>
        public bool ConfigurateTags()
        {
            if (LicenseInfo.CanCreateNewTag(this.Tags.Count))
                return true;

            if (CustomMessageBox.Show(StringTable.TagIntegrationDlg_TagLimitWarning, StringTable.TagIntegrationDlg_TagLimitTitle,
                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) == System.Windows.MessageBoxResult.No)
                return false;

            return true;
        }

        /// <summary>
        /// The tag type comes from the runtime tag of that name, unless there is none or it is a
        /// dummy tag, in which case it is "Integer". The variable type comes from the value read in
        /// FillOpcUaInfo, and the folder is left empty.
        /// </summary>
        private TagIntegrationOpcUaItem? DTDataSet2TagItem(TagsListItem listItem, string variableType)
        {
            string tagType = "Integer";
            if ((listItem == null))
            {
                return null;
            }

            if (string.IsNullOrEmpty(listItem.Tag))
            {
                return null;
            }

            ITag? d_tag = TagManager.GetRuntimeTagFromTagName(listItem.Tag) as ITag;
            if (d_tag != null)
            {
                if (!TagManager.IsDummyTag(d_tag))
                {
                    tagType = d_tag.StringType;
                }
            }

            return new TagIntegrationOpcUaItem(listItem.Tag, tagType, listItem.Item, variableType, "");
        }

        /// <summary>
        /// The dialog closes with a true result only if the tag limit check passes.
        /// </summary>
        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!this.ConfigurateTags())
            {
                return;
            }

            this.DialogResult = true;
            this.CloseDialog();
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.CloseDialog();
        }

        /// <summary>
        /// Disconnects only when still connected, then drops the client and clears the stored
        /// credentials before closing.
        /// </summary>
        private void CloseDialog()
        {
            if (this.uaClient != null)
            {
                if (this.uaClient.IsConnected())
                {
                    this.uaClient.Disconnect();
                }
                this.uaClient = null;
            }

            this._username = null;
            this._password = null;
            this._securityMode = null;
            this._securityPolicy = null;

            this.Close();
        }
    }
}
