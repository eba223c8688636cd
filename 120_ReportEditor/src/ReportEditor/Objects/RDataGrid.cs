/*
 * Holds the settings of one report data grid as serializable property objects and turns them into
 * a System.Windows.Documents.Table, built with a header row and one row per data record. The
 * constructors fill these settings from defaults, by copying another grid, or by reading them back
 * from an existing Table and its surrounding Figure. CreateTable reads the settings and the rows
 * that GetTableValues returns. At runtime those rows come from a database query; in the editor
 * they are a single demo row. Property change notifications from the alignment combo and the
 * config are forwarded to the base class, and some config changes rebuild the columns and the
 * table in place. OnDeserialized fills in any members that stored data lacks and runs a one-time
 * column alignment step.
 */
using System.ComponentModel;
using System.Windows.Documents;
using System;
using ConfigSuite;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using Editors.PropertyObjects;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using System.Windows;
using ConfigSuite.AttributeHelper;
using System.Windows.Media;
using static System.Math;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using Editors;

namespace ReportEditor.Objects
{
    /// <summary>
    /// Definiert ein Datengrid.
    /// </summary>
    [DataContract(Name = "RDataGrid", Namespace = "ReportEditor")]
    public class RDataGrid : AbstractPropertyContainer
    {
        #region Fields

        /// <summary>
        /// Der Name des Datengrids.
        /// </summary>
        [DataMember(Name = "Name")]
        private string _name;

        /// <summary>
        /// Die Formatierung für den Kopfbereich.
        /// </summary>
        [DataMember(Name="HeaderFormat")]
        private PropEditFont _headerFormat;

        /// <summary>
        /// Die Formatierung für den Zellenbereich.
        /// </summary>
        [DataMember(Name = "CellFormat")]
        private PropEditFont _cellFormat;

        /// <summary>
        /// Die Ausrichtung der Überschriften.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "HeaderTextAlignment", IsRequired = false)]
        private PropCombo _headerTextAlignment;

        /// <summary>
        /// Die Textausrichtung der Inhalte.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CellTextAlignment", IsRequired = false)]
        private PropCombo _cellTextAlignment;

        /// <summary>
        /// Die Höhe des Kopfbereichs.
        /// </summary>
        [DataMember(Name = "HeaderHeight")]
        private PropEditDouble _headerHeight;

        /// <summary>
        /// Die Höhe des Zellenbereichs.
        /// </summary>
        [DataMember(Name = "CellHeight")]
        private PropEditDouble _cellHeight;

        /// <summary>
        /// Die Konfiguration des Datengrids.
        /// </summary>
        [DataMember(Name = "Config")]
        private PropDataGridConfig _config;

        /// <summary>
        /// Die Ausrichtung des Datengrids.
        /// </summary>
        [DataMember(Name="Alignment")]
        private PropCombo _dataGridAlignment;

        /// <summary>
        /// Gibt an ob die Columns für die Exportierten Files ausgerichtet sind.
        /// </summary>
        [DataMember(Name = "UpdatedColumnsAlign")]
        private bool _columnsAlignUpdated;

        /// <summary>
        /// Die Table, welche in Word Interop und in OpenSource1 verwendet wird für das Layout des Datengrids in PDFs/Papier.
        /// </summary>
        private Table _table;

        /// <summary>
        /// Figure für OpenSource2.
        /// </summary>
        public Figure _figure;

        /// <summary>
        /// Gibt an ob die Komponente gelöscht ist.
        /// </summary>
        private bool _isDisposed;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Konstruktor des Datengrids.
        /// </summary>
        /// <param name="name">Der Name des Datengrids.</param>
        public RDataGrid(string name) : base()
        {
            // Every constructor first gives each property field a fresh object, because
            // InitializeProperties and the code after it write into these objects without null
            // checks.
            _name = "";
            _headerFormat = new PropEditFont();
            _cellFormat = new PropEditFont();
            _headerTextAlignment = new PropCombo();
            _cellTextAlignment = new PropCombo();
            _headerHeight = new PropEditDouble();
            _cellHeight = new PropEditDouble();
            _config = new PropDataGridConfig();
            _dataGridAlignment = new PropCombo();

            // Defaults are applied before the name and type are set, so the later assignments are
            // not overwritten.
            InitializeProperties();

            _name = name;
            // Type 0 is the value that CreateTable and GetTableValues test. With 0 the editor adds
            // no placeholder header cell, and at runtime an explicit column list is built for the
            // query.
            _config.Type = 0;

            // Erstellen der Überschrift.
            _config.UpdateColumns();

            // Änderung der Ausrichtungen.
            InitializeDataGridAlignments();

            // Erstellen des DataGrids.
            _table = GetTable(true);
        }
        
        
        /// <summary>
        /// Kopier Konstruktor.
        /// </summary>
        /// <param name="datagrid">Das Datengrid, welches kopiert werden soll.</param>
        public RDataGrid(RDataGrid datagrid) : base()
        {
            // The copy gets its own property objects instead of sharing the source's, so later
            // edits on one grid do not reach the other through these fields.
            _name = "";
            _headerFormat = new PropEditFont();
            _cellFormat = new PropEditFont();
            _headerTextAlignment = new PropCombo();
            _cellTextAlignment = new PropCombo();
            _headerHeight = new PropEditDouble();
            _cellHeight = new PropEditDouble();
            _config = new PropDataGridConfig();
            _dataGridAlignment = new PropCombo();

            // Anpassen des Datagrids.
            InitializeProperties();
            _name = datagrid.Name;
            // The config comes from Clone rather than by reference, and UpdateColumns then runs on
            // the clone.
            _config = (PropDataGridConfig)datagrid._config.Clone();
            _config.UpdateColumns();
            // Übernehmen der Formatierung.
            _headerFormat.Family = datagrid.HeaderFormat.Family;
            // Only Family, Size, Italic and Bold are copied for both fonts. HorizontalLayout and
            // UnderlineVisibility keep the values InitializeProperties set.
            _headerFormat.Size = datagrid.HeaderFormat.Size;
            _headerFormat.Italic = datagrid.HeaderFormat.Italic;
            _headerFormat.Bold = datagrid.HeaderFormat.Bold;
            _cellFormat.Family = datagrid.CellFormat.Family;
            _cellFormat.Size = datagrid.CellFormat.Size;
            _cellFormat.Italic = datagrid.CellFormat.Italic;
            _cellFormat.Bold = datagrid.CellFormat.Bold;
            _headerHeight.Value = datagrid.HeaderHeight.Value;
            _cellHeight.Value = datagrid.CellHeight.Value;
            // Only the indices are copied. The option lists already hold the same four entries
            // from InitializeProperties, so an index means the same alignment in both grids.
            _headerTextAlignment.SelectedIndex = datagrid.HeaderTextAlignment.SelectedIndex;
            _cellTextAlignment.SelectedIndex = datagrid.CellTextAlignment.SelectedIndex;
            // Resets SelectedIndex to 0, so the source's alignment is taken over afterwards.
            InitializeDataGridAlignments();
            _dataGridAlignment.SelectedIndex = datagrid.DataGridAlignment.SelectedIndex;
            // The copy builds its own Table instance.
            _table = GetTable(true);
        }

        /// <summary>
        /// Erstellt ein Datengrid aus einem bestehenden Table.
        /// </summary>
        /// <param name="table">Der Table, aus dem die Einstellungen übernommen werden.</param>
        public RDataGrid(Table table) : base()
        {
            _name = "";
            _headerFormat = new PropEditFont();
            _cellFormat = new PropEditFont();
            _headerTextAlignment = new PropCombo();
            _cellTextAlignment = new PropCombo();
            _headerHeight = new PropEditDouble();
            _cellHeight = new PropEditDouble();
            _config = new PropDataGridConfig();
            _dataGridAlignment = new PropCombo();

            // With a null table the constructor stops after creating the empty property objects.
            // InitializeProperties does not run, so fonts, heights and alignment options keep
            // whatever the new objects hold, and _table stays null.
            if (table == null)
            {
                return;
            }

            InitializeProperties();

            // CreateTable writes the grid name into Tag, so a table built by this class gives back
            // its name here. A table without a Tag is named "DataGrid".
            _name = table.Tag != null ? table.Tag.ToString() : "DataGrid";
            _table = table;

            // Übernehmen der Spalten aus der Kopfzeile.
            if (_table.Columns != null && _table.RowGroups.Count > 0 && _table.RowGroups.First().Rows.Count > 0 && _table.RowGroups.First().Rows.First().Cells.Count > 0)
            {
                // The first row of the first row group is taken as the header row, the same layout
                // CreateTable produces.
                var headerCells = _table.RowGroups.First().Rows.First().Cells;

                foreach (System.Windows.Documents.TableCell cell in headerCells)
                {
                    // A header cell becomes a column only when a TableColumn exists at its
                    // position. Extra header cells beyond Columns.Count are dropped.
                    int index = headerCells.IndexOf(cell);

                    if (_table.Columns.Count > index)
                    {
                        // This expects each header cell to hold a Paragraph whose first inline is
                        // a Run, as CreateTable builds them. An empty cell makes First() throw,
                        // and other block or inline types make the cast throw.
                        string header = ((System.Windows.Documents.Run)((System.Windows.Documents.Paragraph)cell.Blocks.First()).Inlines.First()).Text;
                        // A header of "Timestamp" or "ts", in any case and with surrounding
                        // spaces, marks the column as a date/time column.
                        bool isDateTime = header.Trim().ToLower().Equals("timestamp") || header.Trim().ToLower().Equals("ts");
                        // The header text serves as both name and header. The width is the
                        // TableColumn's GridLength value truncated to int, so 120.7 becomes 120.
                        Config.Columns.Add(new DataGridColumn(header, header, string.Empty, (int)_table.Columns[index].Width.Value, isDateTime, false, 0, "", 1, 0));
                    }
                }
            }

            // Übernehmen der Formatierung der Kopfzeile.
            if (_table.RowGroups.Count > 0 && _table.RowGroups.First().Rows.Count > 0 && _table.RowGroups.First().Rows.First().Cells.Count > 0)
            {
                // Header colours and font come from the first header cell only, and are treated as
                // valid for the whole row.
                var headerCell = _table.RowGroups.First().Rows.First().Cells.First();
                Config.HeaderBackground.SelectedBrush = headerCell.Background;
                Config.HeaderForeground.SelectedBrush = headerCell.Foreground;
                HeaderFormat.Family = headerCell.FontFamily.Source;
                // CreateTable writes FontSize as Size * 1.35, and multiplying by 0.74 and rounding
                // reverses that. For example, 12 gives 16.2, which gives 11.988, which rounds back
                // to 12.
                HeaderFormat.Size = Math.Round(headerCell.FontSize * 0.74);
                // Italic is detected by comparing with the FontStyle parsed from "Italic". Bold is
                // detected only for a weight of exactly 700, so a weight of 600 reads as not bold.
                HeaderFormat.Italic = headerCell.FontStyle.Equals((System.Windows.FontStyle)new System.Windows.FontStyleConverter().ConvertFrom("Italic"));
                HeaderFormat.Bold = headerCell.FontWeight.Equals(System.Windows.FontWeight.FromOpenTypeWeight(700));
                HeaderHeight.Value = headerCell.LineHeight;
                // Left, Center and Right map to 0, 1 and 2. Any other value, including Justify,
                // maps to 3, which mirrors GetTextAlignment.
                HeaderTextAlignment.SelectedIndex = headerCell.TextAlignment == System.Windows.TextAlignment.Left ? 0 : headerCell.TextAlignment == System.Windows.TextAlignment.Center ? 1 : headerCell.TextAlignment == System.Windows.TextAlignment.Right ? 2 : 3;
            }

            // Übernehmen der Formatierung der Zellen.
            if (_table.RowGroups.Count > 0 && _table.RowGroups.First().Rows.Count > 1 && _table.RowGroups.First().Rows[1].Cells.Count > 0)
            {
                // Cell formatting is read from the first cell of the second row. A table with only
                // a header row keeps the defaults from InitializeProperties.
                var valueCell = _table.RowGroups.First().Rows[1].Cells.First();
                Config.CellBackground.SelectedBrush = valueCell.Background;
                Config.CellForeground.SelectedBrush = valueCell.Foreground;
                CellFormat.Family = valueCell.FontFamily.Source;
                CellFormat.Size = Math.Round(valueCell.FontSize * 0.74);
                CellFormat.Italic = valueCell.FontStyle.Equals((System.Windows.FontStyle)new System.Windows.FontStyleConverter().ConvertFrom("Italic"));
                CellFormat.Bold = valueCell.FontWeight.Equals(System.Windows.FontWeight.FromOpenTypeWeight(700));
                CellHeight.Value = valueCell.LineHeight;
                CellTextAlignment.SelectedIndex = valueCell.TextAlignment == System.Windows.TextAlignment.Left ? 0 : valueCell.TextAlignment == System.Windows.TextAlignment.Center ? 1 : valueCell.TextAlignment == System.Windows.TextAlignment.Right ? 2 : 3;
            }

            // This sets the alignment options and index 0 before the figure is inspected. A table
            // not placed in a Figure therefore keeps index 0.
            InitializeDataGridAlignments();

            // Übernehmen der Ausrichtung der umgebenden Figur.
            if (_table.Parent is System.Windows.Documents.Figure figure)
            {
                // PageLeft maps to 0 and PageRight to 2. Every other anchor, PageCenter included,
                // maps to 1, which is the reverse of SetAlign.
                switch (figure.HorizontalAnchor)
                {
                    case FigureHorizontalAnchor.PageLeft:
                        DataGridAlignment.SelectedIndex = 0;
                        break;

                    case FigureHorizontalAnchor.PageRight:
                        DataGridAlignment.SelectedIndex = 2;
                        break;

                    default:
                        DataGridAlignment.SelectedIndex = 1;
                        break;
                }
            }

            // An imported table is Type 1 unless it matches the fixed layout checked below.
            Config.Type = 1;

            // Erkennen des Standardlayouts mit festen Spalten.
            if (Config.Columns.Count == 5
                && Config.Columns[0].Header == "User" && Config.Columns[0].Width == 50
                && Config.Columns[1].Header == "Action" && Config.Columns[1].Width == 50
                && Config.Columns[2].Header == "Message" && Config.Columns[2].Width == 120
                && Config.Columns[3].Header == "Comment" && Config.Columns[3].Width == 120
                && Config.Columns[4].Header == "Timestamp" && Config.Columns[4].Width == 140)
            {
                // Type 0 is chosen only when exactly five columns have exactly these headers and
                // widths. Any other header text or width keeps Type 1.
                Config.Type = 0;
                Config.Columns[4].IsDateTime = true;
            }
        }

        /// <summary>
        /// Inititalisiert die Propertys.
        /// </summary>
        private void InitializeProperties()
        {
            // Both fonts start with the same defaults: Segoe UI at size 12, horizontal layout, and
            // underline control hidden.
            _headerFormat.HorizontalLayout = true;
            _headerFormat.Family = "Segoe UI";
            _headerFormat.Size = 12;
            _headerFormat.UnderlineVisibility = System.Windows.Visibility.Hidden;

            _cellFormat.HorizontalLayout = true;
            _cellFormat.Family = "Segoe UI";
            _cellFormat.Size = 12;
            _cellFormat.UnderlineVisibility = System.Windows.Visibility.Hidden;

            // A height of 25 is used when no other value is set. CreateTable turns a height of 0
            // or less into a line height of 1.
            _headerHeight.Value = 25;
            _cellHeight.Value = 25;

            // The four options are listed as Left, Center, Right, Justify. Their indices 0 to 3
            // match GetTextAlignment and the mapping in the table constructor.
            _headerTextAlignment.Options = new System.Collections.Generic.List<string>() { ConfigSuite.Internationalization.StringTable.TextAlignLeft, ConfigSuite.Internationalization.StringTable.TextAlignCenter, ConfigSuite.Internationalization.StringTable.TextAlignRight, ConfigSuite.Internationalization.StringTable.TextAlignJustify };
            _cellTextAlignment.Options = new System.Collections.Generic.List<string>() { ConfigSuite.Internationalization.StringTable.TextAlignLeft, ConfigSuite.Internationalization.StringTable.TextAlignCenter, ConfigSuite.Internationalization.StringTable.TextAlignRight, ConfigSuite.Internationalization.StringTable.TextAlignJustify };
            // Grids built by a constructor are marked as already aligned. The flag is serialized,
            // so OnDeserialized skips InitializeColumnsAlign when it loads them again.
            _columnsAlignUpdated = true;
        }

        /// <summary>
        /// Initialisert die Datagridausrichtungsmöglichkeietn.
        /// </summary>
        private void InitializeDataGridAlignments()
        {
            // Initialisieren der Ausrichtungsmöglichkeiten.
            string[] values = System.Enum.GetNames(typeof(DataGridAlignmentEnum));
            // The option list holds the names of DataGridAlignmentEnum in declaration order, and
            // SetAlign reads the selected position 0, 1 or 2.
            List<string> list = new List<string>();

            for (int i = 0; i < values.Length; i++)
            {
                list.Add(values[i]);
            }

            // The else branch is reached from OnDeserialized when the stored data had no alignment
            // member.
            if (_dataGridAlignment != null)
            {
                _dataGridAlignment.Options = list;
            }
            else
            {
                _dataGridAlignment = new PropCombo();
                _dataGridAlignment.Options = list;
            }

            // Every call resets the selection to 0, so callers that need another alignment assign
            // it afterwards, as the copy and table constructors do.
            _dataGridAlignment.SelectedIndex = 0;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Formatierung den Kopbereich.
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_HeaderFont")]
        [AttributeDescription("Description_HeaderFont")]
        [AttributeDisplayName("DisplayName_HeaderFont")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(1)]
        public PropEditFont HeaderFormat { get { return _headerFormat; } set { _headerFormat = value; } }

        /// <summary>
        /// Formattierung der Zellen.
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(2)]
        [AttributeDisplayName("DisplayName_CellFont")]
        [AttributeDescription("Description_CellFont")]
        [AttributeTooltip("PropertyGrid_Config_CellsFont")]
        public PropEditFont CellFormat { get { return _cellFormat; } set { _cellFormat = value; } }

        /// <summary>
        /// Die Ausrichtung der Text im Header.
        /// </summary>
        [Browsable(false)]
        public PropCombo HeaderTextAlignment { get { return _headerTextAlignment; } set { _headerTextAlignment = value; } }

        /// <summary>
        /// Die Ausrichtung des Textes im Table.
        /// </summary>
        [Browsable(false)]
        public PropCombo CellTextAlignment { get { return _cellTextAlignment; } set { _cellTextAlignment = value; } }

        /// <summary>
        /// Beschreibt die Höhe der Überschriften.
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_HeaderHeight")]
        [AttributeDescription("Description_HeaderHeight")]
        [AttributeDisplayName("DisplayName_HeaderHeight")]
        [OrderCategory(5)]
        [AttributeCategory("Category_Configuration")]
        public PropEditDouble HeaderHeight { get { return _headerHeight; } set { _headerHeight = value; } }

        /// <summary>
        /// Beschreibt die Höhe der Zellen.
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_CellsHeight")]
        [AttributeDescription("Description_CellHeight")]
        [OrderCategory(6)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_CellHeight")]
        public PropEditDouble CellHeight
        {
            get
            {
                return _cellHeight;
            }
            set
            {
                _cellHeight = value;
            }
        }

        /// <summary>
        /// Gibt die Ausrichtung des Datengrids an.
        /// </summary>
        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Config_TableAlignment")]
        [AttributeDescription("Description_TableAlignment")]
        [AttributeDisplayName("DisplayName_TableAlignment")]
        [OrderAttribute(7)]
        public PropCombo DataGridAlignment
        {
            get
            {
                return _dataGridAlignment;
            }
            set
            {
                // Assigning the same combo again does nothing. No change notification is raised by
                // this setter in either case.
                if (_dataGridAlignment == value)
                {
                    return;
                }

                _dataGridAlignment = value;
            }
        }

        /// <summary>
        /// Die Konfiguration des Datengrids.
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_DataGridConfig")]
        [AttributeDescription("Description_DataGridConfig")]
        [AttributeDisplayName("DisplayName_DataGridConfig")]
        [OrderCategory(8)]
        [AttributeCategory("Category_Configuration")]
        public PropDataGridConfig Config
        {
            get
            {
                return _config;
            }
            set
            {
                _config = value;
            }
        }

        /// <summary>
        /// Der Name des Datengrids.
        /// </summary>
        [Browsable(false)]
        public string Name 
        { 
            get 
            { 
                return _name; 
            } 
            set 
            { 
                _name = value; 
            } 
        }

        /// <summary>
        /// Gibt die Tabelle zurück.
        /// </summary>
        [Browsable(false)]
        public Table Table
        {
            // The getter returns the current table without rebuilding it. Call GetTable(true) to
            // apply changed settings.
            get
            {
                return _table;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Gibt den Table des Datengrids zurück.
        /// </summary>
        /// <param name="force">Ist dieser Wert auf true gesetzt wird der Table neu erstellt.</param>
        public Table GetTable(bool force, List<List<object>> values = null)
        {
            // The cached table is returned unless force is set or no table exists yet. With force,
            // CreateTable refills the same Table object, so references held elsewhere see the new
            // content.
            if (_table != null && !force)
            {
                return _table;
            }

            // The values argument is passed on unchanged, so a null values argument lets
            // CreateTable fetch rows through GetTableValues.
            CreateTable(values);

            return _table;
        }

        /// <summary>
        /// Setzt den Table auf ein gegebenen Wert.
        /// </summary>
        /// <param name="table">Der neue Wert des Tabless.</param>
        public void SetTable(Table table)
        {
            // The new table is only stored here. The next CreateTable call clears it and refills
            // it with this grid's layout.
            _table = table;
        }

        /// <summary>
        /// Erstellt den Table des DataGrids.
        /// </summary>
        /// <param name="values">Die Werte die angezeigt werden sollen.</param>
        /// <returns>Gibt den Table zurück.</returns>
        public Table CreateTable(List<List<object>> values = null)
        {
            double cellSpacing = 0.123456;
            
            // An existing Table instance is reused rather than replaced.
            if (_table == null)
            {
                _table = new Table();
            }

            _table.BorderBrush = System.Windows.Media.Brushes.Black;

            // The outer border is 0.5 thick only for the setting Alle. For every other setting the
            // outer border is 0, and the lines come from the cell borders set below.
            if (_config.GridLinesVisibility == Editors.PropertyObjects.EnumEdit.GridLinesEnum.Alle)
            {
                _table.BorderThickness = new System.Windows.Thickness(0.5);
            }
            else
            {
                _table.BorderThickness = new System.Windows.Thickness(0);
            }

            // Columns and row groups are cleared first, so repeated calls do not stack old rows or
            // columns onto the new ones.
            _table.Columns.Clear();
            _table.RowGroups.Clear();
            _table.CellSpacing = cellSpacing;
            // Tag carries the grid name so that the table constructor can read it back.
            _table.Tag = this.Name;
            _table.Name = this.Name;

            System.Windows.GridLengthConverter gridLengthConverter = new System.Windows.GridLengthConverter();

            // Every config column, hidden ones included, gets a TableColumn. A width of 120
            // becomes the string "120", which GridLengthConverter reads as 120 device-independent
            // pixels.
            foreach (DataGridColumn column in _config.Columns)
            {
                var tableColumns = new System.Windows.Documents.TableColumn();
                tableColumns.Width = (System.Windows.GridLength)gridLengthConverter.ConvertFromString(column.Width.ToString());
                _table.Columns.Add(tableColumns);
            }

            // A single row group holds the header row followed by all data rows.
            _table.RowGroups.Add(new TableRowGroup());
            var HeaderRow = new TableRow();
            HeaderRow.Foreground = _config.HeaderForeground.SelectedBrush;
            _table.RowGroups[0].Rows.Add(HeaderRow);

            // i counts the visible header cells. After the header loop it is reused as the minimum
            // number of cells per data row.
            int i = 0;

            foreach (DataGridColumn column in _config.Columns)
            {
                // A hidden column gets no header cell but still has its TableColumn above.
                if (!column.HideColumn)
                {
                    var cell = new System.Windows.Documents.TableCell(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(column.Header)));
                    cell.BorderBrush = System.Windows.Media.Brushes.Black;

                    if (_config.GridLinesVisibility == Editors.PropertyObjects.EnumEdit.GridLinesEnum.Alle)
                    {
                        cell.BorderThickness = new System.Windows.Thickness(1);
                    }
                    else if (_config.GridLinesVisibility == Editors.PropertyObjects.EnumEdit.GridLinesEnum.Horizontal)
                    {
                        // With horizontal lines, each header cell gets a top border of 1 and a
                        // bottom border of 0.5.
                        cell.BorderThickness = new System.Windows.Thickness(0, 1, 0, 0.5);
                    }
                    else if (_config.GridLinesVisibility == Editors.PropertyObjects.EnumEdit.GridLinesEnum.Vertical)
                    {
                        // For vertical lines i is the visible position, compared with the last
                        // config index. With three visible columns the thicknesses are
                        // (1,0,0.5,0), (0.5,0,0.5,0) and (0.5,0,1,0).
                        cell.BorderThickness = new System.Windows.Thickness(i == 0 ? 1 : 0.5, 0, i == _config.Columns.Count - 1 ? 1 : 0.5, 0);
                    }
                    else if (_config.GridLinesVisibility == Editors.PropertyObjects.EnumEdit.GridLinesEnum.Keine)
                    {
                        cell.BorderThickness = new System.Windows.Thickness(0);
                    }

                    cell.Background = _config.HeaderBackground.SelectedBrush;
                    cell.Foreground = _config.HeaderForeground.SelectedBrush;
                    cell.FontFamily = new System.Windows.Media.FontFamily(HeaderFormat.Family);
                    // The stored size is scaled by 1.35 for display, so a size of 12 is drawn at
                    // 16.2. The table constructor reverses this with 0.74.
                    cell.FontSize = HeaderFormat.Size * 1.35;
                    cell.FontStyle = (System.Windows.FontStyle)new System.Windows.FontStyleConverter().ConvertFrom(HeaderFormat.Italic ? "Italic" : "Normal");
                    cell.FontWeight = System.Windows.FontWeight.FromOpenTypeWeight(HeaderFormat.Bold ? 700 : 400);
                    // A null height leaves LineHeight at the cell's default. A height of 0 or less
                    // is clamped to 1.
                    if (HeaderHeight.Value.HasValue)
                    {
                        if (HeaderHeight.Value.Value > 0)
                        {
                            cell.LineHeight = HeaderHeight.Value.Value;
                        }
                        else
                        {
                            cell.LineHeight = 1;
                        }
                    }
                    // The alignment comes from each column's HeaderAlign, not from the grid-wide
                    // HeaderTextAlignment combo.
                    cell.TextAlignment = GetTextAlignment(column.HeaderAlign);
                    HeaderRow.Cells.Add(cell);
                    i++;
                }
            }

            // Wenn es sich nicht um die Runtimeversion handelt wird eine Extraspalte angelegt um das verschieben der Felder zu vereinfachen.
            if (!Program.IsRuntime && _config.Type != 0)
            {
                // The placeholder header cell is added only in the editor, for grids not of Type
                // 0, when no column is visible. It is not counted in i. Its LineHeight reads
                // HeaderHeight.Value.Value directly, so that height must have a value here.
                if (_config.Columns.FirstOrDefault(c => !c.HideColumn) == null)
                {
                    var cell = new System.Windows.Documents.TableCell(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run("Header")));
                    cell.BorderBrush = System.Windows.Media.Brushes.Black;
                    cell.BorderThickness = new System.Windows.Thickness(1);
                    cell.Background = _config.HeaderBackground.SelectedBrush;
                    cell.Foreground = _config.HeaderForeground.SelectedBrush;
                    cell.FontFamily = new System.Windows.Media.FontFamily(HeaderFormat.Family);
                    cell.FontSize = HeaderFormat.Size * 1.35;
                    cell.FontStyle = (System.Windows.FontStyle)new System.Windows.FontStyleConverter().ConvertFrom(HeaderFormat.Italic ? "Italic" : "Normal");
                    cell.FontWeight = System.Windows.FontWeight.FromOpenTypeWeight(HeaderFormat.Bold ? 700 : 400);
                    cell.LineHeight = HeaderHeight.Value.Value;
                    cell.TextAlignment = System.Windows.TextAlignment.Center;
                    HeaderRow.Cells.Add(cell);
                }
            }

            // Inhaltsbereich des Datengrids.
            var rows = _table.RowGroups[0].Rows;
            // valuesCount is 1 for null or empty values and the row count otherwise. It is used
            // only to size the row collection.
            int valuesCount = values == null ? 1 : values.Count == 0 ? 1 : values.Count;
            // The rows collection holds just the header row at this point. With 10 value rows the
            // capacity becomes Max(10, 1) = 10.
            rows.Capacity = Math.Max(valuesCount, rows.Count);

            // This cell is never added to the table. It only holds the shared data-cell formatting
            // that each new cell copies.
            var TableCell = new System.Windows.Documents.TableCell();
            TableCell.BorderBrush = System.Windows.Media.Brushes.Black;
            TableCell.Background = _config.CellBackground.SelectedBrush;
            TableCell.Foreground = _config.CellForeground.SelectedBrush;
            TableCell.FontFamily = new System.Windows.Media.FontFamily(CellFormat.Family);
            TableCell.FontSize = CellFormat.Size * 1.35;
            TableCell.FontStyle = (System.Windows.FontStyle)new System.Windows.FontStyleConverter().ConvertFrom(CellFormat.Italic ? "Italic" : "Normal");
            TableCell.FontWeight = System.Windows.FontWeight.FromOpenTypeWeight(CellFormat.Bold ? 700 : 400);

            // The cell height follows the same rule as the header: null leaves the default, and 0
            // or less becomes 1.
            if (_cellHeight.Value.HasValue)
            {
                if (_cellHeight.Value.Value > 0)
                {
                    TableCell.LineHeight = _cellHeight.Value.Value;
                }
                else
                {
                    TableCell.LineHeight = 1;
                }
            }

            // Berechnet die werte aus der Datenbank.

            Dictionary<string, Kernel.DataBaseHelper.DatabaseManager> usedDBs = new ();

            // Without caller values, the rows come from GetTableValues with a fresh local
            // dictionary. A non-null list is used as given, so an empty list produces a table with
            // only the header row.
            values = values == null ? GetTableValues(ref usedDBs) : values;

            int j = 0;

            // Hinzufügen der Inhalte.
            foreach (List<object> value in values)
            {
                var tableRow = new System.Windows.Documents.TableRow();
                // i grows to the widest row seen so far. For example, with 3 visible headers and a
                // first row of 5 values, that row and every later row get at least 5 cells, with
                // missing values shown as "".
                i = Math.Max(i, value.Count);

                for (int k = 0; k < i; k++)
                {
                    // Value position k is matched to config column k, so row values must be
                    // ordered by config column, hidden ones included. A position beyond the
                    // configured columns always gets a cell.
                    if (_config.Columns.Count <= k || !_config.Columns[k].HideColumn)
                    {
                        // Each present value is shown through ToString, so a null element throws
                        // here.
                        var cell = new System.Windows.Documents.TableCell(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(value.Count > k ? value[k].ToString() : "" )));
                        cell.BorderBrush = TableCell.BorderBrush;

                        if (_config.GridLinesVisibility == Editors.PropertyObjects.EnumEdit.GridLinesEnum.Alle)
                        {
                            cell.BorderThickness = new System.Windows.Thickness(1);
                        }
                        else if (_config.GridLinesVisibility == Editors.PropertyObjects.EnumEdit.GridLinesEnum.Horizontal)
                        {
                            // With horizontal lines, data cells get a 0.5 top border. Only the
                            // last row (j == values.Count - 1) gets a bottom border of 1.
                            cell.BorderThickness = new System.Windows.Thickness(0, 0.5, 0, j == values.Count - 1 ? 1 : 0.5);
                        }
                        else if (_config.GridLinesVisibility == Editors.PropertyObjects.EnumEdit.GridLinesEnum.Vertical)
                        {
                            // Data rows use the config index k for the edge checks, while the
                            // header uses its count of visible cells.
                            cell.BorderThickness = new System.Windows.Thickness(k == 0 ? 1 : 0.5, 0, k == _config.Columns.Count - 1 ? 1 : 0.5, 0);
                        }
                        else if (_config.GridLinesVisibility == Editors.PropertyObjects.EnumEdit.GridLinesEnum.Keine)
                        {
                            cell.BorderThickness = new System.Windows.Thickness(0);
                        }
                        
                        cell.Background = TableCell.Background;
                        cell.Foreground = TableCell.Foreground;
                        cell.FontFamily = TableCell.FontFamily;
                        cell.FontSize = TableCell.FontSize;
                        cell.FontStyle = TableCell.FontStyle;
                        cell.FontWeight = TableCell.FontWeight;
                        cell.LineHeight = TableCell.LineHeight;

                        // Cells beyond the configured columns keep the default text alignment.
                        if (_config.Columns.Count > k)
                        {
                            cell.TextAlignment = GetTextAlignment(_config.Columns[k].CellAlign);
                        }

                        tableRow.Cells.Add(cell);
                    }
                }

                j++;
                // Each data row is appended after the header row in the single row group.
                rows.Add(tableRow);
            }

            return _table;
        }

        /// <summary>
        /// Berechnet die TextAlignment des Datagrids.
        /// </summary>
        /// <param name="a">Der Wert.</param>
        /// <returns>Gibt die TextAlignment zurück.</returns>
        private System.Windows.TextAlignment GetTextAlignment(int a)
        {
            // Index 0 maps to Left, 1 to Center and 2 to Right. Every other value, negative ones
            // included, maps to Justify.
            System.Windows.TextAlignment textAlignment = System.Windows.TextAlignment.Left;

            switch (a)
            {
                case 0:
                    textAlignment = System.Windows.TextAlignment.Left;
                    break;

                case 1:
                    textAlignment = System.Windows.TextAlignment.Center;
                    break;

                case 2:
                    textAlignment = System.Windows.TextAlignment.Right;
                    break;

                default:
                    textAlignment = System.Windows.TextAlignment.Justify;
                    break;
            }

            return textAlignment;
        }

        /// <summary>
        /// Reads this grid's rows (GetTableValues) into dataGridData; grids load side by side, so
        /// the shared dictionaries are locked.
        /// </summary>
        public void GetReportDataSource(Dictionary<RDataGrid, List<List<object>>> dataGridData, Dictionary<string, Kernel.DataBaseHelper.DatabaseManager> usedDBs)
        {
            // The whole query runs inside the lock on usedDBs, so grids sharing that dictionary
            // run GetTableValues one at a time. Only the final store takes the lock on
            // dataGridData.
            List<List<object>> values;
            lock (usedDBs)
            {
                values = GetTableValues(ref usedDBs);
            }
            lock (dataGridData)
            {
                // The indexer replaces any rows already stored for this grid.
                dataGridData[this] = values;
            }
        }

        /// <summary>
        /// Gibt das Datenbord zurück.
        /// </summary>
        public List<List<object>> GetTableValues(ref Dictionary<string, Kernel.DataBaseHelper.DatabaseManager> usedDBs)
        {
            List<List<object>> values = null;

            // Database rows are read only at runtime with a config present. Otherwise the demo
            // branch below is used.
            if (Program.IsRuntime && Config != null)
            {
                // Erstellen der Werte aus der Datenbank.
                string columns = "";

                // Erstellen der Columns hinteren.
                if (Config.Type == 0 && _config.Columns.Count > 0)
                {
                    foreach(DataGridColumn c in _config.Columns)
                    {
                        // Names are lowercased and timestamp is wrapped in double quotes. For the
                        // columns User and Timestamp the loop builds: user, "timestamp", and the
                        // trailing separator is trimmed next.
                        columns += $"{c.Name.ToString().ToLower().Replace("timestamp", "\"timestamp\"")}, ";
                    }

                    if (columns.Length > 1)
                    {
                        // Removes the trailing comma and space that the loop left after the last
                        // name.
                        columns = columns.Remove(columns.Length - 2);
                    }
                }

                // For a Type other than 0, or when there are no columns, the column list is passed
                // as an empty string. The same usedDBs dictionary is passed on by reference.
                values = Config.GetTable(columns, Config.Filter, ref usedDBs, Config.OrderBy);
            }
            else
            {
                // Erstellen eine Demopreview.
                List<object> row = new ();
                values = new ();

                // The demo row has one entry per configured column, hidden ones included, so the
                // positions match CreateTable's index k. For three columns whose last one is a
                // date, the row is item0, item1 and the current time in the project's date format.
                if (_config.Columns.FirstOrDefault(c => !c.HideColumn) != null)
                {
                    for (int i = 0;i < _config.Columns.Count; i++)
                    {
                        if (_config.Columns[i].IsDateTime)
                        {
                            row.Add(DateTime.Now.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator));
                        }
                        else
                        {
                            row.Add($"item{i}");
                        }
                    }
                }
                else
                {
                    // When every column is hidden, or there are none, the demo row holds only
                    // item0.
                    row.Add($"item{0}");
                }

                values.Add(row);
            }

            return values;
        }

        /// <summary>
        /// Gibt den Index des DataGrids zurück.
        /// </summary>
        /// <returns>Gibt den Index des DataGrids zurück.</returns>
        public int GetDataGridIndex()
        {
            // "DataGrid12" gives 12, and a null or empty name gives -1. A name like "DataGrid" or
            // "DataGridX" gives 0, because TryParse sets its result to 0 when parsing fails. Any
            // other name gives -1.
            int i = -1;

            if (string.IsNullOrEmpty(_name))
            {
                return -1;
            }

            if (_name.StartsWith("DataGrid"))
            {
                int.TryParse(_name.Substring("DataGrid".Length), out i);
            }

            return i;
        }
        
        /// <summary>
        /// Liefert die Datablock.
        /// </summary>
        /// <returns>Gibt die Datablock zurück.</returns>
        public override string getIndex()
        {
            // Every grid returns the same fixed page name.
            return "ReportGrid.html";
        }

        /// <summary>
        /// Das DataGrid benachrichtigen das es sich geändert hat.
        /// </summary>
        /// <param name="activate">Wahr, wenn das Event aktiviert werden soll, sonst falsch.</param>
        public void SetNotificationChanges(bool activate)
        {
            // The alignment combo is hooked for both changing and changed notifications, the
            // config only for changed. Deactivation removes the same handlers.
            if (activate)
            {
                DataGridAlignment?.RegisterOnPropertyChanging(this.OnPropertyChanging);
                DataGridAlignment?.RegisterOnPropertyChanged(this.OnPropertyChanged);
                _config?.RegisterOnPropertyChanged(this.OnPropertyChanged);
            }
            else
            {
                DataGridAlignment?.UnregisterOnPropertyChanging(this.OnPropertyChanging);
                DataGridAlignment?.UnregisterOnPropertyChanged(this.OnPropertyChanged);
                _config?.UnregisterOnPropertyChanged(this.OnPropertyChanged);
            }
        }

        /// <summary>
        /// Setzt die Ausrichtung zu verändern.
        /// </summary>
        /// <param name="fig">Die Figur, desses Ausrichtung verändert werden soll.</param>
        public void SetAlign(System.Windows.Documents.Figure fig)
        {
            if (fig == null)
            {
                return;
            }

            // Index 0 maps to PageLeft, 1 to PageCenter and 2 to PageRight. Any other index leaves
            // the figure's anchor unchanged.
            int align = DataGridAlignment.SelectedIndex;

            switch (align)
            {
                case 0:
                    fig.HorizontalAnchor = FigureHorizontalAnchor.PageLeft;
                    break;

                case 1:
                    fig.HorizontalAnchor = FigureHorizontalAnchor.PageCenter;
                    break;

                case 2:
                    fig.HorizontalAnchor = FigureHorizontalAnchor.PageRight;
                    break;
            }
        }
        
        /// <summary>
        /// Wird aufgerufen wenn eine Eigenschaft verändert wird.
        /// </summary>
        /// <param name="s">Das Object.</param>
        /// <param name="e">Die Informationen</param>
        private void OnPropertyChanging(object s, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // The changing notification is forwarded to the base class with the same property
            // name.
            this.SetChanging(e.PropertyName);
        }

        /// <summary>
        /// Wird aufgerufen wenn eine Eigenschaft verändert wird.
        /// </summary>
        /// <param name="s">Das Object.</param>
        /// <param name="e">Die Informationen</param>
        private void OnPropertyChanged(object s, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every alignment change is reported as "DataGridAlignment" and does not rebuild the
            // table. The new anchor takes effect only when SetAlign is called.
            if (s == _dataGridAlignment)
            {
                    SetChanged("DataGridAlignment");
                    return;
            }
            else if (s == _config && (e.PropertyName == "Type" || e.PropertyName == "Path" || e.PropertyName == "IsFreeQuery" || e.PropertyName == "Table"))
            {
                _config.UpdateColumns();
                _table = GetTable(true);

                InitializeDataGridAlignments();
            }

            // Every other change, and the rebuild case, is forwarded under the original property
            // name.
            this.SetChanged(e.PropertyName);
        }

        /// <summary>
        /// Wird von WCF aufgerufen.
        /// </summary>
        /// <param name="context">Der Context.</param>
        [OnDeserialized]
        public void OnDeserialized(StreamingContext context)
        {
            // DataContractSerializer does not run the constructors, so members missing from stored
            // data arrive as null and get their defaults here.
            if (_headerFormat == null)
            {
                _headerFormat = new PropEditFont();
                _headerFormat.Family = "Segoe UI";
                _headerFormat.Size = 12;
            }

            // Underline control and horizontal layout are set again for both fonts after every
            // load, whether or not the font was stored.
            _headerFormat.UnderlineVisibility = System.Windows.Visibility.Hidden;
            _headerFormat.HorizontalLayout = true;

            if (_cellFormat == null)
            {
                _cellFormat = new PropEditFont();
                _cellFormat.Family = "Segoe UI";
                _cellFormat.Size = 12;
            }

            _cellFormat.UnderlineVisibility = System.Windows.Visibility.Hidden;
            _cellFormat.HorizontalLayout = true;

            if (_headerTextAlignment == null)
            {
                _headerTextAlignment = new PropCombo();
            }

            // An option list that is null or empty is filled with the same four entries
            // InitializeProperties uses, so the stored indices keep their meaning.
            if (this._headerTextAlignment.Options == null || this._headerTextAlignment.Options.Count == 0)
            {
                _headerTextAlignment.Options = new System.Collections.Generic.List<string>() { ConfigSuite.Internationalization.StringTable.TextAlignLeft, ConfigSuite.Internationalization.StringTable.TextAlignCenter, ConfigSuite.Internationalization.StringTable.TextAlignRight, ConfigSuite.Internationalization.StringTable.TextAlignJustify };
            }

            if (_cellTextAlignment == null)
            {
                _cellTextAlignment = new PropCombo();
            }

            if (_cellTextAlignment.Options == null || _cellTextAlignment.Options.Count == 0)
            {
                _cellTextAlignment.Options = new System.Collections.Generic.List<string>() { ConfigSuite.Internationalization.StringTable.TextAlignLeft, ConfigSuite.Internationalization.StringTable.TextAlignCenter, ConfigSuite.Internationalization.StringTable.TextAlignRight, ConfigSuite.Internationalization.StringTable.TextAlignJustify };
            }

            if (this._headerHeight == null)
            {
                _headerHeight = new PropEditDouble();
                _headerHeight.Value = 25;
            }

            if (_cellHeight == null)
            {
                _cellHeight = new PropEditDouble();
                _cellHeight.Value = 25;
            }

            if (_dataGridAlignment == null)
            {
                // A missing alignment combo is rebuilt with index 0. A stored one keeps its own
                // options and selection.
                InitializeDataGridAlignments();
            }

            // The step below runs once: only for data stored without the flag, or with it false.
            if (_columnsAlignUpdated)
            {
                return;
            }

            if (_config != null)
            {
                // The grid-wide header and cell alignment indices are handed to the config's
                // InitializeColumnsAlign. The flag is then set so later saves store true.
                _config.InitializeColumnsAlign(_headerTextAlignment.SelectedIndex, _cellTextAlignment.SelectedIndex);
            }

            _columnsAlignUpdated = true;
        }

        /// <summary>
        /// Gibt den Speicher für DataGrid Frei.
        /// </summary>
        /// <param name="disposing">Wahr, wenn das Element gelöscht wird.</param>
        protected override void Dispose(bool disposing)
        {
            // A second call returns at once, so each owned object is disposed at most once.
            if (this._isDisposed)
            {
                return;
            }

            // Each owned property object is disposed and its field set to null. _table and _figure
            // are not touched.
            if (disposing)
            {
                if (this._headerFormat != null)
                {
                    this._headerFormat.Dispose();
                    this._headerFormat = null;
                }

                if (this._cellFormat != null)
                {
                    this._cellFormat.Dispose();
                    this._cellFormat = null;
                }

                if (this._cellTextAlignment != null)
                {
                    this._cellTextAlignment.Dispose();
                    this._cellTextAlignment = null;
                }

                if (this._cellHeight != null)
                {
                    this._cellHeight.Dispose();
                    this._cellHeight = null;
                }

                if (this._config != null)
                {
                    this._config.Dispose();
                    this._config = null;
                }

                if (this._dataGridAlignment != null)
                {
                    this._dataGridAlignment.Dispose();
                    this._dataGridAlignment = null;
                }

                if (this._headerHeight != null)
                {
                    this._headerHeight.Dispose();
                    this._headerHeight = null;
                }

                if (this._headerTextAlignment != null)
                {
                    this._headerTextAlignment.Dispose();
                    this._headerTextAlignment = null;
                }
            }

            // The base class is disposed in either case, and the flag is set only after that.
            base.Dispose(disposing);
            this._isDisposed = true;
        }
        #endregion Methods
    }
}
