/*
 * A WPF dialog that lets the user choose which public methods, properties and events of a
 * reflected control type stay in a GControlGAC configuration. The constructor first adds clones of
 * the entries already configured, marked selected, then appends an entry for each reflected member
 * not yet listed, and binds the three collections to their grids, sorted selected-first and then
 * by name. Clicking a cell toggles its row's selection, typing or double-clicking opens the cell's
 * TagPicker editor, Delete clears it, and a GLogic's code can be edited in a LogicDlg. On OK the
 * selected entries are compared with the configuration to set HasChanged, and callers read the
 * result through the GetSelected methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using WPFHelpers;
using Graphics.Dialogs.Controls;
using System.Runtime.Serialization;
using Graphics.Objects.Properties;

namespace Graphics.Dialogs
{
    /// <summary>
    /// Interaktionslogik für NetControlBrowser.xaml
    /// </summary>
    [DataContract(Name = "NetControlBrowser", Namespace = "Graphics.Dialogs")]
    public partial class NetControlBrowser : Window , INotifyPropertyChanged
    {

        #region Member

        /// <summary>
        /// Item sources of the three grids; they hold the objects returned by Clone for configured
        /// entries plus newly created entries for the remaining members, so edits land on these
        /// objects rather than on the lists of m_GControlConfig.
        /// </summary>
        ObservableCollection<MethodsConfiguration> m_MethodsConfiguration;
        ObservableCollection<PropertiesConfiguration> m_PropertiesConfiguration;
        ObservableCollection<EventsConfiguration> m_EventsConfiguration;

        /// <summary>
        /// Type whose members are reflected in the constructor and whose assembly name fills the
        /// info fields.
        /// </summary>
        private Type m_Type;

        /// <summary>
        /// Contains the GControl definiton
        /// </summary>
        private GControlGAC m_GControlConfig;

        string m_strName;
        string m_strNamespace;
        string m_strInfo;
        string m_strPublictoken;
        string m_strCulture;
        string m_strVersion;

        /// <summary>
        /// Only btnOK_Click writes this, and only ever sets it to true; it stays false after Cancel
        /// or when every selected entry IsEqual the configured entry at the same index.
        /// </summary>
        public bool HasChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// content and its three member lists must be non-null, since they are used without checks.
        /// </summary>
        public NetControlBrowser(Type controlType, GControlGAC content)
        {
            MethodInfo[] mia;
            PropertyInfo[] pia;
            EventInfo[] eia;

            

            m_GControlConfig = content;

            InitializeComponent();

            // Set window icon
            ConfigurationHelper.SetWindowImage(this, "Suite");

            m_Type = controlType;

            m_MethodsConfiguration = new ObservableCollection<MethodsConfiguration>();
            m_PropertiesConfiguration = new ObservableCollection<PropertiesConfiguration>();
            m_EventsConfiguration = new ObservableCollection<EventsConfiguration>();

            // Configured entries are added first and in the configuration's order, so the selected
            // entries lead each collection in that order, which the index-based comparison in
            // btnOK_Click relies on.
            m_GControlConfig.ControlMethods.ForEach(obj =>
            {
                var item = obj.Clone() as MethodsConfiguration;
                item.IsSelected = true;
                m_MethodsConfiguration.Add(item);
            });

            m_GControlConfig.ControlProperties.ForEach(obj =>
            {
                var item = obj.Clone() as PropertiesConfiguration;
                item.IsSelected = true;
                m_PropertiesConfiguration.Add(item);
            });

            m_GControlConfig.ControlEvents.ForEach(obj =>
            {
                var item = obj.Clone() as EventsConfiguration;
                item.IsSelected = true;
                m_EventsConfiguration.Add(item);
            });

            // Methods
            mia = m_Type.GetMethods();

            // IsSpecialName filters out property accessors, event add/remove methods and
            // operators, so only ordinary public methods are offered here; properties and events
            // get their own lists below.
            for (int i = 0; i < mia.Length; i++)
            {
                if (mia[i].IsPublic && !mia[i].IsSpecialName && !mia[i].IsConstructor)
                {
                    // A member whose MethodInfo already matches a configured entry by == is
                    // skipped, so it is never listed twice; new entries get the configuration's
                    // browseable flag and assembly path.
                    if (m_MethodsConfiguration.Count(obj => obj.MethodInfo == mia[i]) <= 0)
                    {
                        m_MethodsConfiguration.Add(new MethodsConfiguration(
                                                        m_Type, 
                                                        mia[i],
                                                        m_GControlConfig.IsBrowseable,
                                                        m_GControlConfig.AssemblyPath
                                                  )
                                                  );
                    }
                }

            }

            // Properties
            pia = m_Type.GetProperties();

            // GetProperties without binding flags returns public instance and static properties
            // only, and no further filter is applied.
            for (int i = 0; i < pia.Length; i++)                
            {
                if (m_PropertiesConfiguration.Count(obj => obj.PropertyInfo == pia[i]) <= 0)
                {
                    m_PropertiesConfiguration.Add(new PropertiesConfiguration(
                                                       m_Type,
                                                       pia[i],
                                                       m_GControlConfig.IsBrowseable,
                                                       m_GControlConfig.AssemblyPath
                                                 ));
                }

            }

            // Events
            eia = m_Type.GetEvents();

            // Same duplicate check as for methods, comparing EventInfo with ==.
            for (int i = 0; i < eia.Length; i++) 
            { 
                if (m_EventsConfiguration.Count(obj => obj.EventInfo == eia[i]) <= 0)
                {
                    m_EventsConfiguration.Add(new EventsConfiguration(
                                                    m_Type,
                                                    eia[i],
                                                    m_GControlConfig.IsBrowseable,
                                                    m_GControlConfig.AssemblyPath
                                              ));
                }

            }

            // The setters store the raw names; the getters of NameControl and Namespace add a
            // "Name=" or "Namespace=" prefix for display.
            NameControl = m_Type.Name;
            Namespace = m_Type.Namespace;

            if (m_Type.Assembly.FullName.Split(',').Length > 3)
            {
                Info = m_Type.Assembly.FullName.Split(',')[0]; 
                Version = m_Type.Assembly.FullName.Split(',')[1];
                Culture = m_Type.Assembly.FullName.Split(',')[2];
                PublicKeyToken = m_Type.Assembly.FullName.Split(',')[3];
            }

            // Sorting is applied to the grids' views, so IndexOf on the CollectionView yields the
            // sorted row position that DataGridHelper.GetCell expects.
            MethodsGrid.ItemsSource = m_MethodsConfiguration;
            
            // Sort properties
            MethodsGrid.Items.SortDescriptions.Add(new SortDescription("IsSelected", ListSortDirection.Descending));
            MethodsGrid.Items.SortDescriptions.Add(new SortDescription("MethodName", ListSortDirection.Ascending));

            PropertiesGrid.ItemsSource = m_PropertiesConfiguration;

            // Sort properties
            PropertiesGrid.Items.SortDescriptions.Add(new SortDescription("IsSelected", ListSortDirection.Descending));
            PropertiesGrid.Items.SortDescriptions.Add(new SortDescription("PropertyName", ListSortDirection.Ascending));

            EventsGrid.ItemsSource = m_EventsConfiguration;

            // Sort properties
            EventsGrid.Items.SortDescriptions.Add(new SortDescription("IsSelected", ListSortDirection.Descending));
            EventsGrid.Items.SortDescriptions.Add(new SortDescription("EventName", ListSortDirection.Ascending));

            // Only the methods and properties grids get the edit and key handlers; the events grid
            // relies on the mouse handlers alone.
            MethodsGrid.CellEditEnding += dg_CellEditEnding;
            PropertiesGrid.CellEditEnding += dg_CellEditEnding;
            MethodsGrid.BeginningEdit += dg_BeginningEdit;
            PropertiesGrid.BeginningEdit += dg_BeginningEdit;

            MethodsGrid.PreviewKeyDown += MethodsGrid_PreviewKeyDown;
            PropertiesGrid.PreviewKeyDown += MethodsGrid_PreviewKeyDown;
            
        }


        /// <summary>
        /// Keeps a TagPicker cell in edit mode while its editor reports an error for non-empty
        /// text; an empty error message or empty text lets the edit end normally.
        /// </summary>
        void dg_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {

            int columnIndex = (sender as DataGrid).Columns.IndexOf(e.Column);
            // Row index is taken from the sorted view, matching what GetCell uses.
            int rowIndex = ((sender as DataGrid).Items as System.Windows.Data.CollectionView).IndexOf(e.Row.Item);

            // get a reference to the cell in question
            DataGridCell dgCell = DataGridHelper.GetCell(sender as DataGrid, rowIndex, columnIndex);

            ContentPresenter z = dgCell.Content as ContentPresenter;
            if (z == null)
                return;

            var editorFrameWork = WPFHelpers.WPFHelper.FindVisualChild<Editors.Controls.TagPicker>(z);

            if (string.IsNullOrEmpty(editorFrameWork.ErrorMessage))
                return;

            if (string.IsNullOrEmpty(editorFrameWork.GetText()))
                return;

            // Cancelling the commit and setting IsEditing again keeps the invalid text in the
            // editor instead of leaving edit mode.
            e.Cancel = true;

            // finally put the cell in edit mode (note the use of the IsEditing property as well)
            dgCell.IsEditing = true;

            // Rebuilds the presenter so the editing template is shown again.
            z.ApplyTemplate();
            z.UpdateLayout();
        }

        /// <summary>
        /// Returns a <see langword="List" /> of <see cref="MethodsConfiguration"/> elements which are selected
        /// </summary>
        /// <returns>Returns a <see cref="Graphics.Dialogs.Controls.MethodsConfiguration"/></returns>
        public List<MethodsConfiguration> GetSelectedMethods()
        {
            // Builds a new list on each call, in collection order rather than grid sort order, so
            // repeated calls yield the same positions.
            return m_MethodsConfiguration.Where(config => config.IsSelected).ToList();
        }
        /// <summary>
        /// Returns a <see langword="List" /> of <see cref="PropertiesConfiguration"/> elements which are selected
        /// </summary>
        /// <returns>Returns a <see langword="List" /> of <see cref="Graphics.Dialogs.Controls.PropertiesConfiguration"/></returns>
        public List<PropertiesConfiguration> GetSelectedProperties()
        {
            return m_PropertiesConfiguration.Where(config => config.IsSelected).ToList();
        }
        /// <summary>
        /// Returns a <see langword="List" /> of <see cref="EventsConfiguration"/> elements which are selected
        /// </summary>
        /// <returns>Returns a <see langword="List" /> of <see cref="Graphics.Dialogs.Controls.EventsConfiguration"/></returns>
        public List<EventsConfiguration> GetSelectedEvents()
        {
            return m_EventsConfiguration.Where(config => config.IsSelected).ToList();
        }

        #endregion

        #region Properties

        public string NameControl 
        {
            // The "Name=" prefix is added on read; m_strName itself holds the bare type name.
            get { return "Name=" + m_strName; } 
            set { m_strName = value; OnPropertyChanged("NameControl"); } 
        }

        public string Namespace
        {
            get { return "Namespace=" + m_strNamespace; }
            set { m_strNamespace = value; OnPropertyChanged("Namespace"); }
        }
        
        public string Info
        {
            get { return m_strInfo; }
            set { m_strInfo = value; OnPropertyChanged("Info"); }
        }

        public string PublicKeyToken
        {
            get { return m_strPublictoken; }
            set { m_strPublictoken = value; OnPropertyChanged("PublicKeyToken"); }
        }

        public string Culture
        {
            get { return m_strCulture; }
            set { m_strCulture = value; OnPropertyChanged("Culture"); }
        }

        public string Version
        {
            get { return m_strVersion; }
            set { m_strVersion = value; OnPropertyChanged("Version"); }
        }
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged so bindings to the info properties refresh; nothing happens when
        /// no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string strArgName)
        {
            PropertyChangedEventArgs ev = new PropertyChangedEventArgs(strArgName);

            if (PropertyChanged != null) 
                PropertyChanged(this, ev);
        }

        #endregion

        /// <summary>
        /// Any difference in count marks a change; e.g. two configured methods and three selected
        /// ones set HasChanged without comparing entries. With equal counts each selected entry is
        /// compared with the configured entry at the same index.
        /// </summary>
        void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (m_GControlConfig.ControlMethods.Count != GetSelectedMethods().Count ||
                m_GControlConfig.ControlProperties.Count != GetSelectedProperties().Count ||
                m_GControlConfig.ControlEvents.Count != GetSelectedEvents().Count)
            {
                HasChanged = true;
            }
            else
            {
                // Methods
                for (int i = 0; i < m_GControlConfig.ControlMethods.Count; i++)
                {
                    if (!m_GControlConfig.ControlMethods[i].IsEqual(GetSelectedMethods()[i]))
                    {
                        HasChanged = true;
                        break;
                    }

                }

                // Properties
                if (!HasChanged)
                {
                    for (int i = 0; i < m_GControlConfig.ControlProperties.Count; i++)
                    {
                        if (!m_GControlConfig.ControlProperties[i].IsEqual(GetSelectedProperties()[i]))
                        {
                            HasChanged = true;
                            break;
                        }
                    }
                }

                // Events
                if (!HasChanged)
                {
                    for (int i = 0; i < m_GControlConfig.ControlEvents.Count; i++)
                    {
                        if (!m_GControlConfig.ControlEvents[i].IsEqual(GetSelectedEvents()[i]))
                        {
                            HasChanged = true;
                            break;
                        }

                    }
                }
            }

            // The dialog closes with a true result whether or not anything changed; callers check
            // HasChanged separately.
            this.DialogResult = true;
        }

        void btnCancel_Click(object sender, RoutedEventArgs e)
        {

            this.DialogResult = false;

        }


        /// <summary>
        /// The sender's Tag carries the GLogic; any other Tag makes GenerateLogic do nothing.
        /// Marking the event handled keeps the click from also reaching the grid.
        /// </summary>
        private void grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GLogic logic = (sender as FrameworkElement).Tag as GLogic;

            GenerateLogic(logic);

            e.Handled = true;
        }

        private void GenerateLogic(GLogic logic)
        {
            if (logic != null)
            {
                // Remembered so LogicDlg_Closed knows which logic object receives the edited code.
                selectetGLogic = logic;

                Editors.Dialogs.LogicDlg logicDlg = new Editors.Dialogs.LogicDlg(logic.FunctionName, true, false, false)
                {
                    SourceCode = logic.Code,
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };

                // The Closed handler is attached before ShowDialog, which blocks until the editor
                // is closed.
                logicDlg.Closed += LogicDlg_Closed;
                logicDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Set by GenerateLogic and read by LogicDlg_Closed; it keeps the last edited logic
        /// afterwards.
        /// </summary>
        private GLogic selectetGLogic = null;

        private void LogicDlg_Closed(object sender, EventArgs e)
        {
            if (selectetGLogic == null)
                return;

            var logicDlg = sender as Editors.Dialogs.LogicDlg;

            // Code is written back only when the editor reports a true result, so cancelling
            // leaves logic.Code as it was.
            if (logicDlg != null && logicDlg.m_bDialogResult == true)
                selectetGLogic.Code = logicDlg.SourceCode;
        }

        /// <summary>
        /// Toggles IsSelected of the row's configuration when an unselected cell is clicked;
        /// clicking a cell that is already selected changes nothing. The three type checks are
        /// exclusive, so at most one toggle runs.
        /// </summary>
        private void SelectDeselectGridData(object sender, MouseButtonEventArgs e)
        {


            DataGridCell dgCell = sender as DataGridCell;

            if (dgCell == null)
                return;

            if (dgCell.IsSelected == true)
                return;
            else
            {
                if (dgCell.DataContext is MethodsConfiguration)
                {
                    
                    var dc = dgCell.DataContext as MethodsConfiguration;
                    dc.IsSelected = !dc.IsSelected;
                }

                if (dgCell.DataContext is PropertiesConfiguration)
                {
                    
                    var dc = dgCell.DataContext as PropertiesConfiguration;
                    dc.IsSelected = !dc.IsSelected;
                }

                if (dgCell.DataContext is EventsConfiguration)
                {
                    var dc = dgCell.DataContext as EventsConfiguration;
                    dc.IsSelected = !dc.IsSelected;
                }

            }
        }

        /// <summary>
        /// Double-clicking opens the cell's editor through EditCell.
        /// </summary>
        private void DataGridCell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGridCell dgCell = sender as DataGridCell;

            if (dgCell == null)
                return;

            EditCell(dgCell);
        }

        /// <summary>
        /// Locates the cell by its sorted row position and the column's display index, then opens
        /// and focuses its editor; rows not found in the view (index -1) are ignored.
        /// </summary>
        void dg_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            DataGrid dg = (DataGrid)sender;
            DataGridCell dgCell;

            if (e.Row.Item == null)
                return;

            if ( (dg.Items as System.Windows.Data.CollectionView).IndexOf(e.Row.Item) > -1 )
            {
                dgCell = DataGridHelper.GetCell(dg, (dg.Items as System.Windows.Data.CollectionView).IndexOf(e.Row.Item), e.Column.DisplayIndex);

                if(dgCell == null)
                    return;

                EditCell(dgCell);
            }
        }

        /// <summary>
        /// Shared by the methods and properties grids to start typing into a cell or to clear
        /// cells.
        /// </summary>
        void MethodsGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGridCell dgCell = null;
            DataGrid dg = (DataGrid)sender;

            // Space returns before any other handling, so it never opens or clears an editor.
            if (e.Key == Key.Space)
                return;

            // By the order of the Key enumeration these ranges cover D0 to D9 and A to Z, the
            // numpad digits and operator keys, and the OEM punctuation keys, so printable input
            // opens the current cell's editor.
            if ((e.Key >= Key.D0 && e.Key <= Key.Z) ||
                (e.Key >= Key.NumPad0 && e.Key <= Key.Divide) ||
                (e.Key >= Key.Oem1 && e.Key <= Key.Oem102))
            {
                if (dg.CurrentItem != null && (dg.Items as System.Windows.Data.CollectionView).IndexOf(dg.CurrentItem) > -1)
                {
                    dgCell = DataGridHelper.GetCell(dg, (dg.Items as System.Windows.Data.CollectionView).IndexOf(dg.CurrentItem), dg.CurrentColumn.DisplayIndex);

                    if (dgCell != null)
                        EditCell(dgCell);
                }
            }

            // Delete clears the TagPicker of every selected cell, each located by its sorted row
            // and column display index.
            if (e.Key == Key.Delete)
            {
                foreach (DataGridCellInfo dgValue in dg.SelectedCells)
                {
                    dgCell = DataGridHelper.GetCell(dg, (dg.Items as System.Windows.Data.CollectionView).IndexOf(dgValue.Item), dgValue.Column.DisplayIndex);
                    ClearControl(dgCell);
                }

            }
        }

        /// <summary>
        /// Opens a cell's editor and gives the TagPicker focus; read-only cells are left alone.
        /// </summary>
        private void EditCell(DataGridCell dgCell)
        {
            if (dgCell.IsReadOnly == true)
                return;

            // finally put the cell in edit mode (note the use of the IsEditing property as well)
            dgCell.IsEditing = true;

            ContentPresenter z = dgCell.Content as ContentPresenter;
            if (z == null)
                return;
            
            // Applying the template and updating layout build the visual tree, so FindVisualChild
            // can reach the TagPicker.
            z.ApplyTemplate();
            z.UpdateLayout();
            
            var editorFrameWork = WPFHelpers.WPFHelper.FindVisualChild<Editors.Controls.TagPicker>(z);

            if(editorFrameWork != null)
                editorFrameWork.GetFocus();

        }

        /// <summary>
        /// Clears a cell's value by briefly entering edit mode to reach its TagPicker, blanking
        /// TPNameTag, and leaving edit mode again.
        /// </summary>
        private void ClearControl(DataGridCell dgCell)
        {
            if (dgCell.IsReadOnly == true)
                return;

            dgCell.IsEditing = true;

            ContentPresenter z = dgCell.Content as ContentPresenter;
            if (z == null)
                return;

            z.ApplyTemplate();
            z.UpdateLayout();

            var editorFrameWork = WPFHelpers.WPFHelper.FindVisualChild<Editors.Controls.TagPicker>(z);

            if (editorFrameWork != null)
            {
                editorFrameWork.TPNameTag = "";
            }

            // Leaving edit mode afterwards returns the cell to its display template, which the two
            // following calls rebuild.
            dgCell.IsEditing = false;

            z.ApplyTemplate();
            z.UpdateLayout();

        }
    }
}
