/*
 * Wraps a WPF flow-document Table as a property container whose six property objects describe the
 * table's alignment, grid lines, column count, column names, column width and row count. The
 * constructor creates the property objects and keeps the table, then InitializeObject fills their
 * values and option lists from the table's current contents, logging any failure instead of
 * throwing. The backing fields are serialized through DataMember under the property names. Dispose
 * releases each property object and drops the table and figure references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using Editors;
using Editors.PropertyObjects;
using Kernel.Helpers;
using Kernel.Messages;

namespace ReportEditor.Objects;

[DataContract(Name = "RTable", Namespace = "ReportEditor")]
public class RTable: AbstractPropertyContainer
{
    /// <summary>
    /// The property objects must exist and _table must be set before InitializeObject runs, because
    /// it writes straight into their Value and Options.
    /// </summary>
    public RTable(Table table)
    {
        TableAlignment = new PropCombo();
        GridLines = new PropBool();
        NumberOfColumns = new PropValidated();
        ColumnName = new PropCombo();
        ColumnWidth = new ValidatedPropEditDouble();
        NumberOfRows = new PropValidated();
        options = new List<string>();
        _table = table;
        InitializeObject();
    }

    private void InitializeObject()
    {
        // The code indexes element [0] of row groups, rows, cells and columns, so a table missing
        // any of these throws here. The exception is logged, and every step after the failing line
        // is skipped, leaving those properties at their defaults.
        try
        {
            // Grid lines count as on when the first cell of the first row has a top border. A
            // thickness of 1 gives true and 0 gives false.
            GridLines.Value = _table.RowGroups[0].Rows[0].Cells[0].BorderThickness.Top > 0;
            NumberOfColumns.Value = _table.Columns.Count;
            // Alignment choices are the names of the HorizontalAlignment enum, in declaration
            // order.
            string[] names = Enum.GetNames(typeof(System.Windows.HorizontalAlignment));
            List<string> alignments = new List<string>();
            for (int i = 0; i < names.Length; i++)
            {
                alignments.Add(names[i]);
            }

            TableAlignment.Options = alignments;
            // Column-name choices are the plain text of each cell in the second row of the first
            // row group. A one-row table leaves the list empty.
            if (_table.RowGroups[0].Rows.Count > 1)
            {
                foreach (var item in _table.RowGroups[0].Rows[1].Cells)
                {
                    TextRange tr = new TextRange(item.ContentStart, item.ContentEnd);
                    options.Add(tr.Text);
                }
            }

            ColumnName.Options = options;

            // Only the first column's width is read. Convert.ToInt32 rounds halves to even, so
            // 120.5 becomes 120 and 121.5 becomes 122.
            ColumnWidth.Value = Convert.ToInt32(_table.Columns[0].Width.Value);
            // Counts the rows of the first row group only.
            NumberOfRows.Value = _table.RowGroups[0].Rows.Count;
        }
        catch (Exception x)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, x.Message, x);
        }
    }

    [Browsable(false)] public string Name => _table.Name;

    #region Member

    /// <summary>
    /// Source of every initial value; Name also reads from it.
    /// </summary>
    public Table _table;
    public Figure _figure;

    /// <summary>
    /// Each DataMember name matches its public property, so the serialized keys equal the grid
    /// property names.
    /// </summary>
    [DataMember(Name = "TableAlignment")] private PropCombo _TableAlignment;

    [DataMember(Name = "GridLines")] private PropBool _GridLines;

    [DataMember(Name = "NumberOfColumns")] private PropValidated _NumberOfColumns;

    [DataMember(Name = "ColumnName")] private PropCombo _ColumnName;

    [DataMember(Name = "ColumnWidth")] private ValidatedPropEditDouble _ColumnWidth;

    [DataMember(Name = "NumberOfRows")] private PropValidated _NumberOfRows;

    /// <summary>
    /// Column texts collected during initialization; this list is not serialized.
    /// </summary>
    private List<string> options;
    private bool _disposed;

    #endregion

    #region Properties

    public override string getIndex()
    {
        return "report-table";
    }

    [AttributeCategory("Category_Configuration")]
    [AttributeDescription("Description_TableAlignment")]
    [AttributeDisplayName("DisplayName_TableAlignment")]
    [AttributeTooltip("PropertyGrid_Config_TableAlignment")]
    [Order(0)]
    public PropCombo TableAlignment
    {
        get => _TableAlignment;
        set
        {
            // This setter and the other non-GridLines setters compare by reference and assign
            // without change notifications.
            if (_TableAlignment == value) return;
            _TableAlignment = value;
        }
    }

    [AttributeCategory("Category_Configuration")]
    [AttributeDescription("Description_ShowGridLines")]
    [AttributeDisplayName("DisplayName_ShowGridLines")]
    [AttributeTooltip("PropertyGrid_Config_ShowGridLines")]
    [Order(1)]
    public PropBool GridLines
    {
        get => _GridLines;
        set
        {
            // Both the old and new values are read through .Value once a current value exists, so
            // this setter needs a non-null new value. That is why Dispose clears the field directly
            // instead of assigning null here.
            if (_GridLines != null && _GridLines.Value == value.Value) return;
            // GridLines is the only setter here that raises SetChanging and SetChanged around the
            // assignment.
            SetChanging("GridLines");
            _GridLines = value;
            SetChanged("GridLines");
        }
    }

    [AttributeCategory("Category_Configuration")]
    [AttributeDescription("Description_NumberOfColumns")]
    [AttributeDisplayName("DisplayName_NumberOfColumns")]
    [AttributeTooltip("PropertyGrid_Config_NumberOfColumns")]
    [Order(2)]
    public PropValidated NumberOfColumns
    {
        get => _NumberOfColumns;
        set
        {
            if (_NumberOfColumns == value) return;
            _NumberOfColumns = value;
        }
    }

    [AttributeCategory("Category_Configuration")]
    [AttributeDescription("Description_ColumnName")]
    [AttributeDisplayName("DisplayName_ColumnName")]
    [AttributeTooltip("PropertyGrid_Config_ColumnName")]
    [Order(3)]
    public PropCombo ColumnName
    {
        get => _ColumnName;
        set
        {
            if (_ColumnName == value) return;
            _ColumnName = value;
        }
    }

    [AttributeCategory("Category_Configuration")]
    [AttributeDescription("Description_ColumnWidth")]
    [AttributeDisplayName("DisplayName_ColumnWidth")]
    [AttributeTooltip("PropertyGrid_Config_ColumnWidth")]
    [Order(4)]
    public ValidatedPropEditDouble ColumnWidth
    {
        get => _ColumnWidth;
        set
        {
            if (_ColumnWidth == value) return;
            _ColumnWidth = value;
        }
    }

    [AttributeCategory("Category_Configuration")]
    [AttributeDescription("Description_NumberOfRows")]
    [AttributeDisplayName("DisplayName_NumberOfRows")]
    [AttributeTooltip("PropertyGrid_Config_NumberOfRows")]
    [Order(5)]
    public PropValidated NumberOfRows
    {
        get => _NumberOfRows;
        set
        {
            if (_NumberOfRows == value) return;
            _NumberOfRows = value;
        }
    }

    #endregion

    #region Dispose

    /// <summary>
    /// The _disposed flag makes repeated calls do nothing. base.Dispose runs whether or not
    /// disposing is true, and the flag is set only after it returns.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (_disposed) return;
        if (disposing)
        {
            // Each property object is disposed and then cleared through its setter. For these
            // reference-comparing setters, assigning null is allowed.
            if (ColumnName != null!)
            {
                ColumnName.Dispose();
                ColumnName = null;
            }

            if (ColumnWidth != null!)
            {
                ColumnWidth.Dispose();
                ColumnWidth = null;
            }

            if (GridLines != null!)
            {
                GridLines.Dispose();
                _GridLines = null;
            }

            if (NumberOfColumns != null!)
            {
                NumberOfColumns.Dispose();
                NumberOfColumns = null;
            }

            if (NumberOfRows != null!)
            {
                NumberOfRows.Dispose();
                NumberOfRows = null;
            }

            if (TableAlignment != null!)
            {
                TableAlignment.Dispose();
                TableAlignment = null;
            }

            // Only the references are dropped here; the table and figure themselves are not
            // disposed by this class.
            _figure = null;
            _table = null;
        }

        base.Dispose(disposing);
        _disposed = true;
    }

    #endregion
}
