/*
 * A WPF dialog lets the user browse graphic documents by template folder and pick one whose
 * contents are handed back to the caller through public fields. The constructor loads every
 * document through GEditor, drops the ones that cannot be used here, makes sure each has an icon,
 * builds the "System Templates" and "User Templates" tree roots, and lists the user Templates
 * folder. Selecting a tree node rebuilds a folder path from the node headers and calls
 * LoadDisplayRunTime. That method fills the list box either from a per-folder cache of .tplt files
 * (system) or by filtering the loaded documents (user). Choosing an item runs InstanciaGrafico,
 * which clones a system template into the project when needed, fills children, objTags, parentName
 * and includeBackground, then closes with DialogResult true.
 */
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers;
using WPFHelpers.Dialogs;
using ConfigSuite;

namespace Graphics.Dialogs
{
    /// <summary>
    /// Interaction logic for UserObjectsBrowser.xaml
    /// </summary>
    public partial class UserObjectsBrowser : Window, IDisposable
    {
        #region Properties

        /// <summary>
        /// Filled by InstanciaGrafico with clones of the chosen document's items, plus an optional
        /// background rectangle, for the caller to read after the dialog closes.
        /// </summary>
        public List<IGraphicObject> children = new List<IGraphicObject>();

        /// <summary>
        /// Keys are the chosen document's screen tag names, and every value is an empty string.
        /// </summary>
        public Dictionary<string, string> objTags = new Dictionary<string, string>();

        /// <summary>
        /// Name of the chosen document, prefixed with its subfolder relative to the project
        /// Templates folder when the selected tree node carries a folder path.
        /// </summary>
        public string parentName = "";

        /// <summary>
        /// Cache of system template documents keyed by folder path, so each folder's .tplt files
        /// are parsed only once per dialog instance.
        /// </summary>
        private Dictionary<string, List<GDocument>> DicDocumentsInFolders = new Dictionary<string, List<GDocument>>();

        /// <summary>
        /// Documents from the editor, trimmed in the constructor to GDocument instances allowed in
        /// this context; the user template view filters this list.
        /// </summary>
        private IList<IDocument> allDocuments;

        /// <summary>
        /// The one list instance bound to the list box; it is cleared and refilled on each folder
        /// load instead of being replaced.
        /// </summary>
        private List<IDocument> _currentDocumentsInFolder = new List<IDocument>();

        public GDocument selectedObject;

        public bool includeBackground;

        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// When isDashboard is true, documents flagged BlockInDashboards are left out as well as
        /// non-GDocument entries.
        /// </summary>
        public UserObjectsBrowser(bool isDashboard = false)
        {
            InitializeComponent();

            GEditor editor = new GEditor(true);
            allDocuments = editor.LoadAllDocuments();

            // A trailing backslash is added so that later concatenations such as path +
            // "Templates" form valid paths.
            string path = RuntimeConfiguration.Program.IsRemoteViewer ? Paths.RemoteProjectPath : Paths.ProjectPath;
            if (!path.EndsWith("\\"))
                path += "\\";

            for (int i = 0; i < allDocuments.Count; i++)
            {
                GDocument DocThatCanBeImported = allDocuments[i] as GDocument;

                if (DocThatCanBeImported == null || (isDashboard && DocThatCanBeImported.BlockInDashboards))
                {
                    // Decrementing i after RemoveAt keeps the next element from being skipped:
                    // removing index 2 of 5 sets i to 1, and the loop increment returns it to 2,
                    // which now holds the former index 3.
                    allDocuments.RemoveAt(i);
                    i--;
                    continue;
                }

                // The icon name is the document's full name with backslashes turned into dots, so
                // "Pumps\Valve" looks for "Pumps.Valve.png"; a missing icon is generated.
                if (!File.Exists(path + "UserObjectsIcons\\" + DocThatCanBeImported.FullNameDocument.Replace("\\", ".") + ".png"))
                    DocThatCanBeImported.SaveObjectIcon();
            }

            // At runtime only the user root is built; otherwise the system root is added first and
            // the user root second, and only the user root is marked selected.
            if (RuntimeConfiguration.Program.IsRuntime)
                AddTemplatesRunTime(false);
            else
            {
                AddTemplatesRunTime(true);
                AddTemplatesRunTime(false);
            }

            // The first listing shows user documents whose directory is exactly the project
            // Templates folder, written without a trailing separator to match
            // Path.GetDirectoryName output.
            LoadDisplayRunTime(path + "Templates", false);

            this.tvItems.Focus();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds one root node and a recursive child node for each subfolder of the matching
        /// templates folder. The Selected handler is attached before IsSelected is set, so
        /// selecting the user root runs tvb_Selected.
        /// </summary>
        private void AddTemplatesRunTime(bool isAdmin)
        {
            TreeViewItem item = new TreeViewItem();

            item.Header = isAdmin ? "System Templates" : "User Templates";
            item.Selected += new RoutedEventHandler(tvb_Selected);
            item.IsExpanded = true;

            tvItems.Items.Add(item);
            if (!isAdmin)
                item.IsSelected = true;

            string TemplatesPath;

            if (!isAdmin)
            {
                if (!RuntimeConfiguration.Program.IsRemoteViewer)
                    TemplatesPath = Paths.ProjectPath + @"Templates\";
                else
                    TemplatesPath = Paths.RemoteProjectPath + @"\Templates\";
            }
            else if (!RuntimeConfiguration.Program.IsRemoteViewer)
                TemplatesPath = Paths.InstallPath + @"\System Templates\";
            else
                TemplatesPath = Paths.RemoteProjectPath + @"\\System Templates\";

            // If the folder is missing, the root node stays in the tree with no children.
            if (!Directory.Exists(TemplatesPath))
                return;

            var directories = Directory.GetDirectories(TemplatesPath);

            for (int i = 0; i < directories.Length; i++)
                AddTreeviewItem(item, directories[i], isAdmin);
        }

        /// <summary>
        /// Each node's Header holds the folder name, DisplayMemberPath holds the full folder path
        /// rather than a binding path, and Tag holds isAdmin, which tvb_Selected reads back.
        /// </summary>
        private void AddTreeviewItem(TreeViewItem item, string path, bool isAdmin)
        {
            string parentPath;
            if (RuntimeConfiguration.Program.IsRemoteViewer)
                parentPath = Paths.RemoteProjectPath + @"\Templates\System Templates";
            else
                parentPath = Paths.ProjectPath + @"Templates\System Templates";

            // In the user tree, a "System Templates" folder inside the project Templates folder is
            // skipped together with its whole subtree.
            if (!isAdmin && path.StartsWith(parentPath))
                return;

            TreeViewItem newYItem = new TreeViewItem();
            newYItem.Header = Path.GetFileName(path);
            newYItem.DisplayMemberPath = path;
            newYItem.Tag = isAdmin;

            var directories = Directory.GetDirectories(path + "\\");

            for (int i = 0; i < directories.Length; i++)
                AddTreeviewItem(newYItem, directories[i], isAdmin);

            item.Items.Add(newYItem);
        }

        /// <summary>
        /// txt is a folder path. System folders load .tplt files through the cache; user folders
        /// filter allDocuments by exact parent directory, so documents in subfolders are not
        /// listed.
        /// </summary>
        private void LoadDisplayRunTime(string txt, bool isAdmin)
        {
            _currentDocumentsInFolder.Clear();

            if (isAdmin)
            {
                List<GDocument> ItemsInFolder;

                if (DicDocumentsInFolders == null)
                    DicDocumentsInFolders = new Dictionary<string, List<GDocument>>();

                // On a cache miss, each .tplt file is opened, and only documents that
                // CanOpenTemplate are kept; the result is stored even when it is empty.
                if (!DicDocumentsInFolders.TryGetValue(txt, out ItemsInFolder))
                {
                    ItemsInFolder = new List<GDocument>();
                    GEditor editor = new GEditor(true);
                    string[] fileEntries = Directory.GetFiles(txt);

                    for (int i = 0; i < fileEntries.Length; i++)
                    {
                        string filename = fileEntries[i];

                        if (!filename.EndsWith(".tplt"))
                            continue;

                        GDocument doc = editor.CreateDocument(filename) as GDocument;

                        if (doc != null && doc.CanOpenTemplate())
                            ItemsInFolder.Add(doc);
                    }

                    DicDocumentsInFolders.Add(txt, ItemsInFolder);
                }

                _currentDocumentsInFolder.AddRange(ItemsInFolder);
            }
            else if (allDocuments != null && allDocuments.Count > 0)
            {
                IEnumerator<IDocument> enumerator = allDocuments.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        // This cast holds because the constructor removed every entry that is not
                        // a GDocument.
                        GDocument doc = (GDocument)enumerator.Current;

                        if (Path.GetDirectoryName(doc.Path) == txt && doc.CanOpenTemplate())
                            _currentDocumentsInFolder.Add(doc);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }

            // _currentDocumentsInFolder is a plain List that raises no change notifications, so
            // Items.Refresh makes the list box read it again after it is refilled.
            WPFHelper.DoEvents();
            lbxObjects.ItemsSource = _currentDocumentsInFolder;
            lbxObjects.Items.Refresh();
        }

        /// <summary>
        /// Builds a path relative to the project folder by prefixing the headers of all ancestors.
        /// For example, selecting "Valves" under "Pumps" under "User Templates" gives "Valves",
        /// then "Pumps\Valves", then "Templates\Pumps\Valves" once the root header is rewritten.
        /// </summary>
        private void tvb_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = e.Source as TreeViewItem;

            if (item == null || item.Header == null)
                return;

            TreeViewItem itemParent = item.Parent as TreeViewItem;

            bool isAdmin;

            // Only nodes made by AddTreeviewItem carry a bool Tag; the root nodes have none and
            // are treated as user nodes.
            if (item.Tag == null)
                isAdmin = false;
            else
                isAdmin = item.Tag.ToString().ToLower() == "true";

            string rootTem = item.Header.ToString();

            while (itemParent != null)
            {
                string parentHeader = itemParent.Header.ToString() + "\\";
                itemParent = itemParent.Parent as TreeViewItem;

                // itemParent becomes null after stepping past the root, so parentHeader here is
                // the root's header; for user nodes it is mapped to the real folder name.
                if (!isAdmin && itemParent == null)
                    parentHeader = parentHeader.Replace("User Templates", "Templates");

                rootTem = rootTem.Insert(0, parentHeader);
            }

            string path;

            if (!RuntimeConfiguration.Program.IsRemoteViewer)
                path = Paths.ProjectPath;
            else
                path = Paths.RemoteProjectPath;

            if (!path.EndsWith("\\"))
                path += "\\";

            string parentPath = path + rootTem;

            // System paths get the project folder prefix swapped for the install folder. The user
            // root alone yields "User Templates", which maps to the Templates folder: "C:\P\User
            // Templates" becomes "C:\P\Templates".
            if (isAdmin || parentPath == Path.Combine(Paths.ProjectPath, "System Templates"))
                parentPath = parentPath.Replace(Paths.ProjectPath, Paths.InstallPath + "\\");
            else if (parentPath.EndsWith(Path.Combine(path, "User Templates")))
                parentPath = parentPath.Substring(0, parentPath.LastIndexOf("\\User Templates")) + "\\Templates";

            // If the folder does not exist, the list keeps its previous contents.
            if (Directory.Exists(parentPath))
                LoadDisplayRunTime(parentPath, isAdmin);

            WPFHelper.DoEvents();
        }

        private void lbx1_KeyDown(object sender, KeyEventArgs e)
        {
            if (lbxObjects.SelectedItem != null && e.Key == Key.Enter)
                InstanciaGrafico();
        }

        private void lbx1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            InstanciaGrafico();
        }

        private void CreateButton_Click(object sender, RoutedEventArgs e)
        {
            InstanciaGrafico();
        }

        /// <summary>
        /// Runs for Enter, double-click and the Create button, and does nothing unless a GDocument
        /// is selected.
        /// </summary>
        private void InstanciaGrafico()
        {
            if (lbxObjects.SelectedItem == null)
                return;

            GDocument selectedDocument = lbxObjects.SelectedItem as GDocument;

            if (selectedDocument == null)
                return;

            string path;

            if (!RuntimeConfiguration.Program.IsRemoteViewer)
                path = Paths.ProjectPath;
            else
                path = Paths.RemoteProjectPath;

            if (!path.EndsWith("\\"))
                path += "\\";

            // selectedObject keeps the original document even if selectedDocument is later
            // replaced by the project copy; the items cloned below come from selectedObject.
            selectedObject = lbxObjects.SelectedItem as GDocument;

            includeBackground = selectedObject.IncludeBackground;

            parentName = selectedObject.Name;

            // The node's folder path loses its project Templates prefix, so "...\Templates\Pumps"
            // with document "Valve" gives "Pumps\Valve".
            if (tvItems.SelectedItem != null && !string.IsNullOrEmpty((tvItems.SelectedItem as TreeViewItem).DisplayMemberPath))
                parentName = (tvItems.SelectedItem as TreeViewItem).DisplayMemberPath.Replace(path + "Templates\\", "").Replace("/", "\\") + "\\" + parentName;

            // Copies a system template and its image folder into the project under a progress
            // popup. Any exception is logged, the popup is closed in finally, and the selection
            // still goes ahead.
            if (selectedDocument.IsSystemTemplate)
                try
                {
                    WPFHelpers.Dialogs.ProgressBarPopup.Start(ConfigSuite.Internationalization.StringTable.SystemTemplate_Cloning, 0d, 0d, true);
                    FileInfo[] files;

                    string newSystemTemplateFolder, oldSystemTemplateFolder;

                    if (RuntimeConfiguration.Program.IsRemoteViewer)
                    {
                        newSystemTemplateFolder = Paths.RemoteTemplatePath;
                        oldSystemTemplateFolder = Paths.RemoteSystemTemplatePath;
                    }
                    else
                    {
                        newSystemTemplateFolder = Paths.TemplatesPath;
                        oldSystemTemplateFolder = Paths.SystemTemplatesInstallPath;
                    }

                    string originalFilePath = selectedDocument.Path;

                    // The project copy keeps the template's relative location by swapping the
                    // system folder prefix for the project templates folder.
                    string newFilePath = originalFilePath.Replace(oldSystemTemplateFolder, newSystemTemplateFolder);

                    string dirName = Path.GetDirectoryName(newFilePath);

                    string oldFolder = selectedDocument.GetSystemImagesTemplateInstallPath();

                    if (Directory.Exists(oldFolder))
                    {
                        string folder = oldFolder.Replace(Paths.SystemImagesInstallPath, Paths.SystemImagesPath);

                        if (!Directory.Exists(folder))
                            Directory.CreateDirectory(folder);

                        bool overrideFiles = true;

                        // AllDirectories plus the prefix Replace below recreates nested image
                        // folders under the project images folder. Existing files are overwritten,
                        // and a file that fails to copy is skipped without stopping the loop.
                        files = new DirectoryInfo(oldFolder).GetFiles("*.*", SearchOption.AllDirectories);

                        for (int i = 0; i < files.Length; i++)
                        {
                            FileInfo file = files[i];

                            try
                            {
                                File.Copy(file.FullName, file.FullName.Replace(oldFolder, folder), overrideFiles);
                            }
                            catch { }
                        }

                        GView.UpdateImageFolder(folder);
                    }

                    if (!Directory.Exists(dirName))
                        Directory.CreateDirectory(dirName);

                    // An existing project copy is kept untouched; only a fresh copy is opened, has
                    // its containers loaded and is saved.
                    if (!File.Exists(newFilePath))
                    {
                        File.Copy(selectedDocument.Path, newFilePath);

                        selectedDocument = new GEditor(true).CreateDocument(newFilePath) as GDocument;

                        if (selectedDocument != null)
                        {
                            selectedDocument.LoadAllContainers(false);
                            selectedDocument.Save();
                        }
                    }

                    // For system nodes the Templates prefix removal above does not match, so the
                    // install templates prefix is removed here instead.
                    if (parentName.StartsWith(Paths.SystemTemplatesInstallPath))
                        parentName = parentName.Substring(Paths.SystemTemplatesInstallPath.Length);
                }
                catch (Exception ex)
                {
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
                }
                finally
                {
                    WPFHelpers.Dialogs.ProgressBarPopup.Close();
                }

            // GViewElement items are excluded, and clones are added instead of the document's own
            // items.
            foreach (IGraphicObject child in selectedObject.Items)
                if (!(child is GViewElement))
                {
                    children.Add(child.Clone() as IGraphicObject);
                }

            if (selectedObject.IncludeBackground)
            {
                GRectangle pro = new GRectangle();
                // A WhiteSmoke background, compared by its string form, becomes a transparent
                // fill; the rectangle has a transparent stroke, takes the document's window size,
                // and is added after all other items.
                pro.Fill.SelectedBrush = ((selectedObject.Background).ToString() == System.Windows.Media.Brushes.WhiteSmoke.ToString()) ?
                                         System.Windows.Media.Brushes.Transparent : selectedObject.Background;
                pro.Stroke.SelectedBrush = System.Windows.Media.Brushes.Transparent;

                pro.Size._Width = selectedObject.WindowSize._Width;
                pro.Size._Height = selectedObject.WindowSize._Height;
                children.Add(pro as IGraphicObject);
            }

            foreach (var key in selectedObject.ScreenTags.Dic.Keys)
                objTags.Add(key, "");

            // DialogResult true tells the ShowDialog caller that a selection was made and the
            // public fields are filled.
            this.DialogResult = true;
            this.Close();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing releases selectedObject and sets the result fields to null, so callers must
        /// read children, objTags and parentName first. The disposed flag makes repeated calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                if (selectedObject != null)
                {
                    selectedObject.Dispose();
                    selectedObject = null;
                }

                parentName = null;
                children = null;
                objTags = null;
                allDocuments = null;
                _currentDocumentsInFolder = null;

                if (DicDocumentsInFolders != null)
                {
                    DicDocumentsInFolders.Clear();
                    DicDocumentsInFolders = null;
                }

                if (tvItems != null && tvItems.ItemsSource != null)
                    tvItems.ItemsSource = null;

                if (lbxObjects != null && lbxObjects.ItemsSource != null)
                    lbxObjects.ItemsSource = null;
            }

            disposed = true;
        }

        #endregion
    }
}
