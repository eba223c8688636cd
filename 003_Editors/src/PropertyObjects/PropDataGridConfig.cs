/*
 * Holds the configuration of a data grid and loads its rows. The rows can come from a database
 * table or free query (report), tag history (SQL type), a CSV file or the audit log. Every
 * undoable setter calls SetChanging before it writes the field (skipped while InUndoRedo is set)
 * and SetChanged after it. UpdateColumns rebuilds the column list for the current Type. GetTable
 * sends the read to the matching source and then turns date cells into display text.
 * SetNotificationChanges routes change events from the nested brushes, columns, date range and CSV
 * settings into this object's own notifications, and OnDeserialized fills in defaults for data
 * saved without some fields.
 */
using Kernel;
using Kernel.AppClient;
using Kernel.DataBaseHelper;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.History;
using Kernel.Tag;
using Kernel.Messages;
using LibUA.Core;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPFHelpers.Collections;
using WPFHelpers.Converters;
using Config = ConfigSuite.Configuration.Config;
using ProjectSettingsHandler = ConfigSuite.ProjectSettings.ProjectSettingsHandler;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using Thread = System.Threading.Thread;
using CultureInfo = System.Globalization.CultureInfo;
using DateTimeFormatInfo = System.Globalization.DateTimeFormatInfo;
using DBNull = System.DBNull;
using DatabaseManager = Kernel.DataBaseHelper.DatabaseManager;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// Class that manages the editors to manage the DataGrid.
    /// </summary>
    [DataContract(Namespace = "Editors.PropertyObjects", Name = "PropDataGridConfig")]
    public class PropDataGridConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, IScreenTagProperty
    {

        #region Members

        /// <summary>
        /// The constructor and OnDeserialized both use these selection brushes, so a loaded object
        /// that lacks the selected-cell brushes gets the same colors as a new one.
        /// </summary>
        private static readonly Brush SelectedForegroundDefault = Brushes.White;
        private static readonly Brush SelectedBackgroundDefault = Brushes.DodgerBlue;

        /// <summary>
        /// Read only in OnDeserialized. When it is present it is turned into a _type value and then
        /// reset to null.
        /// </summary>
        [DataMember(Name = "IsAudit")]
        private bool? _isAudit;

        /// <summary>
        /// Holds an EnumDataGridType value as an int. It decides which branch UpdateColumns,
        /// GetTable and GetDatagridType take.
        /// </summary>
        [DataMember(Name = "Type")]
        private int _type;

        /// <summary>
        /// A key of ProjectSettingsHandler.DataBaseConnections, the same keys ConnectionItems
        /// lists. While it is empty GetDbManager returns null and the database reads return no
        /// rows.
        /// </summary>
        [DataMember(Name = "ConnectionItem")]
        private string _connectionItem;

        [DataMember(Name = "TableName")]
        private string _tableName;

        /// <summary>
        /// GetTable passes this text through TagManager.UpdateTagsFromDataGridFilter before use, so
        /// it may contain tag references. ReadDatabaseValues strips a leading WHERE keyword.
        /// </summary>
        [DataMember(Name = "Filter")]
        private string _filter;

        /// <summary>
        /// Resolved for tags like the filter. ReadDatabaseValues strips a trailing semicolon and,
        /// in free-query mode, the ORDER BY keyword.
        /// </summary>
        [DataMember(Name = "OrderBy")]
        private string _orderBy;

        /// <summary>
        /// Used only when _isFreeQuery is true. In table mode the statement is built from
        /// _tableName and the column names.
        /// </summary>
        [DataMember(Name = "Query")]
        private string _query;

        [DataMember(Name = "IsFreeQuery")]
        private bool _isFreeQuery;

        [DataMember(Name = "HeaderForeground")]
        private PropBrush _headerForeground;

        [DataMember(Name = "HeaderBackground")]
        private PropBrush _headerBackground;

        [DataMember(Name = "CellForeground")]
        private PropBrush _cellForeground;

        [DataMember(Name = "CellBackground")]
        private PropBrush _cellBackground;

        [DataMember(Name = "SelectedCellForeground")]
        private PropBrush _selectedCellForeground;

        [DataMember(Name = "SelectedCellBackground")]
        private PropBrush _selectedCellBackground;

        [DataMember(Name = "CsvConfig")]
        private CsvPropConfig _csvConfig;

        /// <summary>
        /// Name of the tag that receives CSV read errors at runtime. UpdateTagError removes a
        /// leading '@' before the lookup.
        /// </summary>
        [DataMember(Name = "TagError")]
        private string _tagError;

        /// <summary>
        /// Order matters. CreateColumns binds column i to index i of each row list, so every row
        /// must list its values in this same order.
        /// </summary>
        [DataMember(Name = "Columns")]
        private PHIObservableCollectionWpf<DataGridColumn> _columns;

        /// <summary>
        /// Start and end of the history range that GetTable reads for the SQL type, resolved
        /// through GetRealStartDate and GetRealEndDate.
        /// </summary>
        [DataMember(Name = "FilterDates")]
        private PropEditDateTime _filterDates;

        /// <summary>
        /// The constructor sets 1000. OnDeserialized sets 30 when it converts data that still has
        /// the IsAudit field.
        /// </summary>
        [DataMember(Name = "HistoryOffset")]
        private int _historyOffset;

        [DataMember(Name = "MultiSelection")]
        private bool _multiSelection;

        [DataMember(Name = "GridLinesVisibility")]
        private int _gridLinesVisibility;

        /// <summary>
        /// Created on demand by GetDbManager, replaced by the ConnectionItem setter, or taken from
        /// the shared dictionary in ReadDatabaseValues. It is not serialized.
        /// </summary>
        private DatabaseManager dbManager;
        /// <summary>
        /// Snapshots of the loaded filter and order-by, set in OnDeserialized and exposed
        /// read-only. They are not serialized.
        /// </summary>
        private string _initialFilter;
        private string _initialOrderBy;
        #endregion

        #region Constructor

        /// <summary>
        /// Sets the defaults for a new grid: empty texts, black-on-white header and cells, the
        /// selection brushes, an empty column list, a date range covering the hour before creation,
        /// and a history offset of 1000.
        /// </summary>
        public PropDataGridConfig()
        {
            _connectionItem = "";
            _filter = "";
            _orderBy = "";
            _query = "";
            _headerForeground = new PropBrush { SelectedBrush = Brushes.Black };
            _headerBackground = new PropBrush { SelectedBrush = Brushes.White };
            _cellForeground = new PropBrush { SelectedBrush = Brushes.Black };
            _cellBackground = new PropBrush { SelectedBrush = Brushes.White };
            _selectedCellForeground = new PropBrush { SelectedBrush = SelectedForegroundDefault };
            _selectedCellBackground = new PropBrush { SelectedBrush = SelectedBackgroundDefault };
            _csvConfig = new CsvPropConfig();
            _tagError = "";
            _columns = new PHIObservableCollectionWpf<DataGridColumn>();
            _filterDates = new PropEditDateTime
            {
                StartDate = DateTime.Now.AddHours(-1),
                EndDate = DateTime.Now,
                IndexCBStart = 0,
                IndexCBEnd = 2,
                TagNameStartDate = string.Empty,
                TagNameEndDate = string.Empty
            };
            _historyOffset = 1000;
            _initialFilter = "";
            _initialOrderBy = "";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the manager on the first call and caches it. It returns null while
        /// ConnectionItem is empty and builds no manager in that case; later calls reuse the cached
        /// instance until the ConnectionItem setter replaces it.
        /// </summary>
        protected DatabaseManager GetDbManager()
        {
            if (dbManager == null)
            {
                if (string.IsNullOrEmpty(ConnectionItem))
                    return null;

                dbManager = new DatabaseManager(ConnectionItem);
            }

            return dbManager;
        }

        /// <summary>
        /// Checks if the program is connection to Mysql database using ODBC.
        /// </summary>
        public bool IsOdbcMySql()
        {
            // Reports false when no connection is configured rather than failing.
            var dbManager = GetDbManager();
            if (dbManager == null)
                return false;
            else
                return dbManager.IsOdbcMySql();
        }
        /// <summary>
        /// Hidden from the property grid. GetIsGraphicsEditor compares this value with "Graphics",
        /// and the columns query that result through RegisterCheckIsGraphicsEditor, so a subclass
        /// that overrides Editor changes that answer.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual string Editor
        {
            get
            {
                return "Report";
            }
        }
        /// <summary>
        /// Gets or sets data grid type.
        /// </summary>
        public int Type
        {
            get { return _type; }
            set
            {
                // Assigning the current value returns early, so a no-op assignment records no undo
                // step and raises no notification.
                if (_type == value)
                    return;

                // The SetChanging call is skipped while undo or redo replays the value, so the
                // replay does not record a new step.
                if (!InUndoRedo)
                    SetChanging("Type");

                _type = value;

                SetChanged("Type");

                // Only the report type lists tables, so Tables is refreshed when the grid switches
                // to it.
                if (_type == (int)EnumDataGridType.REPORT)
                    SetChanged("Tables");

                // Each column is told of the change because GetDatagridType, which the columns
                // query, gives a different code per type.
                foreach (var item in Columns)
                    item.SetChanged("Type");
            }
        }

        /// <summary>
        /// Gets or sets the connection item.
        /// </summary>
        public string ConnectionItem
        {
            get { return _connectionItem; }
            set
            {
                if (_connectionItem == value)
                    return;

                // BeginCompoundDo here and EndCompoundDo at the end bracket the connection change,
                // so the ConnectionItem and Tables notifications raised in between sit between the
                // two markers.
                if (!InUndoRedo)
                    SetChanging("BeginCompoundDo");

                if (!InUndoRedo)
                    SetChanging("ConnectionItem");

                _connectionItem = value;

                // The old manager is closed before it is replaced, so its connection is not left
                // open once the grid points elsewhere.
                if (dbManager != null)
                    dbManager.Close();
                // Unlike GetDbManager, this creates a manager even when the new value is empty.
                dbManager = new DatabaseManager(_connectionItem);

                SetChanged("ConnectionItem");

                // The table list depends on the connection, so bound table pickers are told to
                // re-read it.
                SetChanged("Tables");

                if (!InUndoRedo)
                    SetChanging("EndCompoundDo");
            }
        }
        /// <summary>
        /// Gets connection item options.
        /// </summary>
        public List<string> ConnectionItems
        {
            get
            {
                // Lists the configured connection names in the order the settings dictionary
                // yields them.
                var s = new List<string>();
                foreach (var db in ProjectSettingsHandler.DataBaseConnections)
                    s.Add(db.Key);
                return s;
            }
        }

        /// <summary>
        /// Gets or sets the database table.
        /// </summary>
        public string Table
        {
            get { return _tableName; }
            set
            {
                // The undo step is recorded only for a real change, but SetChanged below fires
                // even when the same name is assigned again.
                if (_tableName != value)
                {
                    if (!InUndoRedo)
                        SetChanging("Table");

                    _tableName = value;
                }
                SetChanged("Table");
            }
        }

        /// <summary>
        /// Gets database tables options.
        /// </summary>
        public List<string> Tables
        {
            get
            {
                // Tables are listed only for the report type in table mode with a working
                // connection. Every other case returns an empty list.
                if (Type == (int)EnumDataGridType.REPORT && !IsFreeQuery)
                {
                    var conn = GetDbManager();
                    if (conn != null)
                    {
                        var tables = conn.GetTables();
                        // The names are sorted with the default string comparison before they
                        // reach the picker.
                        Array.Sort(tables);
                        return tables.ToList();
                    }
                }
                return new List<string>();
            }
        }

        /// <summary>
        /// Gets or sets whether the query is free or using db tables.
        /// </summary>
        public bool IsFreeQuery
        {
            get { return _isFreeQuery; }
            set
            {
                // Switching between free query and table mode changes which source
                // ReadDatabaseValues uses.
                if (_isFreeQuery == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("IsFreeQuery");

                _isFreeQuery = value;

                SetChanged("IsFreeQuery");

                // The table list is empty while free query is on, so it is refreshed only when
                // table mode comes back.
                if (!_isFreeQuery)
                    SetChanged("Tables");

                // Columns are notified because GetDatagridType returns 2 for a free-query report
                // and 1 for a table report.
                foreach (var item in Columns)
                    item.SetChanged("Type");
            }
        }

        /// <summary>
        /// Gets or sets the query for free query.
        /// </summary>
        public string Query
        {
            get { return _query; }
            set
            {
                // Compared as text, so an edit that only changes whitespace still counts as a
                // change and is recorded.
                if (_query == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("Query");

                _query = value;
                SetChanged("Query");
            }
        }

        /// <summary>
        /// Gets the initial query for datagrid filter tag.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string InitialFilter { get { return _initialFilter; } }
        /// <summary>
        /// Gets or sets the query for filtering database.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
            set
            {
                // The raw filter text is stored. Tag references and the WHERE keyword are handled
                // only when data is read.
                if (_filter == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("Filter");

                _filter = value;
                SetChanged("Filter");
            }
        }

        /// <summary>
        /// Gets the initial order by of the datagrid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string InitialOrderBy { get { return _initialOrderBy; } }
        /// <summary>
        /// Gets or sets the query for ordering database.
        /// </summary>
        public string OrderBy
        {
            get { return _orderBy; }
            set
            {
                // The raw order-by text is stored. The ORDER BY keyword and a trailing semicolon
                // are removed only when data is read.
                if (_orderBy == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("OrderBy");

                _orderBy = value;
                SetChanged("OrderBy");
            }
        }

        /// <summary>
        /// Gets or sets header foreground property.
        /// </summary>
        public PropBrush HeaderForeground
        {
            get { return _headerForeground; }
            set
            {
                // The test compares references, so assigning a different PropBrush instance
                // records a change even when it holds the same brush.
                if (_headerForeground == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("HeaderForeground");

                _headerForeground = value;
                SetChanged("HeaderForeground");
            }
        }

        /// <summary>
        /// Gets or sets header background property.
        /// </summary>
        public PropBrush HeaderBackground
        {
            get { return _headerBackground; }
            set
            {
                if (_headerBackground == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("HeaderBackground");

                _headerBackground = value;
                SetChanged("HeaderBackground");
            }
        }

        /// <summary>
        /// Gets or sets cell foreground property.
        /// </summary>
        public PropBrush CellForeground
        {
            get { return _cellForeground; }
            set
            {
                if (_cellForeground == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("CellForeground");

                _cellForeground = value;
                SetChanged("CellForeground");
            }
        }

        /// <summary>
        /// Gets or sets cell background property.
        /// </summary>
        public PropBrush CellBackground
        {
            get { return _cellBackground; }
            set
            {
                if (_cellBackground == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("CellBackground");

                _cellBackground = value;
                SetChanged("CellBackground");
            }
        }

        /// <summary>
        /// Gets or sets selected cell foreground property.
        /// </summary>
        public PropBrush SelectedCellForeground
        {
            get { return _selectedCellForeground; }
            set
            {
                if (_selectedCellForeground == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("SelectedCellForeground");

                _selectedCellForeground = value;
                SetChanged("SelectedCellForeground");
            }
        }

        /// <summary>
        /// Gets or sets selected cell background property.
        /// </summary>
        public PropBrush SelectedCellBackground
        {
            get { return _selectedCellBackground; }
            set
            {
                if (_selectedCellBackground == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("SelectedCellBackground");

                _selectedCellBackground = value;
                SetChanged("SelectedCellBackground");
            }
        }

        /// <summary>
        /// Gets or sets cvs config property.
        /// </summary>
        public CsvPropConfig CsvConfig
        {
            get { return _csvConfig; }
            set
            {
                // The test compares references, so a different CsvPropConfig instance is always
                // recorded as a change.
                if (_csvConfig == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("CsvConfig");

                _csvConfig = value;
                SetChanged("CsvConfig");
            }
        }

        /// <summary>
        /// Gets or sets the Tag Error.
        /// </summary>
        public string TagError
        {
            get { return _tagError; }
            set
            {
                // This setter does not check InUndoRedo, so SetChanging runs for every real
                // change, even during undo or redo.
                if (_tagError != value)
                {
                    SetChanging("TagError");
                    _tagError = value;
                    SetChanged("TagError");
                }
            }
        }

        /// <summary>
        /// Gets or sets all datagrid columns.
        /// </summary>
        public PHIObservableCollectionWpf<DataGridColumn> Columns
        {
            get { return _columns; }
            set
            {
                // Replacing the collection raises only SetChanged. No undo step is recorded, and
                // the handlers that SetNotificationChanges attached stay on the old collection's
                // items.
                _columns = value;
                SetChanged("Columns");
            }
        }

        /// <summary>
        /// Gets or sets the history editor.
        /// </summary>
        public PropEditDateTime FilterDates
        {
            get { return _filterDates; }
            set
            {
                // Like Columns, this replaces the object without an equality check or undo step,
                // and the handlers stay on the previous instance.
                _filterDates = value;

                SetChanged("FilterDates");
            }
        }

        /// <summary>
        /// Gets or sets the history offset.
        /// </summary>
        public int HistoryOffset
        {
            get { return _historyOffset; }
            set
            {
                // Stored with the usual undo handling. GetTable's history read itself passes an
                // offset of 0.
                if (_historyOffset == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("HistoryOffset");

                _historyOffset = value;
                SetChanged("HistoryOffset");
            }
        }

        /// <summary>
        /// Gets or sets the allow multiple selection value.
        /// </summary>
        public bool MultiSelection
        {
            get { return _multiSelection; }
            set
            {
                // Follows the same pattern: early return on no change and an undo step outside
                // replay.
                if (_multiSelection == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("MultiSelection");

                _multiSelection = value;
                SetChanged("MultiSelection");
            }
        }

        /// <summary>
        /// Gets or sets the GridLinesVisibility value.
        /// </summary>
        public int GridLinesVisibility
        {
            get { return _gridLinesVisibility; }
            set
            {
                // Stored as an int and compared in CompareTo like the other scalar settings.
                if (_gridLinesVisibility == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("GridLinesVisibility");

                _gridLinesVisibility = value;
                SetChanged("GridLinesVisibility");
            }
        }

        #region DataGrid Columns

        /// <summary>
        /// Creates columns for audit report.
        /// </summary>
        public void CreateAuditColumns()
        {
            // Replaces the columns with five fixed audit fields. An existing collection is cleared
            // and reused rather than replaced, so anything bound to the collection instance keeps
            // working.
            if (_columns == null)
            {
                _columns = new PHIObservableCollectionWpf<DataGridColumn>();
            }
            else
            {
                _columns.Clear();
            }
            // The first argument of each column is the audit field name it reads and the second is
            // the header shown, so renaming a field here changes what is read.
            _columns.Add(new DataGridColumn("user_login", "User", string.Empty, 50, false, false, 0, "", 1, 0));
            _columns.Add(new DataGridColumn("action", "Action", string.Empty, 50, false, false, 0, "", 1, 0));
            _columns.Add(new DataGridColumn("message", "Message", string.Empty, 120, false, false, 0, "", 1, 0));
            _columns.Add(new DataGridColumn("comment", "Comment", string.Empty, 120, false, false, 0, "", 1, 0));
            _columns.Add(new DataGridColumn("timestamp", "Timestamp", string.Empty, 140, true, false, 3, "", 1, 0));
        }

        /// <summary>
        /// Creates columns from the first row of the csv file.
        /// </summary>
        public void CreateCsvColumns()
        {
            // The existing collection is cleared before the read below, so ReadCsvValues receives
            // empty header and type lists.
            if (_columns == null)
                _columns = new PHIObservableCollectionWpf<DataGridColumn>();
            else
                _columns.Clear();

            // The true argument asks FileHelper.GetCsvValues for table data. Only the first
            // returned row is used, as the header names.
            var values = ReadCsvValues(true, "");
            var firstRow = values.Count > 0 ? values[0] : new List<object>();
            foreach (var val in firstRow)
            {
                // Null header cells are skipped, so the grid can end up with fewer columns than
                // the file's first row has cells.
                if (val == null)
                    continue;
                else
                {
                    string header = val.ToString();
                    // The header text serves as both the column name and its caption.
                    _columns.Add(new DataGridColumn(header, header, string.Empty, 50, false, false, 0, "", 1, 0));
                }
            }
        }

        /// <summary>
        /// Empties the columns collection.
        /// </summary>
        private void ClearColumns()
        {
            // The SQL type starts with no columns, so UpdateColumns only empties the list for it.
            if (_columns == null)
                _columns = new PHIObservableCollectionWpf<DataGridColumn>();
            else
                _columns.Clear();
        }

        /// <summary>
        /// Adds data grid columns to the collection using the fields of the database table.
        /// </summary>
        private void CreateDatabaseColumns()
        {
            // The field names are fetched before the clear, so the lookup runs while the old
            // columns are still present.
            var fields = GetColumnsName();
            if (_columns == null)
                _columns = new PHIObservableCollectionWpf<DataGridColumn>();
            else
                _columns.Clear();

            // Each field becomes a column whose name and header are both the field name, in the
            // order the lookup returns them.
            foreach (var f in fields)
                _columns.Add(new DataGridColumn(f, f, string.Empty, 50, false, false, 0, "", 1, 0));
        }

        /// <summary>
        /// Updates column. User can reset database fields thus to be able to add a new fresh columns.
        /// </summary>
        public void UpdateColumns()
        {
            // Notifications are turned off first, so the bulk Clear and Add calls neither hook
            // handlers onto each new column through CollectionChanged nor raise ColumnsChanged
            // once per item. Turning them back on hooks the rebuilt columns all at once.
            bool columnsChanged = false;
            SetNotificationChanges(false);
            switch (Type)
            {
                case (int)EnumDataGridType.AUDIT:
                    CreateAuditColumns();
                    break;
                case (int)EnumDataGridType.SQL:
                    ClearColumns();
                    break;
                case (int)EnumDataGridType.CSV:
                    CreateCsvColumns();
                    break;
                // The report type and any unknown type build columns from the table fields. Only
                // this branch raises a Columns notification afterward.
                case (int)EnumDataGridType.REPORT:
                default:
                    CreateDatabaseColumns();
                    columnsChanged = true;
                    break;
            }
            SetNotificationChanges(true);
            if (columnsChanged)
                SetChanged("Columns");
        }

        #endregion

        #region Get Values

        /// <summary>
        /// Gets column names of the given table.
        /// </summary>
        public List<string> GetTabNames(string tableName)
        {
            // Returns the key set of the dictionary that DatabaseManager.GetColumnsName yields for
            // the given table, or an empty list when no connection is configured.
            var conn = GetDbManager();
            if (conn != null)
            {
                var tablenames = conn.GetColumnsName(tableName);
                return tablenames.Keys.ToList();
            }
            return new List<string>();
        }

        /// <summary>
        /// Gets columns name from selected table.
        /// </summary>
        public List<string> GetColumnsName()
        {
            // The table name is read before the audit branch below rewrites Table through its
            // setter.
            string tableName = Table;
            if (Type == (int)EnumDataGridType.AUDIT)
            {
                // Updates audit table name
                Table = "audit_" + GetDbManager().GetSuffix(ProjectSettingsHandler.AuditDatabase);
            }
            // Free query
            else if (IsFreeQuery)
            {
                // A free query has no fixed table, so there are no fields to offer.
                return new List<string>();
            }
            else
            {
                if (string.IsNullOrEmpty(Table))
                    return new List<string>();
            }

            // With no connection configured the result is an empty list.
            var conn = GetDbManager();
            if (conn != null)
            {
                var columns = conn.GetColumnsName(tableName);
                return columns.Keys.ToList();
            }
            return new List<string>();
        }

        #endregion

        #region Create Columns

        /// <summary>
        /// Creates columns list according to the configured columns.
        /// </summary>
        public List<DataGridTextColumn> CreateColumns()
        {
            // Builds one WPF text column per configured column, in order, to attach to a DataGrid.
            var textColumns = new List<DataGridTextColumn>();
            for (int i = 0; i < _columns.Count; i++)
            {
                DataGridColumn col = _columns[i];

                DataGridTextColumn newCol = new DataGridTextColumn();

                // With languages enabled, the caption is translated from OriginalHeader, and the
                // edited Header is not used.
                if (LanguageHelper.IsLanguageEnabled)
                    newCol.Header = LanguageHelper.GetLanguageValue(col.OriginalHeader);
                else
                    newCol.Header = col.Header;
                // The binding path indexes the row list by position. For example, the third
                // configured column binds to "[2]", so row values must follow the column order.
                newCol.Binding = new System.Windows.Data.Binding("["
                    + i.ToString()
                    + "]");
                newCol.Width = col.Width;
                // A hidden column stays in the list but is collapsed, so the other columns keep
                // their positions.
                if (col.HideColumn)
                {
                    newCol.Visibility = Visibility.Collapsed;
                }
                textColumns.Add(newCol);
            }//for
            return textColumns;

        }

        #endregion

        #region Get data

        /// <summary>
        /// Gets the columns values from the database.
        /// </summary>
        public List<List<object>> GetTable(string columns, string filter, ref Dictionary<string, DatabaseManager> usedDBs, string orderBy = "")
        {
            // Tag references in the filter and order-by are resolved once here, before any
            // source-specific read.
            var rows = new List<List<object>>();

            filter = TagManager.UpdateTagsFromDataGridFilter(filter, false, true);
            orderBy = TagManager.UpdateTagsFromDataGridFilter(orderBy, true, false);

            switch (Type)
            {
                // Only the report read uses orderBy. The CSV read uses the filter, the audit read
                // uses both columns and filter, and the SQL history read uses neither, only
                // FilterDates.
                case (int)EnumDataGridType.REPORT:
                    rows = ReadDatabaseValues(filter, ref usedDBs, orderBy);
                    break;
                case (int)EnumDataGridType.SQL:
                    var histStartDate = FilterDates.GetRealStartDate(this);
                    var histEndDate = FilterDates.GetRealEndDate(this);
                    rows = GetHistoryValuesScreenTag(histStartDate, histEndDate, 0, _columns.ToList());
                    break;
                case (int)EnumDataGridType.CSV:
                    rows = ReadCsvValues(false, filter);
                    break;
                // The audit type and any unknown type read from the audit log.
                case (int)EnumDataGridType.AUDIT:
                default:
                    rows = ReadAuditValues(columns, filter);
                    break;
            }


            // Positions of the columns marked as date or time, used below to pick which cells to
            // format.
            List<int> dateColumns = new List<int>();

            if (_columns != null)
            {
                foreach (DataGridColumn column in _columns)
                {
                    if (column.IsDateTime)
                        dateColumns.Add(_columns.IndexOf(column));
                }
            }

            var culture = Thread.CurrentThread.CurrentCulture;

            // "tt" is the AM/PM designator in .NET format strings. When the project format uses
            // it, en-US is used for formatting so the designator text is produced.
            if (ProjectSettingsHandler.DateTimeFormatWithSeparator.IndexOf("tt", 0, ProjectSettingsHandler.DateTimeFormatWithSeparator.Length) != -1)
            {
                culture = CultureInfo.CreateSpecificCulture("en-US");
            }

            foreach (var row in rows)
            {
                for (int i = 0; i < row.Count; i++)
                {
                    // Cells already holding a DateTime are formatted wherever they are. Cells in a
                    // date column may hold a tick count as text, which is parsed as a long and
                    // turned into a DateTime; text that does not parse stays unchanged.
                    if (dateColumns.Contains(i) || row[i] is DateTime)
                    {
                        DateTime? date = null;

                        if (row[i] is DateTime)
                            date = (DateTime)row[i];
                        else
                        {
                            long timespan;
                            if (long.TryParse(row[i].ToString(), out timespan))
                                date = new DateTime(timespan);
                        }

                        if (date != null && date.HasValue)
                        {
                            // The value is shown in local time. A date whose local value equals
                            // DateTime.MinValue is shown as empty text.
                            if (date.Value.ToLocalTime() == DateTime.MinValue)
                                row[i] = "";
                            else
                                row[i] = date.Value.ToLocalTime().ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat, culture);
                        }
                    }
                }
            }

            return rows;
        }


        /// <summary>
        /// In the viewer the audit log is read through AuditClient; otherwise AuditHelper reads it
        /// directly.
        /// </summary>
        private List<List<object>> ReadAuditValues(string columns, string filter)
        {
            if (ViewerTagManager.IsRunning)
                return AuditClient.Read(columns, filter);
            else
                return AuditHelper.Read(columns, filter);
        }
        /// <summary>
        /// usedDBs is shared by the caller across reads, so grids with the same connection can use
        /// one manager. The dictionary is only added to when the key is absent, because a present
        /// key always takes the first branch.
        /// </summary>
        private List<List<object>> ReadDatabaseValues(string filter, ref Dictionary<string, DatabaseManager> usedDBs, string orderBy)
        {
            var rows = new List<List<object>>();
            DatabaseManager manager = null;
            if (!string.IsNullOrEmpty(ConnectionItem) && usedDBs.ContainsKey(ConnectionItem))
            {
                // Reuses the database manager already opened for this connection.
                if (dbManager == null)
                    dbManager = usedDBs[ConnectionItem];
                // A grid that already has its own manager keeps using it even when usedDBs holds
                // another one for the same connection.
                manager = dbManager;
            }
            else
            {
                manager = GetDbManager();
                if (manager != null)
                {
                    if (!string.IsNullOrEmpty(ConnectionItem))
                        usedDBs.Add(ConnectionItem, manager);
                }
            }

            if (manager == null)
                return rows;

            // Free-query mode: the stored query is normalized, the filter and order-by are merged
            // into it, and it is sent as one statement.
            if (IsFreeQuery)
            {
                if (string.IsNullOrEmpty(_query))
                    return rows;

                // Line breaks become spaces before screen tags are resolved through the
                // overridable UpdateScreenTagFreeQuery, which returns the query unchanged in this
                // class.
                string w = _query.Replace("\r\n", " ").Replace("\n", " ").Trim();
                w = UpdateScreenTagFreeQuery(w);

                w = TagManager.UpdateTagsFromDataGridFilter(w, false, true);

                // Tag values inserted by the resolution may contain line breaks, so the text is
                // normalized again. Runs of spaces are then collapsed, for example "SELECT
                // *\r\nFROM  t" becomes "SELECT * FROM t".
                w = w.Replace("\r\n", " ").Replace("\n", " ").Trim();
                while (w.Contains("  "))
                {
                    w = w.Replace("  ", " ");
                }


                if (string.IsNullOrEmpty(w) || w.All(c => char.IsWhiteSpace(c)))
                    return rows;

                // remove end ";"
                if (w.EndsWith(";"))
                    w = w.Remove(w.Length - 1);

                // Orderby text
                if (!string.IsNullOrEmpty(orderBy))
                {
                    if (orderBy.TrimEnd().EndsWith(";"))
                        orderBy = orderBy.Substring(0, orderBy.LastIndexOf(";"));
                    // The keyword is removed from the order-by terms case-insensitively. When the
                    // query already sorts, the new terms go right after its last " ORDER BY " (10
                    // characters) followed by ", ". For example, "SELECT * FROM t ORDER BY a" with
                    // "b" becomes "SELECT * FROM t ORDER BY b, a".
                    orderBy = System.Text.RegularExpressions.Regex.Replace(orderBy, "ORDER BY ", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Trim();
                    if (w.ToUpper().Contains(" ORDER BY "))
                        w = w.Insert(w.ToUpper().LastIndexOf(" ORDER BY ") + 10, orderBy.Replace("ORDER BY ", "").Trim() + ", ");
                    else
                        w = w + " ORDER BY " + orderBy.Trim();
                }

                // Filter
                if (!string.IsNullOrEmpty(filter))
                {
                    if (filter.TrimEnd().EndsWith(";"))
                        filter = filter.Substring(0, filter.LastIndexOf(";"));
                    // The order-by is merged first, so the WHERE must go before it. "SELECT * FROM
                    // t WHERE x=1" with "y=2" becomes "... WHERE y=2 AND x=1" (the offset 7 is the
                    // length of " WHERE "). "SELECT * FROM t ORDER BY a" becomes "SELECT * FROM t
                    // WHERE y=2 ORDER BY a".
                    filter = System.Text.RegularExpressions.Regex.Replace(filter, "WHERE ", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Trim();
                    if (w.ToUpper().Contains(" WHERE "))
                        w = w.Insert(w.ToUpper().LastIndexOf(" WHERE ") + 7, filter + " AND ");
                    else if (w.ToUpper().Contains(" ORDER BY "))
                        w = w.Insert(w.ToUpper().LastIndexOf(" ORDER BY "), " WHERE " + filter.Trim());
                    else
                        w = w + " WHERE " + filter.Trim();
                }
                
                // Remove '
                if (w.StartsWith("'") && w.EndsWith("'"))
                {
                    w = w.Substring(1, w.LastIndexOf("'") - 1);
                }

                w = RemoveUnpairedQuote(w);

                // In the viewer the statement goes through DbConnectionClientHelper by connection
                // name. Otherwise the local manager runs it. Both are given the configured column
                // count.
                if (ViewerTagManager.IsRunning)
                    rows = DbConnectionClientHelper.ReadTable(ConnectionItem, w, Columns.Count);
                else
                    rows = manager.ReadTable(w, Columns.Count, false, "");
            }
            else
            {
                // Table mode reads only when a table is chosen and at least one column is
                // configured. Otherwise no rows are returned.
                if (!string.IsNullOrEmpty(Table) && _columns.Count > 0)
                {
                    string colvar;

                    // ODBC MySQL connections get an empty column list. Other connections get
                    // double-quoted names, for example columns a and b give "\"a\", \"b\"".
                    if (manager.IsOdbcMySql())
                        colvar = "";
                    else
                        colvar = "\"" + string.Join("\", \"", _columns.Select(column => column.Name)) + "\"";

                    // A null filter becomes empty. Line breaks become spaces, the WHERE keyword is
                    // removed case-insensitively and a trailing semicolon is cut, because the
                    // manager adds the clause itself.
                    filter = Regex.Replace((filter ?? "").Replace("\r\n", " ").Replace("\n", " "), "WHERE ", "", RegexOptions.IgnoreCase).Trim();
                    if (filter.TrimEnd().EndsWith(";"))
                        filter = filter.Substring(0, filter.LastIndexOf(";"));

                    // Orderby
                    if (!string.IsNullOrEmpty(orderBy))
                    {
                        if (orderBy.TrimEnd().EndsWith(";"))
                            orderBy = orderBy.Substring(0, orderBy.LastIndexOf(";")).Trim();
                    }

                    // Date literals in the filter become tick values only when a date-typed column
                    // is captioned "timestamp" or "ts". The conversion runs once for each such
                    // column.
                    for (int i = 0; i < _columns.Count; i++)
                    {
                        if (_columns[i].IsDateTime)
                        {
                            if (_columns[i].Header.Equals("timestamp") || _columns[i].Header.Equals("ts"))
                                filter = ConvertFilterDates(filter);
                        }
                    }

                    // The viewer reads through the client helper and design time reads through the
                    // local manager, with the same table, columns, filter, count and order.
                    if (ViewerTagManager.IsRunning)
                        rows = DbConnectionClientHelper.ReadTable(ConnectionItem, Table, colvar, filter, Columns.Count, orderBy);
                    else
                        rows = manager.ReadTable(Table, colvar, filter, Columns.Count, orderBy);
                }
            }
            return rows;
        }

        
        private string ConvertFilterDates(string filter)
        {
            // The filter is returned unchanged when it contains no date text in the current
            // culture's format.
            var matches = GetDateMatches(filter);
            if (matches.Count <= 0)
                return filter;

            // The field name used in the rewrite is "timestamp" when the filter mentions it
            // anywhere, ignoring case, and "ts" otherwise.
            if (filter.ToLower().Contains("timestamp"))
                return ReplaceFilterDates(filter, matches, "timestamp");

            return ReplaceFilterDates(filter, matches, "ts");
        }
        
        private string ReplaceFilterDates(string filter, MatchCollection dateTimeMatchCollection, string fieldName)
        {
            // Matching is done on a lowercase copy without spaces, so "ts = D" and "TS=D" both
            // match the pattern "ts=d".
            string formattedFilter = filter.ToLower().Replace(" ", "");
            foreach (Match match in dateTimeMatchCollection)
            {
                DateTime? dt = null;
                try
                {
                    // The date is parsed with the current culture. The width of the match is one
                    // day when it has no time part and one second when it does.
                    dt = DateTime.Parse(match.ToString());
                    long sub = 0;
                    if (!match.ToString().Contains(':'))
                        sub = TimeSpan.TicksPerDay;
                    else 
                        sub = TimeSpan.TicksPerSecond * 1;

                    // An equality test becomes a half-open range in UTC ticks. For example, "ts=D"
                    // with D holding no time becomes "(ts >= U AND ts < U + 864000000000)", where
                    // U is D's UTC ticks and 864000000000 is TimeSpan.TicksPerDay.
                    if (formattedFilter.Contains(fieldName + "=" + match.Value.ToLower().Replace(" ", "")))
                    {
                        formattedFilter = formattedFilter.Replace(
                            fieldName + "=" + match.Value.ToLower().Replace(" ", ""),
                            "(" + fieldName + " >= " +
                            dt.Value.ToUniversalTime().Ticks.ToString() +
                            " AND " + fieldName + " < " +
                            (dt.Value.ToUniversalTime().Ticks + sub).ToString() + ")");
                    }
                    else
                    {
                        // Any other use of the date, such as a comparison, has the literal
                        // replaced by its UTC ticks in the original filter text. The working copy
                        // takes that replacement only once a range has already been written;
                        // otherwise the working copy is replaced by the updated original filter.
                        filter = filter.Replace(match.ToString(), dt.Value.ToUniversalTime().Ticks.ToString());
                        formattedFilter = formattedFilter.Contains("(" + fieldName + " >= ") ? formattedFilter.Replace(match.Value.ToLower().Replace(" ", ""), dt.Value.ToUniversalTime().Ticks.ToString()) : filter;
                    }
                }
                catch
                {
                    // A date that does not parse logs a warning and stops the conversion. Dates
                    // already converted stay converted and the rest are left as text.
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Graphics, ConfigSuite.Internationalization.StringTable.InvalidFilter_DateTime);
                    return formattedFilter;
                }
            }
            return formattedFilter;
        }
        
        private MatchCollection GetDateMatches(string filter)
        {
            // The pattern is built from the current thread's culture, the same culture
            // DateTime.Parse uses above.
            DateTimeFormatInfo dtfi = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;

            if (string.IsNullOrEmpty(dtfi.DateSeparator) || string.IsNullOrEmpty(dtfi.ShortDatePattern))
                return Regex.Matches(filter, "");

            string pattern;
            // Patterns of year, month and day with two digits each are matched as three two-digit
            // groups, yyyy/mm/dd as four-two-two, and every other pattern as two-two-four digits,
            // for example dd/mm/yyyy or mm/dd/yyyy.
            if (dtfi.ShortDatePattern.ToLower() == "yy/mm/dd" || dtfi.ShortDatePattern.ToLower() == "mm/dd/yy" || dtfi.ShortDatePattern.ToLower() == "dd/mm/yy")
            {
                // The culture's date separator is inserted into the pattern between the digit
                // groups.
                pattern = @"\b\d{2}" + dtfi.DateSeparator + @"\d{2}" + dtfi.DateSeparator + @"\d{2}";
            }
            else if (dtfi.ShortDatePattern.ToLower() == "yyyy/mm/dd")
            {
                pattern = @"\b\d{4}" + dtfi.DateSeparator + @"\d{2}" + dtfi.DateSeparator + @"\d{2}";
            }
            else
            {
                pattern = @"\b\d{2}" + dtfi.DateSeparator + @"\d{2}" + dtfi.DateSeparator + @"\d{4}";
            }

            // The alternatives are tried left to right: with the 12-hour setting, date with time
            // and AM/PM, then date with time, then date alone; otherwise date with a 00-24 hour
            // time, then date alone. The longest form is matched first, so a time is not left
            // behind.
            if (ConfigSuite.Configuration.Config.GetConfigurationValue("TimeFormat") == "12H")
            {
                pattern = pattern + @" \d{2}:\d{2}:\d{2} (AM|PM)\b|" + pattern + @" \d{2}:\d{2}:\d{2}\b|" + pattern;
            }
            else
            {
                pattern = pattern + @" \b([01][0-9]|2[0-4]):\d{2}:\d{2}\b|" + pattern;
            }
            return new System.Text.RegularExpressions.Regex(pattern).Matches(filter);
        }
        /// <summary>
        /// Gets history values between start and end date, resolving screen tags first.
        /// </summary>
        public List<List<object>> GetHistoryValuesScreenTag(DateTime histStartDate, DateTime histEndDate, long offset, List<DataGridColumn> columns)
        {
            // The screen tags are resolved on copies, so the configured columns keep their names.
            columns = columns.Select(c => (DataGridColumn)c.Clone()).ToList();
            // Columns whose tag starts with '#' have it replaced through the overridable
            // GetScreenTag, which returns null in this class.
            foreach (DataGridColumn column in columns)
            {
                if (column.Tag.StartsWith('#'))
                    column.Tag = GetScreenTag(column.Tag, false);
            }
            return GetHistoryValues(histStartDate, histEndDate, offset, columns);
        }
        /// <summary>
        /// Gets historic values.
        /// </summary>
        public static List<List<object>> GetHistoryValues(DateTime histStartDate, DateTime histEndDate, long offset, List<DataGridColumn> columns)
        {
            // Builds a table keyed by whole seconds, with one text column per grid column, fills
            // it from one history request for all tags, then flattens it into rows sorted by time.
            // Gaps are filled by repeating the previous row's value.
            List<List<object>> rowValues = new List<List<object>>();

            try
            {
                string format = ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat;
                ExponentialToDoubleConverter expConv = new ExponentialToDoubleConverter();

                DataTable dt = new DataTable();
                // The seconds column is the primary key, so Rows.Find can locate the row of any
                // second.
                DataColumn timestampColumn = dt.Columns.Add("ts", typeof(long));
                dt.PrimaryKey = new[] { timestampColumn };

                // A reversed range is swapped, so the request always runs from the earlier date to
                // the later one.
                if (histEndDate < histStartDate)
                {
                    var temp = histEndDate;
                    histEndDate = histStartDate;
                    histStartDate = temp;
                }

                // Add columns.
                long tableColumnIndex = 1;
                if (columns != null)
                {
                    List<string> tags = new List<string>();
                    foreach (var column in columns)
                    {
                        string tag = column.Tag;

                        // A leading '@' is removed, and each tag is requested once even when
                        // several columns use it.
                        if (tag.StartsWith('@')) tag = tag.Substring(1);
                        if (!string.IsNullOrEmpty(tag) && !tags.Contains(tag)) tags.Add(tag);
                    }
                    var HistRows = HistoryClientHelper.getTagsHistory(tags, histStartDate, histEndDate, 0L);

                    foreach (var column in columns)
                    {
                        var tagname = column.Tag;

                        if (tagname.StartsWith('@')) tagname = tagname.Substring(1);

                        if (!string.IsNullOrEmpty(tagname))
                        {

                            // Only this tag's samples are taken from the combined history result.
                            var itemsa = HistRows.Where(h => h.TagName == tagname);
                            var items = itemsa.ToArray();

                            // Capacity is raised to the largest sample count seen so far.
                            if (dt.MinimumCapacity < items.Length)
                                dt.MinimumCapacity = items.Length;

                            var agg = (tableColumnIndex++).ToString();

                            if (column.IsDateTime)
                            {
                                dt.Columns.Add(agg, typeof(string));
                                for (int i = 0; i < items.Length; i++)
                                {
                                    HistoryItem h = items[i];
                                    // Ticks are truncated to whole seconds, so samples at 10.2 s
                                    // and 10.9 s share the 10 s row, and the later one in the list
                                    // overwrites the earlier one.
                                    long seconds = h.Timestamp.Ticks / TimeSpan.TicksPerSecond;
                                    DataRow r = dt.Rows.Find(seconds);
                                    if (r == null)
                                    {
                                        r = dt.NewRow();
                                        r["ts"] = seconds;
                                        r[agg] = " " + h.Timestamp.ToString(format);
                                        dt.Rows.Add(r);
                                    }
                                    else
                                    {
                                        r[agg] = h.Timestamp.ToString(format);
                                    }
                                }
                            }
                            else
                            {
                                dt.Columns.Add(agg, typeof(string));
                                for (int i = 0; i < items.Length; i++)
                                {
                                    HistoryItem h = items[i];
                                    long seconds = h.Timestamp.Ticks / TimeSpan.TicksPerSecond;
                                    DataRow r = dt.Rows.Find(seconds);
                                    var val = h.Value;
                                    // Values of float tags are passed through
                                    // ExponentialToDoubleConverter with the current culture and
                                    // stored as the text it returns.
                                    if (column.HistoryTagType == EnumTagType.Float.ToString())
                                        val = expConv.Convert(val, typeof(double), null, Thread.CurrentThread.CurrentCulture).ToString();
                                    if (r == null)
                                    {
                                        r = dt.NewRow();
                                        r["ts"] = seconds;
                                        r[agg] = val;
                                        dt.Rows.Add(r);
                                    }
                                    else
                                    {
                                        r[agg] = val;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A column without a tag still gets an empty table column, so later
                            // data stays at the same position as its grid column.
                            var agg = (tableColumnIndex++).ToString();
                            dt.Columns.Add(agg, typeof(string));
                        }
                    }
                }

                // The default view sorts by the seconds key, so rows come out in time order
                // whatever order the tags were read in.
                dt.DefaultView.Sort = "ts asc";

                rowValues = new List<List<object>>();
                if (dt.DefaultView.Count == 0)
                    return rowValues;
                rowValues.Capacity = dt.DefaultView.Count;

                // The first row seeds the carry-forward values, with the seconds key skipped.
                // Missing cells in it become empty text.
                List<object> prevRow = new List<object>(ArrayHelper.SubArray(dt.DefaultView[0].Row.ItemArray, 1, columns.Count));

                for (int i2 = 1; i2 < prevRow.Count; i2++)
                    prevRow[i2] = prevRow[i2].ToString();

                // j runs from 1 up to the column count inclusive, skipping the seconds key at
                // index 0.
                int valuesToCopy = columns.Count + 1;
                for (int i = 0; i < dt.DefaultView.Count; i++)
                {
                    DataRowView rowView = dt.DefaultView[i];

                    List<object> updateRow = new List<object>();

                    for (int j = 1; j < valuesToCopy; j++)
                    {
                        string val = rowView[j] as string;

                        // A cell is empty when its tag had no sample in that second.
                        if (val == null)
                        {
                            if (columns[j - 1].IsDateTime)
                            {
                                // An empty date cell shows the row's own second, as the key times
                                // TimeSpan.TicksPerSecond, in the project date and time format.
                                DateTime theTime = new DateTime(((long)rowView[0]) * TimeSpan.TicksPerSecond);
                                val = theTime.ToString(format);
                            }
                            else
                            {
                                // Other empty cells repeat the previous row's value. For example,
                                // with tag A at 10 s and 12 s and tag B at 11 s, row 11 repeats
                                // A's 10 s value and B is empty at 10 s.
                                string dataVal = prevRow[j - 1] as string;
                                if (dataVal != null)
                                    val = dataVal;
                                else
                                {
                                    if (prevRow[j - 1] is DBNull || prevRow[j - 1] == null)
                                    {
                                        val = "";
                                    }
                                    else
                                        val = prevRow[j - 1].ToString();
                                }
                            }// else
                        }//if

                        updateRow.Add(val);
                    }//int j<valCpy

                    // The row just built becomes the source for the next row's gaps, so a value
                    // carries forward across any number of empty seconds.
                    prevRow = updateRow;
                    rowValues.Add(updateRow);

                }

                return rowValues;

            }

            catch
            {
                // Any failure, including one from the history request, yields an empty result
                // rather than an exception.
                return new List<List<object>>();
            }
        }
        
        /// <summary>
        /// Removes a single quote that has no closing pair.
        /// </summary>
        private string RemoveUnpairedQuote(string where)
        {
            // Empty or null text is returned unchanged.
            if (string.IsNullOrEmpty(where))
                return where;

            // Each quote toggles between open and closed, so after the scan this holds the index
            // of an opening quote without a partner, or -1. For example, in "a 'b' 'c" the quotes
            // at 2 and 4 pair up and the one at 6 is removed, giving "a 'b' c".
            int indxChar = -1;
            for (int i = 0; i < where.Length; i++)
            {
                if (where[i] != '\'')
                    continue;

                if (indxChar == -1)
                    indxChar = i;
                else
                    indxChar = -1;
            }

            if (indxChar != -1)
                where = where.Remove(indxChar, 1);

            return where;
        }
        /// <summary>
        /// Gets database values from a csv file.
        /// </summary>
        private List<List<object>> ReadCsvValues(bool isTable, string filter)
        {
            // Each column adds its type text and date format as a pair, and its name with double
            // quotes removed, in column order for the CSV reader.
            var fieldsType = new List<string[]>();
            var headers = new List<string>();

            foreach (var column in Columns)
            {
                fieldsType.Add(new string[] { column.TypeColumn.ToString(), column.DateColumn });
                headers.Add(column.Name.Replace("\"", ""));
            }

            var queryResults = new List<List<object>>();

            // Without CSV settings the result is an empty list.
            if (_csvConfig != null)
            {
                string error = "";
                queryResults = FileHelper.GetCsvValues(_csvConfig.FullPath, _csvConfig.Separator, isTable, ref error, filter, fieldsType, headers.ToArray(), false);

                // At runtime a successful read stores the file's last-modified ticks in
                // CsvLastTicks.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        long lastTicks = FileHelper.CheckCsvLastModified(_csvConfig.Path);
                        _csvConfig.CsvLastTicks = lastTicks;
                    }
                    // The error tag is written after every runtime read, with empty text on
                    // success, which clears an earlier message.
                    UpdateTagError(error);
                }
            }

            return queryResults;
        }
        #endregion

        public void UpdateTagError(string error)
        {
            // Outside runtime the error is only logged as a warning and no tag is written.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                Logger.Log(MessageSeverity.Warning, error);
                return;
            }

            // With no error tag configured nothing is written.
            if (string.IsNullOrEmpty(TagError))
                return;

            string tagName = TagError.StartsWith('@') ? TagError.Substring(1) : TagError;

            // In the viewer the tag is reached through ViewerTagManager with a TagKey built from
            // the name and 0. Otherwise it is reached through the runtime TagManager. A tag that
            // is not found is ignored.
            if (ViewerTagManager.IsRunning)
            {
                var tp = Kernel.Tag.ViewerTagManager.GetTagProperty(new ServiceCommonTypes.Tags.TagKey(tagName, 0), true) as ITagProperty;
                if (tp != null)
                    tp.Value = error;
            }
            else
            {
                var tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
                if (tag != null)
                    tag.Value.Value = error;
            }
        }


        /// <summary>
        /// Adds nothing to the base subscription. It is a point a subclass can override.
        /// </summary>
        public override void Subscribe(IEngine e, bool activate)
        {
            base.Subscribe(e, activate);
        }

        /// <summary>
        /// Resolves a '#' screen tag name for GetHistoryValuesScreenTag. This class returns null,
        /// and subclasses supply the real lookup.
        /// </summary>
        public virtual string GetScreenTag(string sTemp, bool needHookEvent)
        {
            return null;
        }

        #region Notifications and Events

        /// <summary>
        /// Enables or disables the Property editor notification when the data group changes.
        /// </summary>
        public void SetNotificationChanges(bool resgister)
        {
            // Registering and unregistering touch the same set of objects: the column collection
            // and each column, the six brushes, the date range and the CSV settings. Only the
            // instances held at the time of the call are affected, so objects assigned later
            // through setters are not wired until this runs again.
            if (resgister)
            {
                if (_columns != null)
                {
                    // Columns get three callbacks besides the change events: the grid type code,
                    // the screen tag list and the graphics-editor check.
                    _columns.RegisterOnCollectionChanged(CollectionChanged);
                    foreach (var c in _columns)
                    {
                        c.RegisterOnPropertyChanged(ProcessPropertyChanged);
                        c.RegisterOnPropertyChanging(ProcessPropertyChanging);
                        c.RegisterGetDatagridTypeEvent(GetDatagridType);
                        c.RegisterGetScreenTagsEvent(Col_GetScreenTagsEvent);
                        c.RegisterCheckIsGraphicsEditor(GetIsGraphicsEditor);
                    }
                }

                if (_headerForeground != null)
                {
                    _headerForeground.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    _headerForeground.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }
                if (_headerBackground != null)
                {
                    _headerBackground.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    _headerBackground.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }
                if (_cellForeground != null)
                {
                    _cellForeground.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    _cellForeground.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }
                if (_cellBackground != null)
                {
                    _cellBackground.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    _cellBackground.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }
                if (_selectedCellForeground != null)
                {
                    _selectedCellForeground.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    _selectedCellForeground.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }
                if (_selectedCellBackground != null)
                {
                    _selectedCellBackground.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    _selectedCellBackground.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }

                if (_filterDates != null)
                {
                    _filterDates.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    _filterDates.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }

                if (_csvConfig != null)
                {
                    _csvConfig.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    _csvConfig.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }
            }
            else
            {
                // The same handlers are removed. Dispose and UpdateColumns call this before they
                // change or release the children.
                if (_columns != null)
                {
                    _columns.UnregisterOnCollectionChanged(CollectionChanged);
                    foreach (var c in _columns)
                    {
                        c.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        c.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        c.UnregisterGetDatagridTypeEvent(GetDatagridType);
                        c.UnregisterGetScreenTagsEvent(Col_GetScreenTagsEvent);
                        c.UnregisterCheckIsGraphicsEditor(GetIsGraphicsEditor);
                    }
                }

                if (_headerForeground != null)
                {
                    _headerForeground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _headerForeground.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                }
                if (_headerBackground != null)
                {
                    _headerBackground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _headerBackground.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                }
                if (_cellForeground != null)
                {
                    _cellForeground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _cellForeground.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                }
                if (_cellBackground != null)
                {
                    _cellBackground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _cellBackground.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                }
                if (_selectedCellForeground != null)
                {
                    _selectedCellForeground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _selectedCellForeground.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                }
                if (_selectedCellBackground != null)
                {
                    _selectedCellBackground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _selectedCellBackground.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                }

                if (_filterDates != null)
                {
                    _filterDates.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _filterDates.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                }

                if (_csvConfig != null)
                {
                    _csvConfig.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _csvConfig.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                }
            }
        }
        /// <summary>
        /// Reports whether the Editor name is "Graphics". Subclasses can return that name by
        /// overriding Editor.
        /// </summary>
        private bool GetIsGraphicsEditor()
        {
            return Editor == "Graphics";
        }
        /// <summary>
        /// Overridable hook that ReadDatabaseValues calls on a free query before tag resolution. In
        /// this class it returns the text unchanged.
        /// </summary>
        public virtual string UpdateScreenTagFreeQuery(string query)
        {
            return query;
        }

        /// <summary>
        /// Supplies the columns' screen tag map. This class returns null.
        /// </summary>
        public virtual Dictionary<string, string> Col_GetScreenTagsEvent()
        {
            return null;
        }

        /// <summary>
        /// Maps the grid type to the code the columns receive: audit 0, table report 1, free-query
        /// report 2, SQL 3, CSV 4. Unknown types also give 0.
        /// </summary>
        private int GetDatagridType()
        {
            switch (Type)
            {
                case (int)EnumDataGridType.AUDIT:
                    return 0;
                case (int)EnumDataGridType.REPORT:
                    if (IsFreeQuery)
                        return 2;
                    return 1;
                case (int)EnumDataGridType.SQL:
                    return 3;
                case (int)EnumDataGridType.CSV:
                    return 4;
                default:
                    return 0;
            }
        }
        #endregion
        #region Protected Functions

        /// <summary>
        /// Columns added to the collection get the same handlers and callbacks that
        /// SetNotificationChanges attaches. Removed ones lose them, and every collection change
        /// raises ColumnsChanged.
        /// </summary>
        void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (DataGridColumn item in e.NewItems)
                {
                    item.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    item.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    item.RegisterGetDatagridTypeEvent(GetDatagridType);
                    item.RegisterGetScreenTagsEvent(Col_GetScreenTagsEvent);
                    item.RegisterCheckIsGraphicsEditor(GetIsGraphicsEditor);
                }

            if (e.OldItems != null)
                foreach (DataGridColumn item in e.OldItems)
                {
                    item.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    item.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    item.UnregisterGetDatagridTypeEvent(GetDatagridType);
                    item.UnregisterGetScreenTagsEvent(Col_GetScreenTagsEvent);
                    item.UnregisterCheckIsGraphicsEditor(GetIsGraphicsEditor);
                }

            SetChanged("ColumnsChanged");
        }

        /// <summary>
        /// The sender is matched by reference. A brush reports under its own property name, the CSV
        /// settings forward the child's property name unchanged, and anything else, such as a
        /// column or the date range, reports as "dgc" plus the child's property name.
        /// </summary>
        protected void ProcessPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (obj == HeaderForeground)
                SetChanged("HeaderForeground");

            else if (obj == HeaderBackground)
                SetChanged("HeaderBackground");

            else if (obj == CellForeground)
                SetChanged("CellForeground");

            else if (obj == CellBackground)
                SetChanged("CellBackground");

            else if (obj == SelectedCellForeground)
                SetChanged("SelectedCellForeground");

            else if (obj == SelectedCellBackground)
                SetChanged("SelectedCellBackground");

            else if (obj == _csvConfig)
                SetChanged(e.PropertyName);

            else
                SetChanged("dgc" + e.PropertyName);
        }

        /// <summary>
        /// Any child change that is about to happen is reported under the single name
        /// "DataGridConfig", with no InUndoRedo check.
        /// </summary>
        protected void ProcessPropertyChanging(object obj, System.ComponentModel.PropertyChangingEventArgs e)
        {
            SetChanging("DataGridConfig");
        }

        /// <summary>
        /// DataContractSerializer does not run the constructor, so fields missing from the saved
        /// data stay null. This method fills in the defaults the rest of the class expects.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            if (_isAudit.HasValue)
            {
                // Data saved with the IsAudit field is converted: true gives type 0, false gives
                // type 1, and the history offset becomes 30. The old field is then cleared.
                _type = _isAudit.Value == true ? 0 : 1;
                _historyOffset = 30;
                _isAudit = null;
            }

            if (_filterDates == null)
            {
                // A missing date range gets the last hour again, but with IndexCBEnd 0 where the
                // constructor uses 2.
                _filterDates = new PropEditDateTime
                {
                    StartDate = DateTime.Now.AddHours(-1),
                    EndDate = DateTime.Now,
                    IndexCBStart = 0,
                    IndexCBEnd = 0,
                    TagNameStartDate = string.Empty,
                    TagNameEndDate = string.Empty
                };
            }

            if (_csvConfig == null)
                _csvConfig = new CsvPropConfig();

            // The loaded filter and order-by are kept as the initial values exposed by
            // InitialFilter and InitialOrderBy. A null order-by is first normalized to empty text.
            _initialFilter = _filter;

            if (_orderBy == null)
            {
                _orderBy = "";
                _initialOrderBy = "";
            }
            else
                _initialOrderBy = _orderBy;

            // Data saved without the selection brushes gets the same defaults as a new object.
            if (_selectedCellBackground == null) _selectedCellBackground = new PropBrush { SelectedBrush = SelectedBackgroundDefault };
            if (_selectedCellForeground == null) _selectedCellForeground = new PropBrush { SelectedBrush = SelectedForegroundDefault };

        }

        /// <summary>
        /// Initializes the columns alignment acording to the values suplied.
        /// </summary>
        /// <param name="headerAlign">The header alignment.</param>
        /// <param name="cellAlign">The cell alignment.</param>
        public void InitializeColumnsAlign(int headerAlign, int cellAlign)
        {
            // Gives every column the same header and cell alignment. With no collection it does
            // nothing.
            if (_columns != null)
                foreach (DataGridColumn col in _columns)
                {
                    col.HeaderAlign = headerAlign;
                    col.CellAlign = cellAlign;
                }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Returns a clone of this properties object.
        /// </summary>
        public virtual object Clone()
        {
            // Creates the runtime type, so a subclass clone keeps its subclass, and needs a
            // parameterless constructor. Values are copied through the setters, so the clone
            // raises its own change notifications. The ConnectionItem setter gives the clone its
            // own DatabaseManager, and the brushes, columns, date range and CSV settings are
            // cloned rather than shared.
            object newObject = System.Activator.CreateInstance(this.GetType());

            ((PropDataGridConfig)newObject).Type = Type;
            ((PropDataGridConfig)newObject).ConnectionItem = ConnectionItem;
            ((PropDataGridConfig)newObject).Table = Table;
            ((PropDataGridConfig)newObject).Filter = Filter;
            ((PropDataGridConfig)newObject).OrderBy = OrderBy;

            ((PropDataGridConfig)newObject).Query = Query;
            ((PropDataGridConfig)newObject).IsFreeQuery = IsFreeQuery;

            ((PropDataGridConfig)newObject).HeaderForeground = HeaderForeground.Clone() as PropBrush;
            ((PropDataGridConfig)newObject).HeaderBackground = HeaderBackground.Clone() as PropBrush;
            ((PropDataGridConfig)newObject).CellForeground = CellForeground.Clone() as PropBrush;
            ((PropDataGridConfig)newObject).CellBackground = CellBackground.Clone() as PropBrush;

            ((PropDataGridConfig)newObject).SelectedCellBackground = SelectedCellBackground.Clone() as PropBrush;
            ((PropDataGridConfig)newObject).SelectedCellForeground = SelectedCellForeground.Clone() as PropBrush;

            ((PropDataGridConfig)newObject).Columns = Columns.Clone() as PHIObservableCollectionWpf<DataGridColumn>;

            ((PropDataGridConfig)newObject).FilterDates = FilterDates.Clone() as PropEditDateTime;

            ((PropDataGridConfig)newObject).HistoryOffset = HistoryOffset;

            ((PropDataGridConfig)newObject).CsvConfig = CsvConfig.Clone() as CsvPropConfig;

            ((PropDataGridConfig)newObject).TagError = TagError;
            
            ((PropDataGridConfig)newObject).MultiSelection = MultiSelection;

            ((PropDataGridConfig)newObject).GridLinesVisibility = GridLinesVisibility;

            return newObject;

        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Compares this instance to other and determines the relative order of them
        /// </summary>
        public int CompareTo(object obj)
        {
            // Returns 0 only when every compared setting matches and 1 otherwise, including when
            // obj is not a PropDataGridConfig. It never returns a negative value.
            PropDataGridConfig p = obj as PropDataGridConfig;

            if (p == null)
                return 1;

            int cmp;
            bool bcmp;

            cmp = Type;
            if (cmp.CompareTo(p.Type) != 0)
                return 1;
            // Two null table names count as equal. A null on only one side counts as different.
            if (Table != null)
            {
                if (Table.CompareTo(p.Table) != 0)
                    return 1;
            }
            else if (p.Table != null)
                return 1;
            if (Filter.CompareTo(p.Filter) != 0)
                return 1;
            if (OrderBy.CompareTo(p.OrderBy) != 0)
                return 1;
            if (Query.CompareTo(p.Query) != 0)
                return 1;

            bcmp = IsFreeQuery;
            if (bcmp.CompareTo(p.IsFreeQuery) != 0)
                return 1;
            if (HeaderForeground.CompareTo(p.HeaderForeground) != 0)
                return 1;
            if (HeaderBackground.CompareTo(p.HeaderBackground) != 0)
                return 1;
            if (CellForeground.CompareTo(p.CellForeground) != 0)
                return 1;
            if (CellBackground.CompareTo(p.CellBackground) != 0)
                return 1;
            if (SelectedCellForeground.CompareTo(p.SelectedCellForeground) != 0)
                return 1;
            if (SelectedCellBackground.CompareTo(p.SelectedCellBackground) != 0)
                return 1;
            // Columns are compared one by one in order, so the same columns in a different order
            // count as different.
            if (IsColumnsFieldsEqual(p.Columns) != true)
                return 1;

            cmp = HistoryOffset;
            if (cmp.CompareTo(p.HistoryOffset) != 0)
                return 1;
            if (CsvConfig.CompareTo(p.CsvConfig) != 0)
                return 1;
            if (TagError.CompareTo(p.TagError) != 0)
                return 1;
            bcmp = MultiSelection;
            if (bcmp.CompareTo(p.MultiSelection) != 0)
                return 1;
            cmp = GridLinesVisibility;
            if (cmp.CompareTo(p.GridLinesVisibility) != 0)
                return 1;

            // The connection is compared last, after all the display and column settings.
            if (ConnectionItem.CompareTo(p.ConnectionItem) != 0)
                return 1;

            return 0;
        }

        public bool IsColumnsFieldsEqual(PHIObservableCollectionWpf<DataGridColumn> oFiels)
        {
            // Returns false at once when the counts differ. Otherwise each pair at the same
            // position must compare as 0.
            if (oFiels.Count != Columns.Count)
                return false;

            for (int i = 0; i < oFiels.Count; i++)
            {
                if (oFiels[i].CompareTo(Columns[i]) != 0)
                    return false;
            }
            return true;
        }

        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            // A second call does nothing because the disposed flag is checked first.
            if (_disposed)
                return;

            if (disposing)
            {
                // Handlers are removed before the children are disposed, so their disposal does
                // not raise notifications on this object.
                SetNotificationChanges(false);

                if (_headerBackground != null)
                    _headerBackground.Dispose();
                if (_headerForeground != null)
                    _headerForeground.Dispose();

                if (_cellBackground != null)
                    _cellBackground.Dispose();
                if (_cellForeground != null)
                    _cellForeground.Dispose();
                if (_selectedCellBackground != null)
                    _selectedCellBackground.Dispose();
                if (_selectedCellForeground != null)
                    _selectedCellForeground.Dispose();
                if (_filterDates != null)
                    _filterDates.Dispose();
                if (_csvConfig != null)
                    _csvConfig.Dispose();

                // Each column is disposed before the collection is emptied, and the fields are
                // nulled afterward so the released objects are no longer referenced.
                if (_columns != null)
                {
                    foreach (var item in _columns)
                        item.Dispose();
                    _columns.Clear();
                }

                _tagError = null;
                _headerBackground = null;
                _headerForeground = null;
                _cellBackground = null;
                _cellForeground = null;
                _selectedCellBackground = null;
                _selectedCellForeground = null;
                _filterDates = null;
                _csvConfig = null;
                _columns = null;
            }

            // The base cleanup runs before the disposed flag is set.
            base.Dispose(disposing);
            _disposed = true;
        }
        #endregion
        #endregion
    }
}
