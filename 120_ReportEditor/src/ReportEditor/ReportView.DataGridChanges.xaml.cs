/*
 * Keeps a report's selected data grid in step with edits made in its property editors. Before a
 * property changes, a memento is pushed so that the edit can be undone. After it changes, the
 * grid's table is rebuilt and re-linked to the document's table of the same name. Header and cell
 * brushes, alignment and figure width are then reapplied, and the document is marked dirty. Every
 * step reads the shared `_selectedDataGrid`, and each handler does nothing to the grid while it is
 * null.
 */
namespace ReportEditor
{
    using Editors;
    using Editors.PropertyObjects;
    using Kernel;
    using Memento;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using WPFHelpers;
    using wpfwin = System.Windows;


    /// <summary>
    /// Interaction logic for ReportView.xaml.
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// Chooses the memento kind from the sender's editor type. The flag tells whether the
        /// sender is the header variant of that setting: height, text alignment or format. Any
        /// other sender gets a plain data grid memento. Nothing is pushed when no grid is selected.
        /// </summary>
        void HandleDataGridPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (_selectedDataGrid == null) return;
            if (sender is PropEditDouble)
            {
                PushDatagridHeightMemento(sender == _selectedDataGrid.HeaderHeight);
            }
            else if (sender is PropCombo)
            {
                PushDatagridTextAlignmentMemento(sender == _selectedDataGrid.HeaderTextAlignment);
            }
            else if (sender is PropEditFont)
            {
                PushDatagridFormatMemento(sender == _selectedDataGrid.HeaderFormat);
            }
            else
            {
                PushDatagridMemento();
            }
        }
        void HandleDataGridPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var config = sender as PropDataGridConfig;
            Table tblOld = null;

            // With no grid selected, the document is still flagged dirty so the change is not lost
            // on save.
            if (_selectedDataGrid == null)
            {
                reportDocument.IsDirty = true;
                return;
            }

            // Only font, combo, double and grid-config editors lead to a rebuild, and only when
            // the grid already has a table. Alignment and width changes from other senders fall
            // through to the later branches.
            if ((_selectedDataGrid.Table != null) && ((sender is PropEditFont) || (sender is PropCombo) || (sender is PropEditDouble) || (sender is PropDataGridConfig)))
            {
                // The returned table is discarded here. The document's registered table with the
                // same name is then bound back to the grid, and brushes below are painted onto
                // that document table.
                _selectedDataGrid.CreateTable(null);
                tblOld = reportDocument.GetTableByName(_selectedDataGrid.Table.Name);
                if (tblOld != null)
                {
                    _selectedDataGrid.SetTable(tblOld);
                }

                // Header brushes go to row 0 of the first row group. Cell brushes go to rows 1 up
                // to the row count, so with 4 rows, rows 1, 2 and 3 are painted.
                if (e.PropertyName == "HeaderForeground")
                {
                    if ((config != null) && (tblOld != null))
                    {
                        if (_selectedDataGrid.Table != null)
                        {
                            if (_selectedDataGrid.Table.RowGroups.Count > 0)
                            {
                                if (_selectedDataGrid.Table.RowGroups[0].Rows.Count > 0)
                                {
                                    ApplyCellBrush(tblOld, 0, config.HeaderForeground.SelectedBrush, false);
                                }
                            }
                        }
                    }
                }
                else if (e.PropertyName == "HeaderBackground")
                {
                    if ((config != null) && (tblOld != null))
                    {
                        if (_selectedDataGrid.Table != null)
                        {
                            if (_selectedDataGrid.Table.RowGroups.Count > 0)
                            {
                                if (_selectedDataGrid.Table.RowGroups[0].Rows.Count > 0)
                                {
                                    ApplyCellBrush(tblOld, 0, config.HeaderBackground.SelectedBrush, true);
                                }
                            }
                        }
                    }
                }
                else if (e.PropertyName == "CellForeground")
                {
                    if ((config != null) && (tblOld != null))
                    {
                        if (_selectedDataGrid.Table != null)
                        {
                            if (_selectedDataGrid.Table.RowGroups.Count > 0)
                            {

                                // The bound comes from the grid's table while the painting targets
                                // `tblOld`. ApplyCellBrush skips any index that `tblOld` lacks.
                                for (int i = 1; i < _selectedDataGrid.Table.RowGroups[0].Rows.Count; i++)
                                {
                                    ApplyCellBrush(tblOld, i, config.CellForeground.SelectedBrush, false);
                                }
                            }
                        }
                    }
                }
                else if (e.PropertyName == "CellBackground")
                {
                    if ((config != null) && (tblOld != null))
                    {
                        if (_selectedDataGrid.Table != null)
                        {
                            if (_selectedDataGrid.Table.RowGroups.Count > 0)
                            {

                                for (int i = 1; i < _selectedDataGrid.Table.RowGroups[0].Rows.Count; i++)
                                {
                                    ApplyCellBrush(tblOld, i, config.CellBackground.SelectedBrush, true);
                                }
                            }
                        }
                    }
                }
                else if (e.PropertyName != "Columns")
                {
                    // Changing the type, the table or the free query setting can alter the
                    // available columns, so they are refreshed before the table is rebuilt.
                    if ((e.PropertyName == "Type") || (e.PropertyName == "Table") || (e.PropertyName == "IsFreeQuery"))
                    {
                        if (config != null)
                        {
                            config.UpdateColumns();
                        }
                    }
                    RegisterDataGridTable();
                    SetChanged("Config");
                }
                reportDocument.IsDirty = true;
            }
            else if (e.PropertyName == "DataGridAlignment")
            {
                ApplyAlignment();
                reportDocument.IsDirty = true;
            }
            else if (e.PropertyName == "dgcWidth")
            {
                var tbl = _selectedDataGrid.Table;
                // Figure width is the sum of the column widths plus the table's and figure's left
                // and right borders, enlarged by 2%. Columns of 100 and 150 with borders of 1+1
                // and 2+2 give 256, so the figure width becomes 261.12.
                double width = tbl.Columns.Sum(x => x.Width.Value) + tbl.BorderThickness.Left + tbl.BorderThickness.Right + _selectedDataGrid._figure.BorderThickness.Left + _selectedDataGrid._figure.BorderThickness.Right;
                _selectedDataGrid._figure.Width = new FigureLength(width * 1.02);

            }
        }

        private void ApplyAlignment()
        {
            if (_selectedDataGrid != null)
            {
                _selectedDataGrid.SetAlign(_selectedDataGrid._figure);
            }
        }

        /// <summary>
        /// Paints a single row of the first row group, either its background or its foreground. A
        /// null table or a row index past the last row leaves the table unchanged.
        /// </summary>
        private void ApplyCellBrush(System.Windows.Documents.Table table, int rowIndex, System.Windows.Media.Brush brush, bool isBackground)
        {
            if (table == null) return;
            if (table.RowGroups.Count > 0 && table.RowGroups[0].Rows.Count > rowIndex)
            {
                foreach (var cell in table.RowGroups[0].Rows[rowIndex].Cells) if (isBackground) cell.Background = brush; else cell.Foreground = brush;
            }
        }

        /// <summary>
        /// Rebuilds the grid's table and replaces the document's entry under the grid's name. A
        /// name that is not yet registered is left unregistered.
        /// </summary>
        private void RegisterDataGridTable()
        {
            if (_selectedDataGrid != null)
            {
                Table tblNew = _selectedDataGrid.CreateTable(null);
                if (reportDocument.DicDataGrids.ContainsKey(_selectedDataGrid.Name))
                {
                    reportDocument.DicDataGrids[_selectedDataGrid.Name] = tblNew;
                }
            }
        }
    }
}
