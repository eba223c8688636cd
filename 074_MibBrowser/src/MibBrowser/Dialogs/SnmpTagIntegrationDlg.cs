/*
 * Lets the user build a list of SNMP tag rows and pick the tag document they belong to. The
 * constructor first turns the given driver items into rows for the grid. The user can then load a
 * MIB file into a WinForms tree and add nodes to the grid in three ways: check nodes and press
 * take, double-click a node, or drag it onto the grid. Every path goes through AddRecusive, which
 * expands a node into its leaf rows and skips names already in the shared tags collection. Rows
 * can be removed with a per-row button, with the delete-selected button or with the Delete key. On
 * OK the chosen document name is stored and the count of new tags is checked against the license
 * before the dialog closes with a true result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Kernel.Helpers.Drivers;
using Kernel.Helpers;
using WPFHelpers.Dialogs;
using MibSharp;
using WPFHelpers.Controls;
using System.Windows.Media.TextFormatting;
using TreeView = System.Windows.Forms.TreeView;
using TreeNode = System.Windows.Forms.TreeNode;
using TextBox = System.Windows.Controls.TextBox; 
using System.Collections.ObjectModel;
using Kernel.Tag;
using DataObject = System.Windows.DataObject;
using ListBox = System.Windows.Controls.ListBox;
using ConfigSuite.Internationalization;

namespace MibBrowser.Dialogs
{
    /// <summary>
    /// Interaction logic for SnmpTagIntegrationDlg.xaml
    /// </summary>
    public partial class SnmpTagIntegrationDlg : Window
    {
        #region Member
        /// <summary>
        /// The parsed MIB, created again each time a file is loaded and set to null in Cleanup.
        /// </summary>
        private MibSharp.Mib mib;
        /// <summary>
        /// Creates the collection on first read if it is still null; the constructor already
        /// assigns it, so it normally returns the same instance the grid is bound to.
        /// </summary>
        public ObservableCollection<TagIntegrationSnmpItem> Tags { get => tags ?? (tags = new ObservableCollection<TagIntegrationSnmpItem>()); }
        /// <summary>
        /// The one list behind the grid; AddRecusive also reads it to skip names that are already
        /// present.
        /// </summary>
        private ObservableCollection<TagIntegrationSnmpItem> tags;
        /// <summary>
        /// Set only in btnOk_Click, from the combo box selection; stays null until OK is pressed or
        /// if nothing is selected.
        /// </summary>
        public string TagDocument { get => tagDocument; }
        private string tagDocument;
        #endregion

        #region Constructor

        /*************************************************************************/
        /*                                                                       */
        /*                            Constructor                                */
        /*                                                                       */
        /*************************************************************************/
        public SnmpTagIntegrationDlg(List<IDriverItem> items)
        {
            // Must run first so that cbDocuments and dgItems exist before they are filled below.
            InitializeComponent();

            // Fills the document list before the rows are built, so a default document is already
            // selected when the dialog opens.
            FillComboBoxByAvailableDocuments();

            tags = new ObservableCollection<TagIntegrationSnmpItem>();

            // Each driver item becomes at most one row; GetTagItemFromTag returns null for items
            // without a tag name or with too few packed fields, and those are dropped.
            foreach (var item in items)
            {
                var tii = GetTagItemFromTag(item);

                if (tii != null)
                    tags.Add(tii);
            }

            // Binding to the ObservableCollection makes every later Add and Remove on tags show in
            // the grid at once.
            dgItems.ItemsSource = tags;
        }

        /*************************************************************************/
        /*                                                                       */
        /*                       FillComboBoxByAvailableDocuments                */
        /*                                                                       */
        /*************************************************************************/
        private void FillComboBoxByAvailableDocuments()
        {
            // Collects the key of every tag manager except the one named "SystemTags", compared
            // without regard to case.
            List<string> list = new List<string>();
            // Example: keys "Main" and "systemtags" give the list ["Main"], and "Main" is selected
            // by default.
            foreach (var item in TagManager.Managers)
                if (item.Key.ToUpper() != "SystemTags".ToUpper())
                    list.Add(item.Key);

            cbDocuments.ItemsSource = list;

            // When the list is empty, no item is selected, and ConfigurateTags later returns false
            // so OK cannot close the dialog.
            if (list.Count > 0)
            {
                cbDocuments.SelectedIndex = 0;
                return;
            }

            return;
        }


        #endregion
        #region GUI Eventhandler

        #region ckbShowCheckbox_Checked
        /*************************************************************************/
        /*                                                                       */
        /*                            ckbShowCheckbox_Checked                    */
        /*                                                                       */
        /*************************************************************************/
        private void ckbShowCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            // Switching on checkboxes also changes how the tree responds to the mouse:
            // tvMib_MouseDown ignores double-clicks and starts no drag while the box is checked.
            tvMib.CheckBoxes = true;
        }

        #endregion
        #region ckbShowCheckbox_Unchecked
        /*************************************************************************/
        /*                                                                       */
        /*                            ckbShowCheckbox_Unchecked                  */
        /*                                                                       */
        /*************************************************************************/
        private void ckbShowCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
            // With checkboxes off, double-click and drag become the ways to move nodes into the
            // grid.
            tvMib.CheckBoxes = false;
        }
        #endregion
        #region btnTakeSelected_Click
        /*************************************************************************/
        /*                                                                       */
        /*                            btnTakeSelected_Click                      */
        /*                                                                       */
        /*************************************************************************/
        private void btnTakeSelected_Click(object sender, RoutedEventArgs e)
        {
            // Walks the whole tree in pre-order, so a checked parent comes before any checked
            // child.
            List<TreeNode> list = GetCheckedNodes(tvMib);

            if (list == null)
                return;

            foreach (TreeNode item in list)
            {
                // Only MibNode entries can become rows; any other kind of tree node is skipped.
                MibNode node = item as MibNode;
                if (node == null)
                    continue;
                // Each node's rows are added to tags before the next checked node is handled.
                // Because of this, a checked child of a parent that was just taken matches an
                // existing name and gives an empty list.
                var ll = AddRecusive(node);
                if (ll == null)
                    continue;
                foreach (var l in ll)
                    tags.Add(l);
            }

            // Clears every checkbox so the same nodes are not taken again by the next click.
            UncheckAll();

            return;
        }
        #endregion

        #region GetCheckedNodes
        /*************************************************************************/
        /*                                                                       */
        /*                            GetCheckedNodes                            */
        /*                                                                       */
        /*************************************************************************/
        public List<TreeNode> GetCheckedNodes(TreeView treeView)
        {
            // Never returns null. An empty list means no nodes were checked.
            var checkedNodes = new List<TreeNode>();

            // Goes into every root so checked nodes at any depth are found.
            foreach (TreeNode node in treeView.Nodes)
            {
                GetCheckedNodesRecursive(node, checkedNodes);
            }

            return checkedNodes;
        }
        /*************************************************************************/
        /*                                                                       */
        /*                            GetCheckedNodesRecursive                   */
        /*                                                                       */
        /*************************************************************************/
        private void GetCheckedNodesRecursive(TreeNode node, List<TreeNode> checkedNodes)
        {
            // A checked node is added even if it has children; the caller expands it with
            // AddRecusive.
            if (node.Checked)
            {
                checkedNodes.Add(node);
            }

            // Children are visited whether or not the parent is checked, so a checked child under
            // an unchecked parent is still found.
            foreach (TreeNode childNode in node.Nodes)
            {
                GetCheckedNodesRecursive(childNode, checkedNodes);
            }
        }

        #endregion

        #region UncheckAll
        /*************************************************************************/
        /*                                                                       */
        /*                            UncheckAll                                 */
        /*                                                                       */
        /*************************************************************************/
        private void UncheckAll()
        {
            // Clears each root and then, through UncheckChildren, every node below it.
            foreach (TreeNode node in tvMib.Nodes)
            {
                node.Checked = false;
                UncheckChildren(node);
            }
        }
        /*************************************************************************/
        /*                                                                       */
        /*                            UncheckChildren                            */
        /*                                                                       */
        /*************************************************************************/
        private void UncheckChildren(TreeNode node)
        {
            // Recursive depth-first pass that clears the Checked flag on every descendant.
            if (node == null)
                return;

            foreach (TreeNode childNode in node.Nodes)
            {
                childNode.Checked = false;
                UncheckChildren(childNode);
            }
        }

        #endregion

        #region btnLoadMibFile_Click
        /*************************************************************************/
        /*                                                                       */
        /*                            btnLoadMibFile_Click                       */
        /*                                                                       */
        /*************************************************************************/
        private void btnLoadMibFile_Click(object sender, RoutedEventArgs e)
        {
            // The file chooser lists only .mib and .mi2 files and opens in the driver folder.
            var ofd = new OpenFileDialog();
            ofd.Filter = "MIB and MI2 files (*.mib, *.mi2)|*.mib;*.mi2";
            ofd.InitialDirectory = Paths.DriverPath;

            // ShowDialog returns a nullable bool; both null and false mean the user cancelled, and
            // the current tree is then left as it is.
            var answer = ofd.ShowDialog();

            if (!answer.HasValue)
                return;

            if (!answer.Value)
                return;

            string path = ofd.FileName;

            // Shows the chosen path to the user.
            tbMibFile.Text = path;
            // Clears the tree so nodes from a previously loaded file do not stay next to the new
            // ones.
            tvMib.Nodes.Clear();

            // The new Mib is given tvMib and then loads the chosen file; this replaces any earlier
            // Mib instance.
            mib = new MibSharp.Mib(tvMib);
            mib.LoadFile(path);

        }
        #endregion
        #region AddRecusive

        /*************************************************************************/
        /*                                                                       */
        /*                            AddRecusive                                */
        /*                                                                       */
        /*************************************************************************/
        private List<TagIntegrationSnmpItem> AddRecusive(MibNode node)
        {

            // Returns an empty list, never null, when the node is null, its name is already
            // present, or a subtree gives no leaves.
            List<TagIntegrationSnmpItem> list = new List<TagIntegrationSnmpItem>();

            if (node == null || tags == null)
                return list;

            // The tag name is the node text up to its first space. Example: "sysDescr (1)" gives
            // "sysDescr". Text without a space is used whole after trimming.
            string tagname = node.Text.Trim();
            int idx = tagname.IndexOf(' ');
            if (idx > 0)
            {
                tagname = tagname.Substring(0, idx);
            }

            // Compares names without regard to case. If this node's name is already in tags, the
            // whole subtree is skipped, children included.
            var tii = tags.FirstOrDefault(item => item.TagName.ToUpper() == tagname.ToUpper());
            if (tii != null)
                return list;



            // Inner nodes give no row of their own; their leaves are collected in tree order.
            if (node.Nodes.Count > 0)
            {
                foreach (MibNode n in node.Nodes)
                {
                    list.AddRange(AddRecusive(n));
                }

                return list;
            }
            else
            {

                // A leaf with no object type or no syntax gets an empty data type, and then an
                // empty variable type as well.
                string type = GetDatatype(node.SnmpObjType == null || node.SnmpObjType.Syntax == null ? "" : node.SnmpObjType.Syntax.Name);

                // Arguments are the name, the node's OID, the normalized data type, the variable
                // type derived from it, and the fixed version "v2".
                list.Add(new TagIntegrationSnmpItem(tagname, 
                    node.Oid, 
                    type, 
                   GetVarType(type), 
                    "v2"));

                return list;
            }
        }

        #region GetDatatype
        /*************************************************************************/
        /*                                                                       */
        /*                            GetDatatype                                */
        /*                                                                       */
        /*************************************************************************/
        string GetDatatype(string type)
        {
            // Maps MIB syntax names, compared without regard to case, to compact type names.
            // Example: "OCTET STRING" gives "OCTETSTRING" and "Gauge32" gives "GAUGE". Any other
            // name, such as "Counter32", is returned unchanged with its original case.
            if (string.IsNullOrEmpty(type))
                return "";
            if (type.ToUpper() == "OCTET STRING")
                type = "OCTETSTRING";

            // The checks run in sequence rather than as else-ifs, but a replaced value never
            // matches a later check, so at most one mapping applies.
            if (type.ToUpper() == "OBJECT IDENTIFIER")
                type = "OID";

            if (type.ToUpper() == "INTEGER")
                type = "INT";

            if (type.ToUpper() == "OCTET STRING HEX")
                type = "OCTETSTRINGHEX";

            if (type.ToUpper() == "OCTET STRINGHEX")
                type = "OCTETSTRINGHEX";

            if (type.ToUpper() == "GAUGE32")
                type = "GAUGE";

            if(type.ToUpper() == "IP ADDRESS")
                type = "IPADDRESS";

            return type;
        }
        #endregion
        #region GetVarType

        /*************************************************************************/
        /*                                                                       */
        /*                            GetVarType                                 */
        /*                                                                       */
        /*************************************************************************/
        private string GetVarType(string type)
        {
            // Sorts a normalized data type into "String" or "Integer". Only an empty input gives
            // an empty string.
            string upperType;

            if (string.IsNullOrEmpty(type))
                return "";

            // Uppercasing lets unchanged names from GetDatatype match here. Example: "Counter32"
            // becomes "COUNTER32", which gives "Integer".
            upperType = type.ToUpper();

            switch(upperType)
            {
                // Addresses, octet strings (plain and hex), opaque values and OIDs are all treated
                // as text.
                case "IPADDRESS": return "String";
                case "OCTETSTRING": return "String";
                case "OPAQUE":return "String";
                case "OID": return "String";
                case "OCTETSTRINGHEX": return "String";
                case "INT": return "Integer";
                case "UINT": return "Integer";
                case "GAUGE": return "Integer";
                case "TIMETICKS": return "Integer";
                case "COUNTER32": return "Integer";
                case "COUNTER64": return "Integer";
            }

            // Any type not listed falls back to "Integer". Example: a syntax such as
            // "DisplayString" ends up as an integer tag.
            return "Integer";

        }
        #endregion
        #endregion
        #region btnDeleteRow_Click
        /*************************************************************************/
        /*                                                                       */
        /*                            btnDeleteRow_Click                         */
        /*                                                                       */
        /*************************************************************************/
        private void btnDeleteRow_Click(object sender, RoutedEventArgs e)
        {
            // The row's delete button is expected to carry its row item in its Tag property; if it
            // does not, nothing is removed.
            var button = sender as Button;
            if (button == null)
                return;

            var item = button.Tag as TagIntegrationSnmpItem;
            if (item == null)
                return;

            tags.Remove(item);
        }
        #endregion
        #region btnDeleteSelected_Click
        /*************************************************************************/
        /*                                                                       */
        /*                            btnDeleteSelected_Click                    */
        /*                                                                       */
        /*************************************************************************/
        private void btnDeleteSelected_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedItems();
        }

        /*************************************************************************/
        /*                                                                       */
        /*                            dgItems_PreviewKeyDown                     */
        /*                                                                       */
        /*************************************************************************/
        private void dgItems_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only the Delete key removes rows. The event is not marked handled, so the grid still
            // receives the key.
            if (e.Key != Key.Delete)
                return;

            DeleteSelectedItems();
        }

        /*************************************************************************/
        /*                                                                       */
        /*                            DeleteSelectedItems                        */
        /*                                                                       */
        /*************************************************************************/
        private void DeleteSelectedItems()
        {
            // The selection is copied first because removing items from tags changes
            // dgItems.SelectedItems, and changing a collection while looping over it throws.
            List<TagIntegrationSnmpItem> list = new List<TagIntegrationSnmpItem>();

            foreach (var item in dgItems.SelectedItems)
            {
                // A direct cast: the grid is bound only to TagIntegrationSnmpItem objects, so
                // every selected row is one.
                list.Add((TagIntegrationSnmpItem)item);
            }

            foreach (var item in list)
            {
                tags.Remove(item);
            }

            return;
        }

        #endregion
        #region dgItems_SelectionChanged
        /*************************************************************************/
        /*                                                                       */
        /*                            dgItems_SelectionChanged                   */
        /*                                                                       */
        /*************************************************************************/
        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the delete-selected button enabled only while at least one row is selected.
            btnDeleteSelected.IsEnabled = dgItems.SelectedItems.Count > 0;
        }
        #endregion
        #region tvMib_MouseDown
        /*************************************************************************/
        /*                                                                       */
        /*                            tvMib_MouseDown                            */
        /*                                                                       */
        /*************************************************************************/
        private void tvMib_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {


            // This is a WinForms mouse handler, so positions come in WinForms coordinates and
            // GetNodeAt finds the node under the cursor.
            var treeView = sender as TreeView;
            if (treeView == null)
                return;

            var node = treeView.GetNodeAt(e.X, e.Y);
            if (node == null)
                return;

            var mibNode = node as MibNode;
            if (mibNode == null)
                return;

            // Checkbox mode is read once and used for both the double-click rule and the drag rule
            // below.
            bool? showCheckbox = ckbShowCheckbox.IsChecked;

            // A double-click in checkbox-off mode adds the node's leaves directly. In checkbox
            // mode it does nothing, so checking plus the take button is the only way to add nodes
            // there.
            if (e.Clicks == 2)
            {
                if (!showCheckbox.HasValue || showCheckbox.Value)
                    return;

                var l = AddRecusive(mibNode);
                if (l == null)
                    return;

                foreach (var ll in l)
                    tags.Add(ll);

                return;
            }

            // Any click other than a double-click shows the node title on its own line, followed
            // by its description.
            tbNodeInfo.Text = $"{mibNode.Text.Trim()}\n";

            // The description is split on CR and LF, blank lines are dropped, each line is
            // trimmed, and the lines are joined again with CRLF.
            tbNodeInfo.Text += string.Join("\r\n", mibNode.Description.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()));

            // The drag starts only when checkboxes are off, after the info text has been updated.
            if (!showCheckbox.HasValue || showCheckbox.Value)
                return;

            // The node is stored under the "TreeNode" format, which dgItems_Drop looks for.
            var data = new DataObject("TreeNode", node);
            treeView.DoDragDrop(data, System.Windows.Forms.DragDropEffects.Copy);
        }

        #endregion
        #region dgItems_Drop
        /*************************************************************************/
        /*                                                                       */
        /*                            dgItems_Drop                               */
        /*                                                                       */
        /*************************************************************************/
        private void dgItems_Drop(object sender, DragEventArgs e)
        {


            // Ignores drops that do not carry the "TreeNode" format set in tvMib_MouseDown.
            if (!e.Data.GetDataPresent("TreeNode"))
                return;

            var node = e.Data.GetData("TreeNode") as MibNode;

            if (node == null)
                return;

            // Uses the same expansion and name check as the other add paths, so dropping a node
            // that is already present adds nothing.
            var list = AddRecusive(node);
            if (list == null)
                return;

            foreach (var item in list)
                tags.Add(item);

        }
        #endregion // dgItems_Drop
        #region ConfigurateTags
        /*************************************************************************/
        /*                                                                       */
        /*                            ConfigurateTags                            */
        /*                                                                       */
        /*************************************************************************/
        public bool ConfigurateTags()
        {
            // With no document selected, returns false and OK leaves the dialog open.
            if (cbDocuments.SelectedItem == null)
                return false;

            // Fetches the manager of the selected document by name; it is used only to check
            // whether tag names already exist.
            TagManager mu = TagManager.GetManager(cbDocuments.SelectedItem.ToString(), false);

            int numberOfTags = 0;

            foreach (TagIntegrationSnmpItem tii in Tags)
            {
                // FillComm is called on every row, including rows whose names already exist and so
                // are not counted.
                tii.FillComm();

                // Only names not yet in the document count toward the license check. Example: five
                // rows of which two exist give a count of three.
                if (mu.CheckExists(tii.TagName))
                    continue;

                numberOfTags++;
            }

            // If the license does not allow that many new tags, the user is warned. Answering No
            // returns false; answering Yes goes on and returns true.
            if (!Kernel.ProjectInfo.LicenseInfo.CanCreateNewTag(numberOfTags))
            {
                if (WPFHelpers.Dialogs.CustomMessageBox.Show(StringTable.TagIntegrationDlg_TagLimitWarning, StringTable.TagIntegrationDlg_TagLimitTitle, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region btnOk_Click
        /*************************************************************************/
        /*                                                                       */
        /*                            btnOk_Click                                */
        /*                                                                       */
        /*************************************************************************/
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Stored before validation, so the field holds the selection even when ConfigurateTags
            // returns false.
            tagDocument = cbDocuments.SelectedItem?.ToString();

            // Validation can leave the dialog open, either with no document selected or after the
            // user declines the license warning.
            if (!ConfigurateTags())
                return;

            // Set before Cleanup so the caller sees a true result once the window is closed.
            DialogResult = true;

            Cleanup();
        }
        #endregion
        #endregion // GUI Eventhandler

        #region GetTagItemFromTag
        /*************************************************************************/
        /*                                                                       */
        /*                            GetTagItemFromTag                          */
        /*                                                                       */
        /*************************************************************************/
        private TagIntegrationSnmpItem? GetTagItemFromTag(IDriverItem item)
        {
            // Returns null when the item is null or has no tag name; the constructor drops such
            // items.
            if (item == null)
                return null;

            if (string.IsNullOrEmpty(item.Tag))
                return null;

            // The item string is split on '¨' and needs at least six fields. Field 1 is the
            // version, field 2 the OID path and field 5 the OID; the other fields are not read.
            string[] spl = item.Item.Split('¨');

            if (spl.Length <= 5)
                return null;

            string version = spl[1];
            string oidPath = spl[2];
            string oid = spl[5];

            // When no runtime tag with this name exists, or the one found is a dummy tag, the row
            // is given the type "Integer".
            ITag? actualTag = TagManager.GetRuntimeTagFromTagName(item.Tag) as ITag;

            if(actualTag == null)
                return new TagIntegrationSnmpItem(item.Tag, oid, oidPath, "Integer", version);

            if (TagManager.IsDummyTag(actualTag))
                return new TagIntegrationSnmpItem(item.Tag, oid, oidPath, "Integer", version);

            // Otherwise the row takes its type text from the runtime tag's StringType.
            var type = actualTag.StringType;



            return new TagIntegrationSnmpItem(item.Tag, oid, oidPath, type, version);
        }


        #endregion


        /*************************************************************************/
        /*                                                                       */
        /*                            bCancel_Click                              */
        /*                                                                       */
        /*************************************************************************/
        private void bCancel_Click(object sender, RoutedEventArgs e)
        {
            // A false result goes back to the caller, and neither TagDocument nor the tag check is
            // touched.
            DialogResult = false;

            Cleanup();
        }
        #region Cleanup
        /*************************************************************************/
        /*                                                                       */
        /*                            Cleanup                                    */
        /*                                                                       */
        /*************************************************************************/
        void Cleanup()
        {
            // Shared by OK and Cancel: closes the window and then drops the reference to the
            // loaded MIB.
            Close();
            mib = null;
        }
        #endregion
    }



}
