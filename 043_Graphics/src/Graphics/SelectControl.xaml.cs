/*
 * Dialog window that lets the user pick a control type to place on a graphics document: either a
 * built-in WPF or Windows Forms class, or a user control from a dll imported into the project. On
 * construction the imported dll paths from the project settings are listed. Once the list loads, a
 * BackgroundWorker scans the WPF and Windows Forms framework assemblies and filters their types
 * through the lowercased whitelist built by Controls() and the supertypes GNetControl supports;
 * each hit is added on the UI thread. Import and delete keep the list, the ImportedNetControls
 * setting and the copies in the local control folder in step. Select or a double-click resolves
 * the chosen entry to an Assembly and Type, stores them with two flags in public properties, and
 * closes the window.
 */
using Microsoft.Win32;
using Graphics.Objects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;


namespace Graphics
{
    /// <summary>
    /// Interaction logic for SelectControl.xaml
    /// </summary>
    public partial class SelectControl : System.Windows.Window
    {
        /// <summary>
        /// Editor view that opened the window; button3_Click searches its unsaved document for uses
        /// of a library before that library is deleted.
        /// </summary>
        public GView view;
        /// <summary>
        /// Backs IsDefault. It is registered without metadata, so its value starts as false until
        /// set.
        /// </summary>
        public static readonly DependencyProperty IsDefaultUserProperty = DependencyProperty.Register("IsDefault", typeof(bool), typeof(SelectControl));

        /// <summary>
        /// Full names of the built-in types the background scan accepted. It is filled from the
        /// worker thread in GetValuesFromAssembly, and listBox1_SelectionChanged compares item
        /// names against it to tell built-in entries from imported ones.
        /// </summary>
        private List<string> defaultControlNames = new List<string>();
        /// <summary>
        /// Lowercased whitelist of full type names, filled by Controls(); a framework type is
        /// listed only if its lowercased full name appears here.
        /// </summary>
        private List<string> supportedControlNames = new List<string>();

        private Assembly _selectedAssembly;
        private Type _selectedType;

        private bool _dialog;

        private bool _selectedIsBrowseable;

        public SelectControl(GView _view)
        {
            view = _view;

            InitializeComponent();
            // Makes this window the binding source for the button panel, so bindings there resolve
            // against this window's properties such as IsDefault.
            ListButtonsStackPanel.DataContext = this;

            IsDefault = false;

            WPFHelpers.ConfigurationHelper.SetWindowImage(this, "Suite");
            // Must run before the list loads, because the scan started from listBox1_Loaded checks
            // every framework type against supportedControlNames.
            Controls();

            // Imported libraries are listed first, as browseable entries. The setting may hold
            // paths relative to the project (written by button2_Click) or absolute ones (written
            // by deleteIcon), so relative entries are resolved to absolute here. deleteIcon later
            // removes an entry by comparing against this absolute Path.
            foreach (string path in ConfigSuite.ProjectSettings.ProjectSettingsHandler.ImportedNetControls)
            {
                NetControlItem item = new NetControlItem();
                string p = path;
                if (!Path.IsPathRooted(path))
                    p = Kernel.Helpers.Paths.GetPathAbsolutFromProjectPath(path, "");
                item.Path = p;

                // The bare file name, such as Charts.dll, is what CheckDuplicate and the in-use
                // check in button3_Click match against.
                item.Name = Path.GetFileName(item.Path);
                item.IsBrowseable = true;

                listBox1.Items.Add(item);
            }
        }
        #region UI Methoden
        /// <summary>
        /// Currently selected item is an imported library
        /// </summary>
        public bool IsDefault
        {
            get { return (bool)GetValue(IsDefaultUserProperty); }
            set
            {
                SetValue(IsDefaultUserProperty, value);
            }
        }
        /// <summary>
        /// Starts the searching thread for unreferenced controls
        /// </summary>
        private void GetControls()
        {
            // The worker reports each found type through ProgressChanged, which BackgroundWorker
            // raises on the thread that called RunWorkerAsync, so listBox1 is only touched from
            // the UI thread. The list stays hidden behind the progress indicator until
            // RunWorkerCompleted swaps them back.
            BackgroundWorker bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
            bw.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
            bw.RunWorkerAsync();
            this.listBox1.Visibility = System.Windows.Visibility.Collapsed;
            this.progress.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Searching thread, which iterates all assemblies and checks against default and supported names
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Type[] types;
            //limit the amount of assemlies
            List<Assembly> ass = new List<Assembly>() { typeof(System.Windows.FrameworkElement).Assembly, typeof(System.Windows.Forms.Control).Assembly };

            BackgroundWorker bw = sender as BackgroundWorker;
            // Only the two framework assemblies that define FrameworkElement and the Windows Forms
            // Control are scanned. Each accepted type travels as a two-element array holding its
            // full name and its assembly location.
            foreach (Assembly ass2 in ass)
            {
                types = ass2.GetTypes();
                foreach (Type t in types)
                {
                    object[] result = GetValuesFromAssembly(t);
                    if (result == null)
                        continue;

                    // The percentage argument is unused; the result array is passed as UserState.
                    bw.ReportProgress(0, result);
                }
            }
            return;
        }
        /// <summary>
        /// Adds a found control to the list, unless an equal entry is already listed
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">holds the values of the found type</param>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            NetControlItem item = new NetControlItem();
            object[] result = e.UserState as object[];
            // Anything other than an array of at least two elements is ignored.
            if (result == null || result.Length <= 1)
                return;

            // The crossed order is intentional in use: the Assembly property receives the full
            // type name and Type receives the dll path. button1_Click reads them back in the same
            // order.
            item.Assembly = result[0].ToString();
            item.Type = result[1].ToString();
            item.IsBrowseable = false;

            // Imported (browseable) entries are skipped in this check. A built-in entry with the
            // same type name blocks the add, and so does any built-in entry whose Assembly is
            // null. As a result, a repeated scan does not duplicate entries.
            bool add = true;
            foreach (NetControlItem existing in listBox1.Items)
            {
                if (existing.IsBrowseable)
                    continue;
                if (existing.Assembly == null || existing.Assembly.ToString() == item.Assembly.ToString())
                {
                    add = false;
                    break;
                }
            }
            if (add)
                listBox1.Items.Add(item);
        }
        /// <summary>
        /// Shows the sorted list after the search has finished
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.progress.Visibility = System.Windows.Visibility.Collapsed;
            this.listBox1.Visibility = System.Windows.Visibility.Visible;
            // Existing sort descriptions are cleared first, so running the scan again does not
            // stack a second sort key on the view.
            listBox1.Items.SortDescriptions.Clear();
            listBox1.Items.SortDescriptions.Add(new SortDescription("Header", ListSortDirection.Ascending));
        }
        /// <summary>
        /// Gets the relevant values of a single type in an assembly
        /// </summary>
        /// <param name="t">search type</param>
        /// <returns>array with the type name plus the path of the dll that defines the type</returns>
        private object[] GetValuesFromAssembly(Type t)
        {
            // Nulls, interfaces, structs and abstract classes are rejected first, since only
            // concrete classes can be instantiated later.
            if (t == null || !t.IsClass || t.IsAbstract)
                return null;

            // The namespace is checked by prefix: System.Windows.Controls.Primitives.Track passes,
            // for example, while System.Windows.Shapes.Ellipse does not.
            if (!t.FullName.StartsWith("System.Windows.Controls") && !t.FullName.StartsWith("System.Windows.Forms"))
                return null;

            bool found = false;

            // The type must derive, directly or further down, from at least one of the supertypes
            // GNetControl supports. IsSubclassOf is false for a supertype itself, so the
            // supertypes are never listed on their own account.
            foreach (Type superType in GNetControl.NetControlSupportedSuperTypes)
            {
                if (!t.IsSubclassOf(superType))
                    continue;
                found = true;
                break;
            }
            if (!found)
                return null;

            string fullname = t.FullName;
            // Only types named in supportedControlNames are kept in the result. The list is stored
            // lowercased and compared against the lowercased full name, so the casing of entries
            // like SPLITCONTAINER does not matter.
            if (!supportedControlNames.Contains(fullname.ToLower()))
                return null;

            // This layout, full name first and dll path second, is what
            // BackgroundWorker_ProgressChanged and button1_Click rely on.
            object[] result = new object[] { fullname, null };
            defaultControlNames.Add(fullname);
            // Every built-in entry points at the dll that defines its type.
            result[1] = t.GetTypeInfo().Assembly.Location;
            return result;
        }
        /// <summary>
        /// Only adds supported supertypes (UI those are)
        /// </summary>
        public void Controls()
        {
            // Clearing first makes a repeated call rebuild the whitelist instead of duplicating
            // its entries.
            if (supportedControlNames.Count > 0)
                supportedControlNames.Clear();

            // Being listed here is not enough on its own. A type must also pass the concreteness,
            // namespace and supertype checks in GetValuesFromAssembly before it reaches the list.
            foreach (string p in new List<string>()
    {
                "System.Windows.Controls.AccessText"
            ,"System.Windows.Controls.AdornedElementPlaceholder"
            ,"System.Windows.Controls.Border"
            ,"System.Windows.Controls.Canvas"
            ,"System.Windows.Controls.ComboBoxItem"
            ,"System.Windows.Controls.ContentControl"
            ,"System.Windows.Controls.ContentPresenter"
            ,"System.Windows.Controls.ContextMenu"
            ,"System.Windows.Controls.Control"
            ,"System.Windows.Controls.Decorator"
            ,"System.Windows.Controls.DockPanel"
            ,"System.Windows.Controls.Frame"
            ,"System.Windows.Controls.Grid"
            ,"System.Windows.Controls.GridViewRowPresenter"
            ,"System.Windows.Controls.GroupItem"
            ,"System.Windows.Controls.HeaderedContentControl"
            ,"System.Windows.Controls.HeaderedItemsControl"
            ,"System.Windows.Controls.Image"
            ,"System.Windows.Controls.InkCanvas"
            ,"System.Windows.Controls.InkPresenter"
            ,"System.Windows.Controls.ItemsControl"
            ,"System.Windows.Controls.ItemsPresenter"
            ,"System.Windows.Controls.Label"
            ,"System.Windows.Controls.ListboxItem"
            ,"System.Windows.Controls.ListViewItem"
            ,"System.Windows.Controls.MediaElement"
            ,"System.Windows.Controls.MenuItem"
            ,"System.Windows.Controls.Page"
            ,"System.Windows.Controls.Primitives.BulletDecorator"
            ,"System.Windows.Controls.Primitives.CalendarItem"
            ,"System.Windows.Controls.Primitives.DocumentPageView"
            ,"System.Windows.Controls.Primitives.Popup"
            ,"System.Windows.Controls.Primitives.StatusBarItem"
            ,"System.Windows.Controls.Primitives.TabPanel"
            ,"System.Windows.Controls.Primitives.TickBar"
            ,"System.Windows.Controls.Primitives.ToolBarOverflowPanel"
            ,"System.Windows.Controls.Primitives.ToolBarPanel"
            ,"System.Windows.Controls.Primitives.Track"
            ,"System.Windows.Controls.Primitives.UniformGrid"
            ,"System.Windows.Controls.Ribbon.Primitives.RibbonGroupsPanel"
            ,"System.Windows.Controls.ScrollContentPresenter"
            ,"System.Windows.Controls.StackPanel"
            ,"System.Windows.Controls.StickyNoteControl"
            ,"System.Windows.Controls.TextBlock"
            ,"System.Windows.Controls.ToolTip"
            ,"System.Windows.Controls.TreeViewItem"
            ,"System.Windows.Controls.UserControl"
            ,"System.Windows.Controls.ViewBox"
            ,"System.Windows.Controls.ViewPort3D"
            ,"System.Windows.Controls.VirtualizingStackPanel"
            ,"System.Windows.Controls.WebBrowser"
            ,"System.Windows.Controls.WrapPanel"
            ,"System.Windows.Forms.ContainerControl"
            ,"System.Windows.Forms.ContextMenuStrip"
            ,"System.Windows.Forms.Design.ComponentEditorForm"
            ,"System.Windows.Forms.Design.ComponentTray"
            ,"System.Windows.Forms.FlowLayoutPanel"
            ,"System.Windows.Forms.Form"
            ,"System.Windows.Forms.GroupBox"
            ,"System.Windows.Forms.Integration.ElementHost"
            ,"System.Windows.Forms.Integration.WindowsFormsHost"
            ,"System.Windows.Forms.Label"
            ,"System.Windows.Forms.LinkLabel"
            ,"System.Windows.Forms.Panel"
            ,"System.Windows.Forms.PictureBox"
            ,"System.Windows.Forms.PrintPreviewDialog"
            ,"System.Windows.Forms.ScrollableControl"
            ,"System.Windows.Forms.SPLITCONTAINER"
            ,"System.Windows.Forms.Splitter"
            ,"System.Windows.Forms.SplitterPanel"
            ,"System.Windows.Forms.TableLayoutPanel"
            ,"System.Windows.Forms.TabPage"
            ,"System.Windows.Forms.ThreadExceptionDialog"
            ,"System.Windows.Forms.ToolStripContentPanel"
            ,"System.Windows.Forms.ToolStripDropDown"
            ,"System.Windows.Forms.ToolStripDropDownMenu"
            ,"System.Windows.Forms.ToolStripOverflow"
            ,"System.Windows.Forms.TOOLSTRIPCONTAINER"
            ,"System.Windows.Forms.UserControl"
            ,"System.Windows.Forms.WebBrowser"
            ,"System.Windows.Forms.WebBrowserBase"
    })
                supportedControlNames.Add(p.ToLower());
        }
        /// <summary>
        /// Allows to double click a specific control in the list of supported controls
        /// </summary>
        /// <param name="sender">the double clicked element</param>
        /// <param name="e">unused</param>
        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only list items forward to the Select logic. The click is then handled exactly like
            // a press of the Select button, which works from listBox1.SelectedItem rather than
            // from the sender.
            if (sender is System.Windows.Controls.ListBoxItem)
                button1_Click(sender, e);
        }
        /// <summary>
        /// Removes a specific control from the import list and the ui
        /// </summary>
        /// <param name="sender">delete button</param>
        /// <param name="e">unused</param>
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            NetControlItem item = listBox1.SelectedItem as NetControlItem;

            if (item == null)
            {
                return;
            }

            // Every saved graphics document is turned into a full path from the graphics folder,
            // the document name and the editor's extension. Each is then loaded to find controls
            // that still reference the library.
            GEditor editor = new GEditor();
            IList<string> documents = editor.GetAllDocuments();
            for (int i = 0; i < documents.Count; i++)
                documents[i] = Kernel.Helpers.Paths.GraphicsPath + documents[i] + "." + editor.Extention;

            bool used = false;
            foreach (string file in documents)
            {
                Editors.IDocument document = editor.CreateDocument(file);
                if (((GDocument)document).Items.Count > 0)
                {
                    foreach (IGraphicObject graphicObject in ((GDocument)document).Items)
                    {
                        GNetControl control = graphicObject as GNetControl;
                        // A control counts as using the library when its PathBrowse ends with the
                        // entry's file name; for example, a PathBrowse ending in \Charts.dll
                        // matches an entry named Charts.dll.
                        if (control != null && control.PathBrowse != null && control.PathBrowse.EndsWith(item.Name))
                        {
                            used = true;
                            break;
                        }
                    }
                }
                // The search stops at the first document with a match, because one use is enough
                // to trigger the warning.
                if (used)
                    break;
            }

            // An open document with unsaved changes may hold controls that are not yet on disk, so
            // its in-memory items are checked as well.
            if (!used && view.Document.IsDirty)
            {
                foreach (IGraphicObject graphicObject in ((GDocument)view.Document).Items)
                {
                    GNetControl control = graphicObject as GNetControl;
                    if (control != null && control.PathBrowse != null && control.PathBrowse.EndsWith(item.Name))
                    {
                        used = true;
                        break;
                    }
                }
            }

            // A library still in use is deleted only after the user confirms the warning.
            // Answering No leaves the list, the setting and the file untouched.
            if (used)
            {
                if (WPFHelpers.Dialogs.CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.Delete_DLL, ConfigSuite.Internationalization.StringTable.Delete_DLLWarning, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) == System.Windows.MessageBoxResult.Yes)
                {
                    deleteIcon(item);
                }
                return;
            }
            deleteIcon(item);
        }
        /// <summary>
        /// Removes an imported library from the list, the project settings and the local folder
        /// </summary>
        /// <param name="item">the library to remove</param>
        private void deleteIcon(NetControlItem item)
        {
            listBox1.Items.Remove(item);

            // The setting is rewritten with every path made absolute, so the absolute item.Path
            // can be found by plain string comparison. List.Remove drops only the first equal
            // entry.
            List<string> paths = new List<string>();
            foreach (string path in ConfigSuite.ProjectSettings.ProjectSettingsHandler.ImportedNetControls)
            {
                if (!Path.IsPathRooted(path))
                    paths.Add(Kernel.Helpers.Paths.GetPathAbsolutFromProjectPath(path, ""));
                else
                    paths.Add(path);
            }
            paths.Remove(item.Path);
            ConfigSuite.ProjectSettings.ProjectSettingsHandler.ImportedNetControls = paths;

            // The removed entry was the imported selection, so the flag is reset.
            IsDefault = false;

            // A failed delete, for example of a file that is in use, is only logged as a warning;
            // by then the entry is already gone from the list and the setting.
            try
            {
                if (File.Exists(item.Path))
                    File.Delete(item.Path);
            }
            catch (System.Exception ex)
            {
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, ex);
            }
        }
        /// <summary>
        /// Imports a dll file to the imports list, adds it to the UI and makes a copy of it to the local folder
        /// </summary>
        /// <param name="sender">import button</param>
        /// <param name="e">unused</param>
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = "C:\\";
            dialog.Filter = "Dlls (*.dll)|*.dll";

            NetControlItem item = new NetControlItem();
            item.IsBrowseable = true;
            bool? result = dialog.ShowDialog();

            if (result.HasValue && result.Value)
            {
                // The local control folder is created on the first import.
                if (!System.IO.Directory.Exists(Kernel.Helpers.Paths.NetControlPath))
                    System.IO.Directory.CreateDirectory(Kernel.Helpers.Paths.NetControlPath);

                item.Name = System.IO.Path.GetFileName(dialog.FileName);
                item.Path = Kernel.Helpers.Paths.NetControlPath + @"\" + item.Name;

                // CheckDuplicate already scrolls to and selects a listed entry with the same file
                // name. show records whether such an entry exists, so that no second entry is
                // added below.
                bool show = CheckDuplicate(item.Name);
                if (File.Exists(item.Path))
                {
                    // A file with the same name already sits in the local folder. If it is
                    // byte-for-byte equal, nothing needs copying and the method ends here. A
                    // different file is overwritten only after the user agrees.
                    var existingBytes = File.ReadAllBytes(item.Path).ToList();
                    var newBytes = File.ReadAllBytes(dialog.FileName).ToList();

                    if (existingBytes.SequenceEqual(newBytes))
                    {
                        if (show)
                            listBox1.SelectedItem = item;
                        return;
                    }
                    if (WPFHelpers.Dialogs.CustomMessageBox.Show(string.Format(ConfigSuite.Internationalization.StringTable.GNetControl_ReplaceExistingLibrary, item.Name), ConfigSuite.Internationalization.StringTable.GNetControl_ReplaceExistingLibrary_Caption, System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.No)
                    {
                        if (show)
                            listBox1.SelectedItem = item;
                        return;
                    }
                }
                // Copying with overwrite keeps the local path the same. An already listed library
                // therefore needs nothing more than to stay selected.
                File.Copy(dialog.FileName, item.Path, true);
                if (show)
                {
                    listBox1.SelectedItem = item;
                    return;
                }
                listBox1.Items.Add(item);
                listBox1.ScrollIntoView(item);
                listBox1.SelectedItem = item;

                // All existing entries are rewritten relative to the project, then the new copy is
                // appended in the same form. The setting thus ends up relative, the reverse of
                // what deleteIcon stores.
                List<string> paths = new List<string>();
                foreach (string path in ConfigSuite.ProjectSettings.ProjectSettingsHandler.ImportedNetControls)
                {
                    if (Path.IsPathRooted(path))
                        paths.Add(Kernel.Helpers.Paths.GetPathRelativeFromProjectPath(path, true, ""));
                    else
                        paths.Add(path);
                }
                if (Path.IsPathRooted(item.Path))
                    paths.Add(Kernel.Helpers.Paths.GetPathRelativeFromProjectPath(item.Path, true, ""));
                else
                    paths.Add(item.Path);

                ConfigSuite.ProjectSettings.ProjectSettingsHandler.ImportedNetControls = paths;
            }
        }
        /// <summary>
        /// Selects an already listed library with the given file name
        /// </summary>
        /// <param name="name">file name of the library</param>
        /// <returns>true, if the library is already listed</returns>
        private bool CheckDuplicate(string name)
        {
            // Matching uses the exact file name, case included; the first match is scrolled into
            // view and selected.
            foreach (NetControlItem item in listBox1.Items)
            {
                if (item.Name != name)
                    continue;
                listBox1.ScrollIntoView(item);
                listBox1.SelectedItem = item;
                return true;
            }
            return false;
        }
        #endregion
        #region Globale Eigenschaften
        /// <summary>
        /// Currently selected dll
        /// </summary>
        public Assembly SelectedAssembly
        {
            get { return _selectedAssembly; }
            set
            {
                _selectedAssembly = value;
            }
        }
        /// <summary>
        /// Currently selected type
        /// </summary>
        public Type SelectedType
        {
            get { return _selectedType; }
            set
            {
                _selectedType = value;
            }
        }
        /// <summary>
        /// Set to false when the selected type is a window-like type
        /// </summary>
        public bool dialog
        {
            get { return _dialog; }
            set
            {
                _dialog = value;
            }
        }
        /// <summary>
        /// Currently selected type is browsable
        /// </summary>
        public bool SelectedIsBrowseable
        {
            get { return _selectedIsBrowseable; }
            set
            {
                _selectedIsBrowseable = value;
            }
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Select was pressed, dialog closes and does its job
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // dialog starts true on every Select press, and only a window-like built-in type
            // clears it below. A press with nothing selected closes the window and leaves
            // SelectedAssembly and SelectedType as they were.
            dialog = true;
            if (listBox1.SelectedIndex <= -1)
            {
                base.Close();
                return;
            }

            NetControlItem item = listBox1.SelectedItem as NetControlItem;
            // An entry that is not a NetControlItem leaves the window open.
            if (item == null)
                return;

            // Built-in types in this list are still loaded and returned, but the user sees a
            // notice and dialog is set to false.
            List<string> windowTypes = new List<string>();
            windowTypes.Add("System.Windows.Controls.Page");
            windowTypes.Add("System.Windows.Forms.ContextMenuStrip");
            windowTypes.Add("System.Windows.Forms.PrintPreviewDialog");
            windowTypes.Add("System.Windows.Forms.Splitter");
            windowTypes.Add("System.Windows.Forms.TabPage");
            windowTypes.Add("System.Windows.Forms.ToolStripDropDown");
            windowTypes.Add("System.Windows.Forms.ToolStripDropDownMenu");
            windowTypes.Add("System.Windows.Forms.Form");

            if (!item.IsBrowseable)
            {
                // These are read in the crossed order written by BackgroundWorker_ProgressChanged:
                // Type holds the dll location and Assembly holds the full type name.
                string path = item.Type.ToString();
                string typeName = item.Assembly.ToString();
                if (windowTypes.Contains(typeName))
                {
                    dialog = false;
                    WPFHelpers.Dialogs.CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.Notification_Constrols, "::" + ConfigSuite.Internationalization.StringTable.Notification + "::");
                }
                // The framework dll is loaded from its location. GetType returns null for an
                // unknown name, and that case is logged at the end of this method.
                SelectedAssembly = Assembly.LoadFrom(path);
                SelectedType = SelectedAssembly.GetType(typeName);
            }
            else
            {
                try
                {
                    //Erstellt ein Assemblyobjekt aus der DLL Datei
                    byte[] data = System.IO.File.ReadAllBytes(item.Path);
                    // Loading from the bytes rather than the path leaves the runtime no handle on
                    // the file. deleteIcon can therefore still delete the local copy, and
                    // button2_Click can still overwrite it.
                    SelectedAssembly = Assembly.Load(data);

                    // Libraries built for a framework whose major version is below 5 are refused
                    // with a message, and the window stays open. For example,
                    // .NETCoreApp,Version=v6.0 yields the text after Version=v, which is 6.0;
                    // cutting it at the first dot gives 6, which passes.
                    // .NETFramework,Version=v4.7.2 yields 4 and is refused. Without the attribute,
                    // the check is skipped.
                    TargetFrameworkAttribute framework = SelectedAssembly.GetCustomAttributes(true).OfType<TargetFrameworkAttribute>().FirstOrDefault();
                    if (framework != null)
                    {
                        string version = framework.FrameworkName;
                        version = version.Substring(version.IndexOf("Version=v") + 9);
                        version = version.Substring(0, version.IndexOf('.'));
                        int major;
                        if (int.TryParse(version, out major) && major < 5)
                        {
                            WPFHelpers.Dialogs.CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.NetControlError, "::" + ConfigSuite.Internationalization.StringTable.Notification + "::");
                            return;
                        }
                    }

                    // The first type deriving from the WPF or Windows Forms UserControl is chosen.
                    // The third test compares the direct base type by name and namespace instead
                    // of by type identity. A direct UserControl base therefore still counts when
                    // it resolves to a different Type object than the one this code references.
                    foreach (Type type in SelectedAssembly.GetTypes())
                    {
                        bool isUserControl = type.IsSubclassOf(typeof(System.Windows.Controls.UserControl))
                            || type.IsSubclassOf(typeof(System.Windows.Forms.UserControl))
                            || (type.BaseType != null
                                && type.BaseType.Name.Equals(typeof(System.Windows.Controls.UserControl).Name)
                                && (type.BaseType.Namespace.Equals(typeof(System.Windows.Controls.UserControl).Namespace)
                                    || type.BaseType.Namespace.Equals(typeof(System.Windows.Forms.UserControl).Namespace)));
                        if (!isUserControl)
                            continue;

                        // A candidate is accepted only if an instance can be created through its
                        // parameterless constructor. The instance is discarded, and a type that
                        // throws is skipped in favour of the next one.
                        try
                        {
                            Type candidate = SelectedAssembly.GetType(type.FullName);
                            SelectedAssembly.CreateInstance(candidate.FullName);
                            SelectedType = candidate;
                            break;
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // BadImageFormatException (the file is not a loadable .NET image) and
                    // ReflectionTypeLoadException (GetTypes could not load every type) get the
                    // generic bad-format message. Other errors are logged with their own message.
                    // After this Close, execution continues with the statements below the try
                    // block.
                    if (ex is System.BadImageFormatException || ex is ReflectionTypeLoadException)
                        Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ConfigSuite.Internationalization.StringTable.BadFormat);
                    else
                        Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, string.Format(ConfigSuite.Internationalization.StringTable.NetControl_Exception, ex.Message));
                    base.Close();
                }
            }

            // The outcome is left in SelectedAssembly, SelectedType, SelectedIsBrowseable and
            // dialog, which stay readable after the window closes. A null SelectedType is logged
            // as an invalid dll, but the window closes anyway.
            SelectedIsBrowseable = item.IsBrowseable;
            if (SelectedType == null)
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ConfigSuite.Internationalization.StringTable.NetControl_InvalidDll);
            base.Close();
        }
        /// <summary>
        /// Starts searching for controls once the list is loaded
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void listBox1_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again if the list re-enters the visual tree. A repeated scan still
            // adds no duplicates, thanks to the check in BackgroundWorker_ProgressChanged.
            GetControls();
        }

        /// <summary>
        /// Selection changed, marks whether the selected item is an imported library
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NetControlItem item = listBox1.SelectedItem as NetControlItem;

            if (item == null)
                return;
            else if (!string.IsNullOrEmpty(item.Name))
            {
                // Imported entries carry a dll file name such as Charts.dll, which does not match
                // the full type names in defaultControlNames, so they set IsDefault to true.
                // Entries with an empty name, or a name found there, set it to false.
                if (!defaultControlNames.Contains(item.Name))
                {
                    IsDefault = true;
                    return;
                }
            }
            IsDefault = false;
        }
        #endregion
    }
}
