/*
 * Keeps the selected report table's FlowDocument structure in step with its property editors.
 * Changing handlers push an undo memento and mark the document dirty before a value changes, and
 * the row handler also records the old row count in highlightEnd. The changed handlers then add or
 * remove columns, rows and cells by comparing the new count with that previous count, with
 * highlightStart serving as the column baseline. A non-positive count is not applied; the last
 * real count is parked in pendingColumnCount or pendingRowCount and used as the baseline at the
 * next positive value. Row 0 holds one cell that spans all columns.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Serialization;
using Editors;
using Editors.PropertyObjects;
using ReportEditor.Objects;
using Graphics;
using System.ComponentModel;
using System.Printing;
using Microsoft.Win32;
using Memento;

namespace ReportEditor
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : ScrollViewer
    {
        /// <summary>
        /// Maps the combo's selected text to a page-relative anchor on the table's figure; any text
        /// other than Left, Center or Right leaves the anchor as it was.
        /// </summary>
        private void ApplyHorizontalAnchor(object a, PropertyChangedEventArgs b)
        {
            string s = (a as PropCombo).Options[(a as PropCombo).SelectedIndex];
            if (s == "Left"){
                _selectedTable._figure.HorizontalAnchor = FigureHorizontalAnchor.PageLeft;
            } else if (s == "Center")
            {
                _selectedTable._figure.HorizontalAnchor = FigureHorizontalAnchor.PageCenter;
            } else if (s == "Right")
            {
                _selectedTable._figure.HorizontalAnchor = FigureHorizontalAnchor.PageRight;
            }
        }

        private void RebuildTableColumns(object a, PropertyChangedEventArgs b)
        {
            int colCnt = 0;
            TableColumn tc;
            GridLengthConverter gridLengthConverter = new GridLengthConverter();
            if (_selectedTable.NumberOfColumns.Value > 0)
            {
                int newCnt = _selectedTable.NumberOfColumns.Value;
                // A pending count left by an earlier non-positive entry takes precedence over
                // highlightStart, so going from 4 to 0 to 6 compares 6 with 4 and adds two
                // columns.
                int curCnt = pendingColumnCount != 0 ? pendingColumnCount : highlightStart;
                if (newCnt > curCnt)
                {
                    for (colCnt = curCnt; colCnt < newCnt; colCnt++)
                    {
                        tc = new TableColumn();
                        tc.Width = (GridLength)gridLengthConverter.ConvertFromString("150");
                        _selectedTable._table.Columns.Add(tc);
                        _selectedTable.ColumnName.Options.Add("Column Name " + (colCnt + 1).ToString());
                    }
                }
                else if (newCnt < curCnt)
                {
                    // Removes from the highest index down so that each RemoveAt index is still
                    // valid after the previous removal.
                    for (colCnt = curCnt - 1; colCnt >= newCnt; colCnt--)
                    {
                        _selectedTable._table.Columns.RemoveAt(colCnt);
                        _selectedTable.ColumnName.Options.RemoveAt(colCnt);
                    }
                }
                int rowCnt, cellCnt;
                TableCell tcl;
                // Starts at row 1 because row 0 holds the single spanning cell, which is adjusted
                // after this loop.
                for (rowCnt = 1; rowCnt < _selectedTable._table.RowGroups[0].Rows.Count; rowCnt++)
                {
                    if (newCnt > curCnt)
                    {
                        for (cellCnt = curCnt; cellCnt < newCnt; cellCnt++)
                        {
                            tcl = new TableCell();
                            tcl.BorderBrush = Brushes.Black;
                            tcl.BorderThickness = _selectedTable.GridLines.Value ? new Thickness(0.5) : new Thickness(0);
                            _selectedTable._table.RowGroups[0].Rows[rowCnt].Cells.Add(tcl);
                            TextRange tr = new TextRange(_selectedTable._table.RowGroups[0].Rows[rowCnt].Cells[cellCnt].ContentStart,
                                                     _selectedTable._table.RowGroups[0].Rows[rowCnt].Cells[cellCnt].ContentEnd);
                            // Row 1 repeats the column names; other rows get Data, then the row
                            // index less one, then the column number, so row 2 at column index 0
                            // reads Data11.
                            tr.Text = (rowCnt == 1) ? "Column Name " + (cellCnt + 1).ToString() : "Data" + (rowCnt - 1).ToString() + (cellCnt + 1).ToString();
                        }
                    }
                    else if (newCnt < curCnt)
                    {
                        for (cellCnt = curCnt - 1; cellCnt >= newCnt; cellCnt--)
                        {
                            _selectedTable._table.RowGroups[0].Rows[rowCnt].Cells.RemoveAt(cellCnt);
                        }
                    }
                }
                // Cleared so that the next change compares against the captured previous count
                // again.
                pendingColumnCount = 0;
                _selectedTable._table.RowGroups[0].Rows[0].Cells[0].ColumnSpan = _selectedTable.NumberOfColumns.Value > 0 ? _selectedTable.NumberOfColumns.Value : 1;
            }
            else if (highlightStart > 0)
            {
                // The table is left unchanged, and its real count is kept as the baseline for the
                // next positive value.
                pendingColumnCount = highlightStart;
            }
        }

        private void MarkDirtyBeforeChange(object a, PropertyChangingEventArgs b)
        {
            // Runs on PropertyChanging, so the memento captures the report before the new value is
            // applied.
            PushReportMemento(null);
            Document.IsDirty = true;
        }

         private void RebuildTableRows(object a, PropertyChangedEventArgs b)
        {
            int rowCnt=0;
            TableRow tr;
            TableCell tcl;
            if (_selectedTable.NumberOfRows.Value > 0)
            {
                int newCnt = _selectedTable.NumberOfRows.Value;
                // highlightEnd holds the row count that CapturePreviousRowCount captured before
                // this change; a pending count from a rejected non-positive value takes
                // precedence.
                int curCnt = pendingRowCount != 0 ? pendingRowCount : highlightEnd;
                if (newCnt > curCnt)
                {
                    for (rowCnt = curCnt; rowCnt < newCnt; rowCnt++)
                    {
                        tr = new TableRow();
                        _selectedTable._table.RowGroups[0].Rows.Add(tr);
                        int cellCnt;
                        // Each new row gets one cell per current column, with the same border and
                        // grid-line rules that RebuildTableColumns uses.
                        for (cellCnt = 0; cellCnt < _selectedTable.NumberOfColumns.Value; cellCnt++)
                        {
                            tcl = new TableCell();
                            tcl.BorderBrush = Brushes.Black;
                            tcl.BorderThickness = _selectedTable.GridLines.Value ? new Thickness(0.5) : new Thickness(0);
                            _selectedTable._table.RowGroups[0].Rows[rowCnt].Cells.Add(tcl);
                            TextRange tr1 = new TextRange(_selectedTable._table.RowGroups[0].Rows[rowCnt].Cells[cellCnt].ContentStart,
                                                     _selectedTable._table.RowGroups[0].Rows[rowCnt].Cells[cellCnt].ContentEnd);
                            // The row index counts the header row, so row index 3 at column index
                            // 0 gives Data21.
                            tr1.Text = "Data" + (rowCnt-1).ToString() + (cellCnt+1).ToString();
                        }
                    }
                }
                else if (newCnt < curCnt)
                {
                    for (rowCnt = curCnt - 1; rowCnt >= newCnt; rowCnt--)
                    {
                        // Removes the last rows first so that the indexes of the remaining rows
                        // stay valid.
                        _selectedTable._table.RowGroups[0].Rows.Remove(_selectedTable._table.RowGroups[0].Rows[rowCnt]);
                    }
                }
                pendingRowCount = 0;
            }
            else if (highlightEnd > 0)
            {
                pendingRowCount = highlightEnd;
            }
        }

        private void CapturePreviousRowCount(object a, PropertyChangingEventArgs b)
        {
            PushReportMemento(null);
            // On PropertyChanging the editor still holds the old value, which RebuildTableRows
            // then uses as its baseline.
            highlightEnd =  (a as PropEditInt).Value;
            reportDocument.IsDirty = true;
        }
    }
    }
