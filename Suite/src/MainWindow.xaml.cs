using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AvalonDock;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using OutputTabs;

namespace Suite
{
    /// <summary>
    /// The editor's main window: the view container of every editor. It creates the editors, lists
    /// their documents in the project tree, hosts their views in the DockingManager and routes the
    /// menu commands to the active view.
    /// </summary>
    public partial class MainWindow : Window, IViewContainer
    {
        /// <summary>
        /// The commands the views' MenuCommand handles, by menu (Undo, Redo and SaveAll are
        /// routed apart).
        /// </summary>
        private static readonly Dictionary<string, string[]> ViewCommands = new Dictionary<string, string[]>
        {
            { "Edit", new[] { "InsertTag", "RemoveTag", "InsertAlarm", "RemoveAlarm", "InsertEvent", "RemoveEvent",
                "InsertDriverItem", "RemoveDriverItem", "InsertOPCItem", "RemoveOPCItem", "InsertImage", "DeleteImage",
                "DeleteGroups", "TagIntegration" } },
            { "Import/Export", new[] { "Import", "Export", "ImportAlarm", "ExportAlarm", "ImportHistory", "ExportHistory",
                "ImportTrigger", "ExportTrigger", "ImportRecipe", "ExportRecipe", "ImportTunneling", "ExportTunneling" } },
            { "Reports", new[] { "InsertTable", "RemoveTable", "InsertChart", "RemoveChart", "InsertDataGrid", "RemoveDataGrid",
                "InsertReportImage", "RemoveReportImage", "SetBold", "SetItalic", "SetUnderline", "SetColor", "SetBullets",
                "SetNumbering", "ContinueRestartNumbering", "AlignLeft", "AlignCenter", "AlignRight" } },
            { "Graphics", new[] { "GraphicsInsertLabel", "GraphicsInsertButton", "GraphicsInsertEditBox", "GraphicsInsertTextBox",
                "GraphicsInsertCheckBox", "GraphicsInsertRadioButton", "GraphicsInsertComboBox", "GraphicsInsertListBox",
                "GraphicsInsertSlider", "GraphicsInsertDateTimePicker", "GraphicsInsertLine", "GraphicsInsertPolyLine",
                "GraphicsInsertPolygon", "GraphicsInsertRectangle", "GraphicsInsertEllipse", "GraphicsInsertBitmap",
                "GraphicsInsertSymbol", "GraphicsInsertSmartMessage", "GraphicsInsertUserObject", "GraphicsInsertGroupScreen",
                "GraphicsInsertGroupbox", "GraphicsInsertTab", "GraphicsInsertMenu", "GraphicsInsertDataGrid",
                "GraphicsInsertMatrixGrid", "GraphicsInsertMultiTagViewer", "GraphicsInsertAlarm", "GraphicsInsertTrend",
                "GraphicsInsertTrendScottPlot", "GraphicsInsertBarGraph", "GraphicsInsertPieGraph", "GraphicsInsertScatterGraph",
                "GraphicsInsertDashboard", "GraphicsInsertBrowser", "GraphicsInsertVideoPlayer", "GraphicsInsertNetControl",
                "GraphicsInsertObjGrouping", "GraphicsInsertObjUngrouping", "GraphicsDelete", "CopyExecuted",
                "DeselectGraphicsObjects", "AlignLefts", "AlignCenters", "AlignRights", "AlignTops", "AlignMiddles",
                "AlignBottoms", "MakeHorizontalSpacingEqual", "IncreaseHorizontalSpacing", "DecreaseHorizontalSpacing",
                "RemoveHorizontalSpacing", "MakeVerticalSpacingEqual", "IncreaseVerticalSpacing", "DecreaseVerticalSpacing",
                "RemoveVerticalSpacing", "MoveToFront", "MoveToBack", "MoveTopmost", "MoveBackmost", "ResizeWidth",
                "ResizeHeight", "ResizeWidthHeight" } }
        };

        private readonly List<IEditor> editors = new List<IEditor>();

        public event PropertyChangedEventHandler PropertyChanged;

        public MainWindow()
        {
            InitializeComponent();
            dockManager.MainDocumentPane = documentPane;
            // The editors' toolbars follow the active view through ActivateChanged.
            dockManager.ActiveContentChanged += (s, e) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ActiveView"));
            OutputWindow.HighLightErrorEvent += HighLightError;
            BuildWindow.HighLightErrorEvent += HighLightError;
            FindWindow.HighLightErrorEvent += HighLightError;
            // The log pane lists the runtime's messages and sends its logger settings to the runtime.
            logWindow.RegisterStaticEvents();
            LogWindow.RegisterUpdateRuntimeLoggerEvent(LoggerServiceClientHelper.UpdateRuntimeLogger);
            Closed += (s, e) =>
            {
                LogWindow.UnregisterUpdateRuntimeLoggerEvent(LoggerServiceClientHelper.UpdateRuntimeLogger);
                logWindow.UnregisterStaticEvents();
            };
            CreateEditors();
            // A project given: each editor sets up its folder (the tags editor its system tags and
            // a first tags document), then the project's tags and data types are loaded.
            if (!string.IsNullOrEmpty(Paths.Project))
            {
                foreach (IEditor editor in editors)
                    editor.InitializeFolder(editor.Path);
                TagManager.Init(false, true);
            }
            CreateMenu();
            CreateProjectTree();
            UpdateNumberOfTags();
        }

        private void CreateEditors()
        {
            editors.AddRange(new IEditor[]
            {
                new global::TagsEditor.TEditor(), new global::TagsEditor.TEditor(true), new global::TagsGroupEditor.TGroupEditor(), new global::AlarmsEditor.AEditor(),
                new global::HistoryEditor.HistEditor(), new global::EventsEditor.Events_Editor(), new global::DriverEditor.DriverEditor(),
                new global::DatabaseEditor.DBEditor(), new global::RecipeEditor.RecipeEditor(), new global::ScriptEditor.SEditor(),
                new global::RuleBasedSystemEditor.RBSEditor(), new global::TunnelingEditor.TunEditor(), new global::VXLEditor.VXL_Editor(),
                new global::OPCDAClientEditor.OPCDAEditor(), new global::OPCHDAClientEditor.OPCHDAEditor(),
                new global::OPCUAClientEditor.OPCUAEditor(), new global::FunctionLibrary.FunctionLibraryEditor(),
                new global::ZentaDex.PHIFunctionLibraryEditor(), new global::ImagesEditor.ImagesEditor(),
                new global::LanguageEditor.LanguageEditor(), new global::SymbolLibraryEditor.SymbolLibraryEditor()
            });
            editors.Add(new global::Graphics.GEditor());
            editors.Add(new global::ReportEditor.RepEditor());
            foreach (IEditor editor in editors)
            {
                editor.Container = this;
                if (editor is AbstractEditor abstractEditor)
                    abstractEditor.GetOpenedDocumentsEvent += extension => dockManager.GetDocumentsOpened(extension).Select(d => d.Path).ToList();
                // The communication editors are the servers a tag's communication may name.
                if (editor is ICommunicationEditor)
                    AbstractEditor.SupportedServers.Add(editor);
            }
        }

        private void CreateMenu()
        {
            MenuItem file = new MenuItem { Header = StringTable.Main_Menu_Title };
            // A save may write a new document or one under a new name: the tree lists them again.
            file.Items.Add(CommandItem(StringTable.Main_Menu_Save_Title, () => { ActiveView?.MenuCommand("Save"); RefreshProjectTree(); }));
            file.Items.Add(CommandItem(StringTable.Main_Menu_SaveAs_Title, () => { ActiveView?.MenuCommand("SaveAs"); RefreshProjectTree(); }));
            file.Items.Add(CommandItem(StringTable.Main_Menu_SaveAll_Title, () =>
            {
                foreach (IView view in dockManager.DockableContents.OfType<IView>().ToList())
                    view.MenuCommand("SaveAll");
                RefreshProjectTree();
            }));
            file.Items.Add(new Separator());
            file.Items.Add(CommandItem(StringTable.Main_Menu_Exit_Title, Close));
            mainMenu.Items.Add(file);

            MenuItem edit = new MenuItem { Header = "Edit" };
            edit.Items.Add(CommandItem("Undo", () => { if (ActiveView != null && ActiveView.UndoCount > 0) ActiveView.Undo(); }));
            edit.Items.Add(CommandItem("Redo", () => { if (ActiveView != null && ActiveView.RedoCount > 0) ActiveView.Redo(); }));
            mainMenu.Items.Add(edit);

            foreach (KeyValuePair<string, string[]> group in ViewCommands)
            {
                MenuItem menu = group.Key == "Edit" ? edit : new MenuItem { Header = group.Key };
                foreach (string cmd in group.Value)
                    menu.Items.Add(CommandItem(cmd, () => ActiveView?.MenuCommand(cmd)));
                if (menu != edit)
                    mainMenu.Items.Add(menu);
                // The report's font commands carry their value after a space.
                if (group.Key == "Reports")
                {
                    menu.Items.Add(ValueCommands("ChangeFontFamily", Fonts.SystemFontFamilies.Select(f => f.Source).OrderBy(f => f)));
                    menu.Items.Add(ValueCommands("ChangeFontSize", new[] { "8", "9", "10", "11", "12", "14", "16", "18", "20", "24", "28", "36", "48", "72" }));
                }
            }
        }

        private MenuItem ValueCommands(string cmd, IEnumerable<string> values)
        {
            MenuItem menu = new MenuItem { Header = cmd };
            foreach (string value in values)
                menu.Items.Add(CommandItem(value, () => ActiveView?.MenuCommand(cmd + " " + value)));
            return menu;
        }

        private static MenuItem CommandItem(string header, Action action)
        {
            MenuItem item = new MenuItem { Header = header };
            item.Click += (s, e) => action();
            return item;
        }

        /// <summary>
        /// One node per editor that asks for it, in the editors' order (First and Before ahead,
        /// After and Last behind), with the editor's documents under it. A double click on the
        /// node opens the view the editor gives for its folder: a new document with its default
        /// name.
        /// </summary>
        private void CreateProjectTree()
        {
            projectTree.Items.Clear();
            foreach (IEditor editor in editors.Where(e => e.IncludeInLogicalTree).OrderBy(e => TreeRank(e.getLogicalTreeOrder)))
            {
                TreeViewItem node = new TreeViewItem { Header = TreeHeader(editor.EditorIcon, editor.Name), Tag = editor };
                // Each item up the tree raises its own double click: the node acts only when it is the one selected.
                node.MouseDoubleClick += (s, e) => { if (node.IsSelected) OpenView(Paths.FormPath(editor.Path, string.Empty), editor); };
                FillProjectTreeNode(node);
                projectTree.Items.Add(node);
            }
        }

        /// <summary>
        /// Lists the documents of the node's editor under it, when the editor asks for them.
        /// </summary>
        private void FillProjectTreeNode(TreeViewItem node)
        {
            IEditor editor = (IEditor)node.Tag;
            node.Items.Clear();
            if (!editor.IncludeDocsInLogicalTree || !Directory.Exists(editor.Path))
                return;
            foreach (string file in Directory.GetFiles(editor.Path, "*." + editor.Extention, SearchOption.AllDirectories).OrderBy(f => f))
            {
                TreeViewItem doc = new TreeViewItem { Header = TreeHeader(editor.DocumentIcon, Path.GetFileNameWithoutExtension(file)), Tag = file };
                doc.MouseDoubleClick += (s, e) => { e.Handled = true; OpenView(file, editor); };
                node.Items.Add(doc);
            }
        }

        /// <summary>
        /// Lists the editors' documents again: a document saved or created since the tree was
        /// filled (by the File menu or by a view that says it saved) shows under its editor.
        /// </summary>
        private void RefreshProjectTree()
        {
            foreach (TreeViewItem node in projectTree.Items)
                FillProjectTreeNode(node);
        }

        /// <summary>
        /// The editors that keep documents without a view: the language editor (its
        /// LanguageViewFactory creates no views) and the rule based system's (its RBSViewFactory
        /// creates none). Their documents are written by their own code, and nothing opens them.
        /// </summary>
        private static bool HasViews(IEditor editor)
        {
            return !editor.IsLanguage && !(editor is global::RuleBasedSystemEditor.RBSEditor);
        }

        private static int TreeRank(ELogicalTreeOrder order)
        {
            switch (order)
            {
                case ELogicalTreeOrder.First: return 0;
                case ELogicalTreeOrder.Before: return 1;
                case ELogicalTreeOrder.After: return 3;
                case ELogicalTreeOrder.Last: return 4;
                default: return 2;
            }
        }

        private static object TreeHeader(object icon, string name)
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            if (icon is ImageSource image)
                header.Children.Add(new Image { Source = image, Width = 16, Height = 16, Margin = new Thickness(0, 0, 4, 0) });
            header.Children.Add(new TextBlock { Text = name });
            return header;
        }

        private void HighLightError(MessageData message)
        {
            HighlightObject(string.IsNullOrEmpty(message.m_sFilePath) ? message.m_sFile : message.m_sFilePath, message.m_Reference);
        }

        #region IViewContainer

        public IView ActiveView
        {
            get { return dockManager.ActiveContent as IView; }
        }

        public void Add(IView view)
        {
            view.Saved += (s, e) => RefreshProjectTree();
            ManagedContent content = (ManagedContent)view;
            dockManager.DockableContents.Add((DockableContent)content);
            documentPane.Items.Add(content);
            Activate(view);
        }

        public void Activate(IView doc)
        {
            dockManager.SelectDocument((ManagedContent)doc);
        }

        public IView OpenView(string sPath)
        {
            string extension = Path.GetExtension(sPath).TrimStart('.');
            IEditor editor = editors.FirstOrDefault(e => string.Equals(e.Extention, extension, StringComparison.OrdinalIgnoreCase));
            return editor == null ? null : OpenView(sPath, editor);
        }

        public IView OpenView(string sPath, IEditor editor)
        {
            IView view = IsViewOpened(sPath);
            if (view != null)
            {
                Activate(view);
                return view;
            }
            if (!HasViews(editor))
                return null;
            view = editor.CreateView(sPath);
            if (view != null)
                Add(view);
            return view;
        }

        public bool DeleteViewDocument(string sPath)
        {
            IView view = IsViewOpened(sPath);
            if (view == null)
                return false;
            documentPane.Items.Remove(view);
            dockManager.DockableContents.Remove((DockableContent)view);
            view.Dispose();
            return true;
        }

        public IView IsViewOpened(string sPath)
        {
            return dockManager.isOpened(sPath);
        }

        /// <summary>
        /// Opens the document and shows the object; a view just opened shows it once it is ready.
        /// </summary>
        public void HighlightObject(string sPath, EditorReference objReference)
        {
            bool opened = IsViewOpened(sPath) != null;
            IView view = OpenView(sPath);
            if (view == null || objReference == null)
                return;
            if (opened)
                view.Highlight(objReference);
            else
                view.LateHighlight = objReference;
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            PropertyChanged -= handler;
        }

        /// <summary>
        /// Shows the project's tags against the engineering limit of the project settings.
        /// </summary>
        public void UpdateNumberOfTags()
        {
            numberOfTags.Text = string.Format("{0} / {1}", TagManager.findNumberOfTags(), ProjectSettingsHandler.EngineeringNumberOfTags);
        }

        public List<IView> GetChannelDriversOpened(string device)
        {
            return dockManager.GetChannelDriversOpened(device);
        }

        #endregion
    }
}
