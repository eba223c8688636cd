using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Editors;
using Kernel.Helpers;
using Kernel.Tag;
using ReportEditor.Objects;
using WPFHelpers.Collections;

namespace ReportEditor
{
    /// <summary>
    /// The report view's insert and remove commands for tables, data grids and images, its
    /// property-changing undo steps and its focus handlers.
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        #region Insert and remove

        /// <summary>
        /// Inserts a table in a figure at insertPointer and registers it under a free id (a table
        /// named "Table" + n, as undo hands back, keeps its id n). With null a new table is built.
        /// </summary>
        public void InsertTable(TextPointer insertPointer, Table table)
        {
            int tableId;
            if (table == null || table.Name == null || !table.Name.StartsWith("Table") || !int.TryParse(table.Name.Substring(5), out tableId) || reportDocument.TableDictionary.ContainsKey(tableId))
                tableId = GetNewTableId();
            if (table == null)
                table = NewTable("Table" + tableId);
            if (table.Parent is Figure oldFigure)
                oldFigure.Blocks.Remove(table);
            table.Name = "Table" + tableId;
            table.Tag = table.Name;

            Figure figure = new Figure(table);
            reportDocument.InsertElement(figure, insertPointer, rtbReport.Document, rtbReport, false);
            reportDocument.TableDictionary.Add(tableId, table);
            reportDocument.TableIDToTableVisual[tableId] = figure;
            AddToHistory(new TableInsertCommands.TableInsertUndo(historyItems.IndexOf(rtbReport), this, table, insertPointer, tableId));
        }

        /// <summary>
        /// A title row spanning two columns, a row of column names and a data row, laid out as
        /// RebuildTableColumns and RebuildTableRows grow them.
        /// </summary>
        private Table NewTable(string title)
        {
            Table table = new Table();
            TableRowGroup group = new TableRowGroup();
            table.RowGroups.Add(group);
            for (int column = 0; column < 2; column++)
                table.Columns.Add(new TableColumn { Width = new GridLength(150) });
            for (int row = 0; row < 3; row++)
            {
                TableRow tableRow = new TableRow();
                group.Rows.Add(tableRow);
                for (int column = 0; column < (row == 0 ? 1 : 2); column++)
                {
                    string text = row == 0 ? title : row == 1 ? "Column Name " + (column + 1) : "Data" + (row - 1) + (column + 1);
                    TableCell cell = new TableCell(new Paragraph(new Run(text)));
                    cell.BorderBrush = Brushes.Black;
                    cell.BorderThickness = new Thickness(0.5);
                    tableRow.Cells.Add(cell);
                }
            }
            group.Rows[0].Cells[0].ColumnSpan = 2;
            return table;
        }

        /// <summary>
        /// Removes the selected table (RemoveTableEx), recording the step that puts it back.
        /// </summary>
        public void RemoveTable()
        {
            if (_selectedTable == null)
                return;
            int tableId = GetTableID(_selectedTable._table);
            AddToHistory(new TableRemoveCommands.TableRemoveUndo(historyItems.IndexOf(rtbReport), this, _selectedTable._table, tableId, rtbReport.Selection.Start));
            RemoveTableEx();
            _selectedTable = null;
            chartClickHandler2?.Invoke(getPropertyForDoc(), null);
        }

        /// <summary>
        /// Inserts a data grid's table in a figure at insertPointer; with null a new grid is made.
        /// addToDocument also lists the grid in the report's DataGrids and DicDataGrids.
        /// </summary>
        public void InsertDataGrid(TextPointer insertPointer, RDataGrid dataGrid, bool addToDocument)
        {
            if (dataGrid == null)
                dataGrid = new RDataGrid(reportDocument.GetNewDataGridName());
            Table table = dataGrid.CreateTable(null);
            Figure figure = new Figure(table);
            reportDocument.InsertElement(figure, insertPointer, rtbReport.Document, rtbReport, false);
            dataGrid._figure = figure;
            if (addToDocument)
            {
                if (!reportDocument.DataGrids.Contains(dataGrid))
                    reportDocument.DataGrids.Add(dataGrid);
                reportDocument.DicDataGrids[dataGrid.Name] = table;
            }
            AddToHistory(new DataGridInsertCommands.DataGridInsertUndo(historyItems.IndexOf(rtbReport), this, dataGrid, insertPointer, dataGrid.GetDataGridIndex()));
        }

        /// <summary>
        /// Removes the selected data grid, recording the step that puts it back.
        /// </summary>
        public void RemoveDataGrid()
        {
            if (_selectedDataGrid == null)
                return;
            int number = _selectedDataGrid.GetDataGridIndex();
            AddToHistory(new DataGridRemoveCommands.DataGridRemoveUndo(historyItems.IndexOf(rtbReport), this, _selectedDataGrid, number, rtbReport.Selection.Start));
            RemoveDataGridForUndoRedo(number);
            _selectedDataGrid = null;
            chartClickHandler2?.Invoke(getPropertyForDoc(), null);
        }

        /// <summary>
        /// Takes the figure of the selected data grid (else of "DataGrid" + number) out of the
        /// document, and the grid out of DataGrids and DicDataGrids.
        /// </summary>
        public void RemoveDataGridForUndoRedo(int number)
        {
            string name = _selectedDataGrid != null ? _selectedDataGrid.Name : "DataGrid" + number;
            foreach (Block block in rtbReport.Document.Blocks)
            {
                Paragraph paragraph = block is List list ? list.ListItems.FirstListItem?.Blocks.FirstBlock as Paragraph : block as Paragraph;
                if (paragraph == null)
                    continue;
                Figure figure = paragraph.Inlines.OfType<Figure>().FirstOrDefault(f => f.Blocks.FirstBlock is Table t && (t.Name == name || Equals(t.Tag, name)));
                if (figure != null)
                {
                    paragraph.Inlines.Remove(figure);
                    break;
                }
            }
            RDataGrid listed = reportDocument.DataGrids.FirstOrDefault(g => g.Name == name);
            if (listed != null)
                reportDocument.DataGrids.Remove(listed);
            reportDocument.DicDataGrids.Remove(name);
        }

        /// <summary>
        /// Inserts a new report image (the default picture until a source file is chosen in its
        /// properties) at the end of the selection.
        /// </summary>
        public void InsertImage()
        {
            PushReportMemento(null);
            RImage rImage = new RImage();
            rImage.Name = reportDocument.GetNewImageName();
            Image image = rImage.Image;
            image.Name = rImage.Name;
            image.Tag = rImage.Name;
            reportDocument.InsertElement(image, rtbReport.Selection.End, rtbReport.Document, rtbReport, false);
            reportDocument.Images.Add(new RImage(image));
            SubscribeEvents(reportDocument.Images[reportDocument.Images.Count - 1]);
            reportDocument.IsDirty = true;
        }

        /// <summary>
        /// First number n such that "DataGrid" + n names no grid of the report.
        /// </summary>
        private int GetNewDataGridNumber()
        {
            int number = 1;
            while (reportDocument.DataGrids.Any(g => g.Name == "DataGrid" + number) || reportDocument.DicDataGrids.ContainsKey("DataGrid" + number))
                number++;
            return number;
        }

        /// <summary>
        /// First table id that neither TableDictionary nor TableIDToTableVisual holds.
        /// </summary>
        private int GetNewTableId()
        {
            int tableId = 0;
            while (reportDocument.TableDictionary.ContainsKey(tableId) || reportDocument.TableIDToTableVisual.ContainsKey(tableId))
                tableId++;
            return tableId;
        }

        #endregion

        #region Property changes

        public void SubscribeEvents(RChart rChart)
        {
            rChart.RegisterOnPropertyChanged(ProcessPropertyChanged);
            rChart.RegisterOnPropertyChanging(ProcessPropertyChanging);
            rChart.SetNotificationChanges();
        }

        /// <summary>
        /// Records the undo step before a chart, image or table property changes.
        /// </summary>
        public void ProcessPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (sender is RChart)
                PushChartChanges(null);
            else
                PushReportMemento(null);
            reportDocument.IsDirty = true;
        }

        /// <summary>
        /// Records the undo step of the report setting about to change.
        /// </summary>
        private void OnDocumentPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Trigger": RecordTriggerChange(); break;
                case "FileName": RecordFilePathChange(); break;
                case "Output": RecordOutputSelection(); break;
                case "RPrinterSettings": RecordPrinterSettings(); break;
            }
        }

        private void Width_OnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            PushReportMemento(null);
            reportDocument.IsDirty = true;
        }

        private static bool IsPhiCollection(object item)
        {
            return item is PHIObservableCollectionWpf<RDataGrid>;
        }

        #endregion

        #region Editing and focus

        /// <summary>
        /// Fills the suggestions with every tag name, sorted.
        /// </summary>
        private void LoadObjectItems()
        {
            objectItems = new ObjectsList();
            foreach (ITypeString tag in TagManager.TagsMap.Values.OfType<ITypeString>())
                objectItems.Add(tag.AtomicName);
            objectItems.Sort();
        }

        /// <summary>
        /// Puts back the document copy taken before a suggestion was applied.
        /// </summary>
        private void ApplyDocumentBackup(FlowDocument backup)
        {
            if (backup == null)
                return;
            rtbReport.Document = backup;
            ApplyPageLayout();
            rtbReport.CaretPosition = rtbReport.Document.ContentEnd;
        }

        private void RefreshEditor()
        {
            rtbReport.UpdateLayout();
        }

        private void HandleFocusLost()
        {
            _kill();
        }

        /// <summary>
        /// Leaving the editor ends the running font change, so the next one records its own undo
        /// step.
        /// </summary>
        private void OnReportLostFocus(object sender, RoutedEventArgs e)
        {
            fontFamilyPending = false;
            fontSizePending = false;
        }

        private void clearSelectionTracking()
        {
            chartClickHandler = null;
            mouseClickHandler = null;
            imageClickHandler = null;
            chartClickHandler2 = null;
            selectDocPropertiesHandler = null;
        }

        /// <summary>
        /// Picks the report's output file; the path is kept relative when the report says so.
        /// </summary>
        private void OnBrowseClicked(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            if (dialog.ShowDialog() != true)
                return;
            reportDocument.FileName = Paths.ChangePathMode(dialog.FileName, reportDocument.Folder, reportDocument.IsRelativePath);
            reportDocument.IsDirty = true;
        }

        // The editor's three command bindings record an undo step before their command edits
        // the document.
        private void OnFirstCommandExecuted(object sender, ExecutedRoutedEventArgs e) { PushReportMemento(null); reportDocument.IsDirty = true; }
        private void OnSecondCommandExecuted(object sender, ExecutedRoutedEventArgs e) { PushReportMemento(null); reportDocument.IsDirty = true; }
        private void OnThirdCommandExecuted(object sender, ExecutedRoutedEventArgs e) { PushReportMemento(null); reportDocument.IsDirty = true; }
        private void CanExecuteFirstCommand(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = true; }
        private void CanExecuteSecondCommand(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = true; }
        private void CanExecuteThirdCommand(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = true; }

        #endregion

        #region Chart lookups

        private class ChartLookup
        {
            public MyChart chart;
            public bool MatchesChartName(RChart item) { return item.Name == chart.Name; }
        }

        private class ChartLookup2
        {
            public MyChart Chart;
            public bool MatchesChartNameFilter(RChart item) { return item.Name == Chart.Name; }
        }

        private class ChartListNameMatcher
        {
            public List<MyChart> Charts;
            public bool MatchesFirstChartName(RChart item) { return item.Name == Charts[0].Name; }
        }

        #endregion
    }

    /// <summary>
    /// Lookups the report view makes on its document and on the flow document's tables.
    /// </summary>
    internal static class ReportViewExtensions
    {
        /// <summary>
        /// The images ("Image…") or charts ("Chart…") whose containers lie inside the range.
        /// </summary>
        public static Dictionary<Image, TextPointer> GetImage(this ReportDocument document, TextPointer start, TextPointer end, bool isChart)
        {
            Dictionary<Image, TextPointer> found = new Dictionary<Image, TextPointer>();
            if (start == null || end == null || start.Paragraph == null)
                return found;
            // GetInnerImages adds to the document's running list, so entries of other ranges (or
            // of a replaced flow document, whose pointers cannot be compared) are skipped.
            foreach (KeyValuePair<Image, TextPointer> pair in document.GetInnerImages(start.Paragraph, start, end, isChart).ToList())
            {
                try
                {
                    if (start.CompareTo(pair.Value) <= 0 && end.CompareTo(pair.Value) >= 0)
                        found[pair.Key] = pair.Value;
                }
                catch (ArgumentException)
                {
                }
            }
            return found;
        }

        /// <summary>
        /// The data grid table registered under the name, else the report table of that name.
        /// </summary>
        public static Table GetTableByName(this ReportDocument document, string name)
        {
            if (name != null && document.DicDataGrids.TryGetValue(name, out Table table))
                return table;
            return document.TableDictionary.Values.FirstOrDefault(t => t.Name == name);
        }

        public static IEnumerator<TableRowGroup> GetEnumerator(this TableRowGroupCollection groups) { return ((IEnumerable<TableRowGroup>)groups).GetEnumerator(); }

        public static IEnumerator<TableRow> GetEnumerator(this TableRowCollection rows) { return ((IEnumerable<TableRow>)rows).GetEnumerator(); }

        public static IEnumerator<TableCell> GetEnumerator(this TableCellCollection cells) { return ((IEnumerable<TableCell>)cells).GetEnumerator(); }
    }
}
