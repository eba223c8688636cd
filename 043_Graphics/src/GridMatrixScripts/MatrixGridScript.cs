/*
 * Exposes a matrix grid object to script code, so scripts can switch its data tag, read or move
 * the selected cell of the DataGrid inside it, and read or set its depth. The row and column
 * accessors each run on the component's Dispatcher thread, find the first DataGrid in its visual
 * tree and work from the first selected cell. Each setter keeps the other coordinate from the
 * current selection, asks GetCell for the target cell and makes that cell the only selection. Row
 * numbers are parsed from the selected item's CellHelper Title, not taken from the item's
 * position.
 */
using Graphics.Objects;
using System;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using WPFHelpers;

namespace GridMatrixScripts
{
    class MatrixGridScript: Graphics.Objects.ScriptObjects.ScriptAbstracGObject, Graphics.Objects.ScriptObjects.IMatrixGrid
    {
        /// <summary>
        /// Holds the same grid passed to the base constructor; it is stored as object and cast on
        /// each use.
        /// </summary>
        private object gridObject;

        public MatrixGridScript(GMatrixGrid m) : base(m) { gridObject = m; }
        /// <summary>
        /// The tag name is assigned before UpdateZIndex runs, so the depth update sees the new data
        /// source.
        /// </summary>
        public void ChangeDataSource(string newdatasource)
        {
            ((GMatrixGrid)gridObject).CurrentTagName = newdatasource;
            ((GMatrixGrid)gridObject).UpdateZIndex();
        }

        public int ColumnIndex
        {
            get
            {
                // Dispatcher.Invoke blocks the calling script thread until the UI thread has read
                // the selection; the result is -1 when there is no DataGrid or nothing is
                // selected.
                return (int)((DispatcherObject)((AbstractGObject)gridObject).Component).Dispatcher.Invoke(new Func<int>(() =>
                {
                int col = -1;
                DataGrid _helper = WPFHelper.FindVisualChild<DataGrid>(((AbstractGObject)gridObject).Component);
                if (_helper != null)
                {
                    if (_helper.SelectedCells.Count > 0)
                    {
                        var cell1 = _helper.SelectedCells[0];
                        // IndexOf gives the column's position in Columns, or -1 if that column is
                        // not in the collection.
                        col = _helper.Columns.IndexOf(cell1.Column);
                    }
                }
                    
                return col;
                }));
            }
            set
            {
                ((AbstractGObject)gridObject).Component.Dispatcher.Invoke(new Action(() =>
                {
                    DataGrid _helper = WPFHelper.FindVisualChild<DataGrid>(((AbstractGObject)gridObject).Component);
                    if (_helper != null)
                    {
                        // The row is 0 when nothing is selected, and also when Title is not
                        // numeric, because TryParse then outputs 0. For example, with Title "3"
                        // and value 5, the target is GetCell(3, 5).
                        int row = 0;
                        if (_helper.SelectedCells.Count > 0)
                        {
                            var cell1 = _helper.SelectedCells[0];
                            if (cell1.Item is CellHelper)
                                Int32.TryParse(((CellHelper)cell1.Item).Title, out row);
                        }
                        DataGridCell cell = ((GMatrixGrid)gridObject).GetCell(row, value);
                        // If GetCell finds no cell, the current selection is left as it was.
                        if (cell!=null)
                        {
                            // Clearing before adding leaves exactly one selected cell.
                            _helper.SelectedCells.Clear();
                            _helper.SelectedCells.Add(new DataGridCellInfo(cell));
                        }                        
                            
                    }
                }));
            }
        }
        public int RowIndex
        {
            get
            {
                return (int)((DispatcherObject)((AbstractGObject)gridObject).Component).Dispatcher.Invoke(new Func<int>(() =>
                {
                int res=-1;
                DataGrid _helper = WPFHelper.FindVisualChild<DataGrid>(((AbstractGObject)gridObject).Component);
                // When RowIndex.Expr is empty the row comes from the selected cell's Title;
                // otherwise RowIndex.Expression is parsed, giving 0 if it is not a number.
                if (string.IsNullOrEmpty(((GMatrixGrid)gridObject).RowIndex.Expr))
                {
                    if (_helper != null)
                    {
                        if(_helper.SelectedCells.Count > 0)
                        {
                            var cell = _helper.SelectedCells[0];
                            if(cell.Item != null)
                            {
                                if (cell.Item  is CellHelper)
                                {
                                    var cell1 = _helper.SelectedCells[0];
                                    Int32.TryParse(((CellHelper)cell1.Item).Title, out res);
                                }
                            }
                        }

                    }
                }
                else
                {
                    Int32.TryParse(((GMatrixGrid)gridObject).RowIndex.Expression, out res); 
                }
                return res;
                }));
            }
            set
            {
                ((AbstractGObject)gridObject).Component.Dispatcher.Invoke(new Action(()=> {
                    DataGrid _helper = WPFHelper.FindVisualChild<DataGrid>(((AbstractGObject)gridObject).Component);
                        if (_helper != null)
                        {
                            // The column is 0 when nothing is selected, so setting a row on an
                            // empty selection targets column 0.
                            int col = 0;
                            if (_helper.SelectedCells.Count > 0)
                            {
                                var cell1 = _helper.SelectedCells[0];
                                col = _helper.Columns.IndexOf(cell1.Column);
                            }
                            DataGridCell cell = ((GMatrixGrid)gridObject).GetCell(value, col);
                            if (cell != null)
                            {
                                _helper.SelectedCells.Clear();
                                _helper.SelectedCells.Add(new DataGridCellInfo(cell));
                            }
                        }
                    } ));
            }
        }
        public int DepthIndex
        {
            get
            {
                // Passes straight through to DgZIndex, with no dispatcher call.
                return ((GMatrixGrid)gridObject).DgZIndex;
            }
            set
            {
                ((GMatrixGrid)gridObject).DgZIndex = value;
            }
        }
    }
}
