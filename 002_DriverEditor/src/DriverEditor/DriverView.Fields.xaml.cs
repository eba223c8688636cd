/*
 * Builds the driver editing view. For route-type documents the constructor reads the document's
 * JSON description, uses its flags to show or hide parts of the form, and fills the tag grid with
 * columns from the JSON plus two fixed text columns. The constructor then sets up the grid, wires
 * document, property and grid events, and builds an undo/redo history over a list of the view's
 * objects. The combo box handler stored during setup is kept in a field, so the same delegate can
 * later be detached from column templates. Combo box selections are traced up to their grid row
 * and forwarded with a column position.
 */
using ConfigSuite.Internationalization;
using Editors;
using Editors.Controls;
using Kernel;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using Memento;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using WPFHelpers;
using WPFHelpers.Collections;
using WPFHelpers.Json;
using DriverEditor.Objects.Properties;
using WPFHelpers.Controls;

namespace DriverEditor
{
    public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        private PHIObservableCollectionWpf<IDriverItem> driverItems = new PHIObservableCollectionWpf<IDriverItem>();

        private List<IDriverItem> pendingItems = new List<IDriverItem>();

        private List<int> rowIndexes = new List<int>();

        private List<IDriverItem> RemovedItems = new List<IDriverItem>();

        private List<IDriverItem> AddedItems = new List<IDriverItem>();

        private Dictionary<string, TagManager> managersToSave = new Dictionary<string, TagManager>();

        private Dictionary<DriverDocumentProperty, List<PasswordBox>> passwordBoxesByProperty =
            new Dictionary<DriverDocumentProperty, List<PasswordBox>>();

        private List<ITypeString> tagsToUpdateView = new List<ITypeString>();

        private Dictionary<int, StackPanel> mainPanels = new Dictionary<int, StackPanel>();

        private Dictionary<int, StackPanel> panelsByKey = new Dictionary<int, StackPanel>();

        private string driverItemName = string.Empty;

        private Dictionary<IDriverItem, Editors.Controls.TagsListErrorItem> errorItems =
            new Dictionary<IDriverItem, Editors.Controls.TagsListErrorItem>();

        /// <summary>
        /// List handed to the undo/redo history; the constructor fills it with the view's main
        /// objects.
        /// </summary>
        private ArrayList gridItems;

        private UndoRedoHistory<ArrayList> undoRedoHistory;

        /// <summary>
        /// Same delegate instance that is given to the JSON column builder;
        /// RemoveHandlerFrameworkElementFactory can only detach it if it is this exact reference.
        /// </summary>
        private SelectionChangedEventHandler selectionChangedHandler;

        private List<string> errorMessages;

        private List<TagsGridColumnDisabledValues> disabledColumnValues;

        /// <summary>
        /// Set from the JSON during construction; together with isReadOnly it decides whether the
        /// assembly resolver is attached.
        /// </summary>
        private bool isInitialized;

        private bool isReadOnly;

        /// <summary>
        /// When true, the write group box and the read-only-on-screen checkbox are hidden.
        /// </summary>
        private bool isRefreshing;

        public DriverView(DriverDocument doc)
        {
            Document = doc;
            // A document with no file on disk is forced to the route type, so a new document
            // always goes through the JSON setup below.
            if (!File.Exists(doc.Path))
            {
                doc.Type = DriverTypes.Routes;
            }

            ViewUpdater.RegisterUpdateOpenedViewGridEvent(RemoveItemsByTag);

            InitializeComponent();

            if (m_oDocument.Type == DriverTypes.Routes)
            {
                gbInfo.Visibility = m_oDocument.IsDriverDevice ? Visibility.Visible : Visibility.Collapsed;

                var jsons = JsonHelper.GetJsonDoc(m_oDocument.FullName);
                if (jsons != null)
                {
                    isInitialized = JsonHelper.CheckTagIntegration(jsons);
                    isReadOnly = JsonHelper.CheckTagIntegrationOffline(jsons);
                    if (isInitialized || isReadOnly)
                    {
                        // Attached only when one of the two flags is set; the default load context
                        // calls it only after its own probing fails.
                        AssemblyLoadContext.Default.Resolving += ResolveAssembly;
                    }

                    isRefreshing = JsonHelper.CheckReadWriteGrouped(jsons);
                    if (isRefreshing)
                    {
                        gbWrite.Visibility = Visibility.Collapsed;
                    }

                    if (isRefreshing || JsonHelper.HideReadOnlyOnScreen(jsons))
                    {
                        ckReadOnlyOnScreen.Visibility = Visibility.Collapsed;
                        // Hiding the checkbox also clears the document value, so a hidden option
                        // cannot stay switched on.
                        m_oDocument.ReadOnlyOnScreen = false;
                    }

                    if (!Kernel.Helpers.Drivers.JsonHelper.CheckStatus(jsons))
                    {
                        tbStatus.Visibility = Visibility.Collapsed;
                        tpStatus.Visibility = Visibility.Collapsed;
                    }

                    disabledColumnValues = JsonHelper.GetDisabledItems(jsons);
                    LoadConfiguration(jsons);

                    #region Inicializate GridView

                    // Stored before the column builder runs, so every combo box column created
                    // from the JSON uses this one delegate.
                    selectionChangedHandler = OnComboBoxSelectionChanged;
                    if (errorMessages == null)
                    {
                        errorMessages = new List<string>();
                    }

                    // driverItemName and errorMessages are passed by ref, so the helper may
                    // replace them as well as fill them.
                    var columnDefinitions = WPFHelpers.Json.JsonHelperWpf.GetItemsProperties(jsons, ref driverItemName, ref errorMessages, selectionChangedHandler);

                    foreach (var columnDefinition in columnDefinitions)
                    {
                        gridTags.Columns.Add(columnDefinition);
                    }

                    // Runs after the JSON columns are added, so "Div" and "Add" are always the
                    // last two columns.
                    AddGridColumns();

                    #endregion
                }
            }

            // Runs for every document type, whether or not the JSON branch above was taken.
            InitializeGrid(Document.FullNameDocument);

            m_oDocument.RegisterOnPropertyChanging(OnDocumentPropertyChanging);
            PreviewMouseDown += ActivateParentDock;

            // The grid may be null; its edit events and its history entry are then both skipped.
            var dataOfflevel = GetGrid();
            if (dataOfflevel != null)
            {
                dataOfflevel.SelectedCellsChanged += OnSelectedCellsChanged;
                dataOfflevel.BeginningEdit += OnBeginningEdit;
                dataOfflevel.CellEditEnding += OnCellEditEnding;
            }

            RegisterRefreshEvent(RefreshDocument);
            TagManager.RegisterOnTagManagerReloaded(RefreshLater);
            m_oDocument.RegisterFillViewEvent(LoadDocumentGrid);

            if (!doc.ShowPort)
            {
                btnHelp.Visibility = Visibility.Visible;
            }

            // When this flag is false, the refresh checkbox and the address label get alternate
            // localized texts.
            if (!doc.IsNotABSiemensGE)
            {
                ckbRefreshTime.Content = StringTable.Driver_Data_Changed;
                tbIp.Text = StringTable.Driver_RoutePath;
            }

            // Every document property gets both a changing and a changed handler, so edits can be
            // seen before and after they apply.
            foreach (var prop in m_oDocument.PropsDocument)
            {
                prop.RegisterOnPropertyChanging(OnItemPropertyChanging);
                prop.RegisterOnPropertyChanged(OnItemPropertyChanged);
            }

            #region History List

            gridItems = new ArrayList();
            // The history is built over gridItems, which then holds three entries, or four when
            // the grid exists.
            undoRedoHistory = new UndoRedoHistory<ArrayList>(gridItems);
            gridItems.Add(BControl);
            gridItems.Add(Document);
            gridItems.Add(Items);
            if (dataOfflevel != null)
            {
                gridItems.Add(dataOfflevel);
            }

            #endregion
        }
        
        /// <summary>
        /// Loads custom assembly resolver for driver documents, as
        /// we need to be able to have different versions of a DLL
        /// loaded in one instance of the application.
        /// </summary>
        /// <param name="context">Default Assembly Resolver</param>
        /// <param name="assemblyName">Assembly Name</param>
        /// <returns>Loaded Assembly</returns>
        private Assembly ResolveAssembly(AssemblyLoadContext context, AssemblyName assemblyName)
        {
            // Probes only the install folder, using the simple name plus ".dll"; the requested
            // version is not checked.
            var assemblyPath = Path.Combine(Kernel.Helpers.Paths.InstallPath, assemblyName.Name + ".dll");
            if (File.Exists(assemblyPath))
            {
                return context.LoadFromAssemblyPath(assemblyPath);
            }

            // Returning null tells the load context this handler could not resolve the name, so
            // the load goes on failing normally.
            return null;
        }

        private void AddGridColumns()
        {
            // Each call passes the current column count, so with five JSON columns "Div" gets 5
            // and "Add" gets 6.
            var columnDefinition = WPFHelpers.Json.JsonHelperWpf.CreateDatagridColumn(false, "Div", "textbox", null, "75", gridTags.Columns.Count, null, null, null);
            gridTags.Columns.Add(columnDefinition);
            columnDefinition = WPFHelpers.Json.JsonHelperWpf.CreateDatagridColumn(false, "Add", "textbox", null, "75", gridTags.Columns.Count, null, null, null);
            gridTags.Columns.Add(columnDefinition);
        }

        /// <summary>
        /// Unregister Selection Changed event from Combobox/Dropdown items.
        /// </summary>
        /// <param name="factory">item to unregister into</param>
        public void RemoveHandlerFrameworkElementFactory(System.Windows.FrameworkElementFactory factory)
        {
            // A null factory, or a factory for any type other than ComboBox, is left unchanged.
            if (factory != null)
            {
                if (factory.Type == typeof(System.Windows.Controls.ComboBox))
                {
                    if (selectionChangedHandler != null)
                    {
                        factory.RemoveHandler(Selector.SelectionChangedEvent, selectionChangedHandler);
                    }
                }
            }
        }

        private void OnComboBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox comboBox = sender as System.Windows.Controls.ComboBox;
            System.Windows.DependencyObject itemParent = sender as System.Windows.DependencyObject;
            // Senders that are not visual elements are ignored.
            if (itemParent == null) return;
            // Climbs the visual tree until it reaches the row holding the combo box, or runs out
            // of parents.
            while (itemParent != null && !(itemParent is System.Windows.Controls.DataGridRow))
            {
                itemParent = System.Windows.Media.VisualTreeHelper.GetParent(itemParent);
            }

            System.Windows.Controls.DataGridRow dataGridRow = itemParent as System.Windows.Controls.DataGridRow;
            // Combo boxes that are not inside a grid row are ignored.
            if (dataGridRow == null) return;
            if (comboBox != null && comboBox.SelectedItem != null)
            {
                if (comboBox.Tag == null) return;
                int index;
                // The combo box Tag must parse as an integer column position. Tag "3" is forwarded
                // as 4; a missing or non-numeric Tag stops here.
                if (!int.TryParse(comboBox.Tag.ToString(), out index)) return;
                // The last argument is true when no item was deselected, i.e. the first selection.
                // The row item may be null if it is not a TagsGridDriverItem.
                this.UpdateComboboxItemsEventAsync(comboBox.SelectedItem.ToString(), dataGridRow, dataGridRow.Item as TagsGridDriverItem, index + 1, e.RemovedItems.Count == 0);
            }
        }
    }
}
