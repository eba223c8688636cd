/*
 * Handles clicks in the report's rich text box and the report's validation rules. A click first
 * selects the table or data grid under the selection start and copies its figure anchor into an
 * alignment index. It then records the text from the token at the caret onward and activates any
 * chart or image at that point with a resizing adorner. The two validators accept only positive
 * numbers. Table walks visit each figure in each top-level paragraph, sharing one running index
 * that starts at -1.
 */
using ConfigSuite.Internationalization;
using Editors;
using Editors.PropertyObjects;
using ReportEditor.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ReportEditor
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        #region MouseBtn Code for required Selection with Figures in Word doc.
        /// <summary>
        /// Handles a mouse click in the rtb.
        /// Resets the current selection, then selects the table or data grid at the selection start and shows its figure alignment.
        /// Stores the text from the token at the caret to the end of the document.
        /// Handles images and charts that are defined as 'InlineUIContainers' in the rtb, adding a resizing adorner to a chart.
        /// </summary>
        /// <param name="sender">Only a RichTextBox sender is handled.</param>
        /// <param name="e">The mouse button event arguments.</param>
        private void ReportMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The drop-container check runs before the sender test, so it happens for any sender,
            // even one that is then ignored.
            this.CheckDropContainer();

            if (!(sender is RichTextBox))
            {
                return;
            }

            // Each earlier selection and its adorners are dropped first, so at most one table,
            // grid, chart or image stays selected after this click.
            _selectedChart = null;
            _selectedImage = null;
            _selectedTable = null;
            _selectedDataGrid = null;
            this.ClearResizingAdorners();

            Figure figure = new Figure();
            // The figure is passed by ref, so GetTable can replace this placeholder with the
            // figure that holds the table, or with null.
            Table table = GetTable(this.rtbReport.Selection.Start, ref figure);

            if (table != null)
            {
                if (!IsDataGridTable(table))
                {
                    // A plain table gets a new RTable wrapper on every click, built from the table
                    // and its figure.
                    _selectedTable = new RTable(table);
                    _selectedTable._figure = figure;
                    mouseClickHandler(_selectedTable, e);

                    // The anchor maps to the alignment combo as PageLeft to 0, PageCenter to 1 and
                    // PageRight to 2. Any other anchor, or a null figure, leaves the index
                    // unchanged.
                    if (_selectedTable._figure != null)
                    {
                        if (_selectedTable._figure.HorizontalAnchor == FigureHorizontalAnchor.PageLeft)
                        {
                            // Left aligned
                            _selectedTable.TableAlignment.SelectedIndex = 0;
                        }
                        else if (_selectedTable._figure.HorizontalAnchor == FigureHorizontalAnchor.PageRight)
                        {
                            // Right aligned
                            _selectedTable.TableAlignment.SelectedIndex = 2;
                        }
                        else if (_selectedTable._figure.HorizontalAnchor == FigureHorizontalAnchor.PageCenter)
                        {
                            // Centre aligned
                            _selectedTable.TableAlignment.SelectedIndex = 1;
                        }
                    }

                    SetNotificationChangesForTable(_selectedTable);
                }
                else
                {
                    // Selected Table was datagrid object.
                    if (table.Tag != null && !string.IsNullOrEmpty(table.Tag.ToString()))
                    {
                        // A data grid table is matched to its stored RDataGrid by comparing the
                        // table's tag text with the grid's Name.
                        _selectedDataGrid = reportDocument.DataGrids.FirstOrDefault(i => i.Name == table.Tag.ToString());
                    }

                    // If there is no tag or no match, a new wrapper is built and added to
                    // DataGrids. Later lookups can then find it in the collection instead of
                    // building another.
                    if (_selectedDataGrid == null)
                    {
                        _selectedDataGrid = new RDataGrid(table);
                        reportDocument.DataGrids.Add(_selectedDataGrid);
                    }

                    _selectedDataGrid._figure = figure;
                    mouseClickHandler(_selectedDataGrid, e);

                    // Same anchor-to-index mapping as for plain tables, applied to the grid's
                    // alignment combo.
                    if (_selectedDataGrid._figure != null)
                    {
                        if (_selectedDataGrid._figure.HorizontalAnchor == FigureHorizontalAnchor.PageLeft)
                        {
                            // Left aligned
                            _selectedDataGrid.DataGridAlignment.SelectedIndex = 0;
                        }
                        else if (_selectedDataGrid._figure.HorizontalAnchor == FigureHorizontalAnchor.PageRight)
                        {
                            // Right aligned
                            _selectedDataGrid.DataGridAlignment.SelectedIndex = 2;
                        }
                        else if (_selectedDataGrid._figure.HorizontalAnchor == FigureHorizontalAnchor.PageCenter)
                        {
                            // Centre aligned
                            _selectedDataGrid.DataGridAlignment.SelectedIndex = 1;
                        }
                    }

                    SetNotificationChangesForDataGrid(_selectedDataGrid);
                }
            }

            // When no token start is found, currentFilter keeps its value from the previous click.
            TextPointer tokenStart = FindTokenStart(this.rtbReport.CaretPosition);
            if (tokenStart != null)
            {
                // The filter is all text from the token start to the end of the document, not just
                // the token.
                this.currentFilter = new TextRange(tokenStart, this.rtbReport.Document.ContentEnd).Text;
            }

            // The element right after the selection start decides whether a chart or image was
            // clicked.
            DependencyObject inlineFinder = this.rtbReport.Selection.Start.GetAdjacentElement(LogicalDirection.Forward);

            InlineUIContainer container;
            if (inlineFinder is Run)
            {
                // When a Run comes first, the inline after it is checked, so an object just past a
                // text run is still picked up.
                container = (inlineFinder as Run).NextInline as InlineUIContainer;
            }
            else if (inlineFinder is Image)
            {
                Image image = inlineFinder as Image;
                // An Image found directly gets the image click handling and then an adorner, and
                // the method ends here, which skips the final clearing.
                this.rtbReport_PreviewImageMouseLeftButtonDown(image, e);
                this.AttachAdorner(inlineFinder as Image);
                return;
            }
            else
            {
                container = this.rtbReport.Selection.Start.GetAdjacentElement(LogicalDirection.Forward) as InlineUIContainer;
            }

            if (container != null && container.Child != null)
            {
                if (container.Child is MyChart)
                {
                    MyChart chart = container.Child as MyChart;
                    this.activeChart = chart;
                    // The adorner is built before the layer lookup. If the chart has no adorner
                    // layer, the method returns with activeChart already set and no adorner added.
                    ResizingAdorner _adorner = new ResizingAdorner(chart);
                    this.adornerLayer = AdornerLayer.GetAdornerLayer(chart);
                    if (this.adornerLayer == null)
                    {
                        return;
                    }

                    Adorner[] adorners = this.adornerLayer.GetAdorners(chart);
                    bool addAdorner = true;
                    if (adorners != null)
                    {
                        // A second ResizingAdorner is never added to a chart that already has one,
                        // so repeated clicks don't stack handles.
                        if (adorners.Where(p => p is ResizingAdorner).Count() > 0)
                        {
                            addAdorner = false;
                        }
                    }

                    if (addAdorner)
                    {
                        this.adornerLayer.Add(_adorner);
                    }
                    return;
                }

                if (container.Child is Image)
                {
                    // An image inside a container gets its adorner first and then the click
                    // handling, the reverse of the direct Image case above.
                    this.AttachAdorner(container.Child as Image);
                    this.rtbReport_PreviewImageMouseLeftButtonDown((container.Child as Image), e);
                    return;
                }
            }

            // Reached when nothing at the selection is a chart or image: any handles are removed
            // and both active references are cleared.
            this.ClearResizingAdorners();
            this.activeChart = null;
            this.activeImage = null;
        }
        #endregion

        #region Validation Events.
        /// <summary>
        /// Validates a new column width: a value is required and it must be greater than zero.
        /// </summary>
        private bool ValidateColumnWidth(ValidatedPropEditDouble dataGrid, double? inputDouble, ref string ErrorMsg)
        {
            // A null value, meaning no number could be read, fails with the invalid-number
            // message.
            if (!inputDouble.HasValue)
            {
                ErrorMsg = string.Format(StringTable.DoubleValidationRules_InvalidDouble, 1);
                return false;
            }

            // Zero and negative widths fail with the minimum-value message, formatted with 1. For
            // example, 0 fails and 0.5 passes.
            if (inputDouble <= 0)
            {
                ErrorMsg = string.Format(StringTable.Error_ValueLessThanMinValue, 1);
                return false;
            }

            // ErrorMsg is reset to null on success so an earlier message doesn't carry over.
            ErrorMsg = null;
            return true;
        }
        #endregion

        /// <summary>
        /// Determines whether the table holds a data grid, judged by its tag.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private bool IsDataGridTable(Table table)
        {
            if (table == null)
            {
                return false;
            }
            if (table.Tag == null)
            {
                return false;
            }
            // The tag's text must begin with "DataGrid" exactly, case included. "DataGrid3"
            // matches, while "datagrid3" or a tag that merely contains it does not.
            if (table.Tag.ToString().StartsWith("DataGrid"))
            {
                return true;
            }
            return false;
        }
        #region ValidateNumberOfRowsColumns.
        /// <summary>
        /// Both branches apply the same rule: any count of one or more passes, and zero or below
        /// fails with the minimum-value message.
        /// </summary>
        private bool ValidateColumnCount(ValidatedPropEditInt dataGrid, int inputInt, ref string ErrorMsg)
        {
            if (_selectedTable != null && dataGrid == _selectedTable.NumberOfColumns)
            {
                if (inputInt <= 0)
                {
                    ErrorMsg = string.Format(StringTable.Error_ValueLessThanMinValue, 1);
                    return false;
                }
                ErrorMsg = null;
                return true;
            }
            else
            {
                if (inputInt <= 0)
                {
                    ErrorMsg = string.Format(StringTable.Error_ValueLessThanMinValue, 1);
                    return false;
                }
                ErrorMsg = null;
                return true;
            }
        }
        #endregion
        #region TableDictionary handling.
        /// <summary>
        /// Rebuilds both table lookups from scratch by walking the editor document's paragraphs.
        /// </summary>
        public void UpdateTableDictionary()
        {
            // Both lookups are cleared first, so tables that are no longer in the document leave
            // no stale entries.
            reportDocument.TableDictionary.Clear();
            reportDocument.TableIDToTableVisual.Clear();

            // The index starts at -1 and goes by ref into each CollectTables call, so the count
            // carries on across paragraphs.
            int index = -1;

            for (int i = 0; i < reportDocument.Editor.Document.Blocks.Count; i++)
            {
                Paragraph para = reportDocument.Editor.Document.Blocks.ElementAt(i) as Paragraph;

                if (para == null)
                {
                    continue;
                }

                // note: tables are inlines as of right now.
                for (int z = 0; z < para.Inlines.Count; z++)
                {
                    // Any inline that is not a Figure is passed on as null.
                    Figure figure = para.Inlines.ElementAt(z) as Figure;

                    CollectTables(figure, ref index);
                }
            }
        }

        /// <summary>
        /// Returns all table objects held in the document's figures.
        /// </summary>
        /// <returns></returns>
        private List<Table> CollectTables()
        {
            // Gathers the tables found by the per-figure overload over the whole document, in
            // paragraph and inline order.
            List<Table> tables = new List<Table>();

            // This index is local, so this walk doesn't touch the lookups that
            // UpdateTableDictionary fills.
            int index = -1;

            for (int i = 0; i < reportDocument.Editor.Document.Blocks.Count; i++)
            {
                Paragraph para = reportDocument.Editor.Document.Blocks.ElementAt(i) as Paragraph;

                if (para == null)
                {
                    // Only top-level Paragraph blocks are searched. Other block types are skipped.
                    continue;
                }

                // note: tables are inlines as of right now.
                for (int z = 0; z < para.Inlines.Count; z++)
                {
                    Figure figure = para.Inlines.ElementAt(z) as Figure;

                    // Each figure's tables are appended in order. An empty document gives an empty
                    // list.
                    tables.AddRange(CollectTables(figure, ref index));
                }
            }

            return tables;
        }
        #endregion
    }
}
