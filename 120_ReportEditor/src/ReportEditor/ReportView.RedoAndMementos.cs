/*
 * Records undo history for the report view and replays redo steps on its flow document. Each
 * Record and Push method builds a memento that holds the current value, such as the trigger, a
 * flag, the file path, a grid format, the chart type, printer settings or a cloned document, keyed
 * by the position of the affected control or collection in historyItems. Every one of them goes
 * through AddToHistory, which drops entries while the undo manager is replaying. PushReportMemento
 * and PushDatagridMemento honour EnableMementoDuringHighlight: when it is false they skip one
 * push, and then set it back to true.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Editors;
using System;
using System.Windows.Controls.DataVisualization.Charting;
using Editors.PropertyObjects;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Editors.Controls;
using WPFHelpers.Controls;
using Kernel.Messages;
using RtfPipe;
using System.Printing;
using Microsoft.Win32;
using Kernel;
using ConfigSuite;
using Graphics;
using Memento;
using HistoryModel;
using FilePathHistory;
using EnableHistory;
using ReportEditor.TagPickerMementos;
using GridSnapshots;
using FormatSnapshots;
using AlignmentSnapshots;
using HeightSnapshots;
using OutputSnapshots;
using ChartSnapshots;
using PageSetupUndo;

namespace ReportEditor
{
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// FlowDocument Redo Code
        /// </summary>
        public void Redo()
        {
            // cleanup the parallel data lists
            reportDocument.CleanupParallelDataLists();

            // isRestoring is set before the redo and cleared only after the charts are refreshed,
            // so anything that reads it in between sees a restore in progress.
            isRestoring = true;

            // With nothing to redo, the method still refreshes the charts and cleans up the
            // parallel lists.
            if (undoManager.CanRedo)
            {
                undoManager.Redo();

                reportDocument.IsDirty = true;

                // adjust tags to their positions
                if (reportDocument.Editor.Document.Tag is Dictionary<Run, int> dict)
                {
                    // The document's Tag maps each tag Run to a symbol offset, and each run is
                    // inserted again at that offset. For example, an offset of 12 places the run
                    // 12 symbols forward from the start of the content.
                    foreach (KeyValuePair<Run, int> oPair in dict)
                    {
                        // The start of a range spanning the whole document is ContentStart, so
                        // offsets are counted from the start of the document.
                        TextPointer oStart = new TextRange(reportDocument.Editor.Document.ContentStart, reportDocument.Editor.Document.ContentEnd).Start.GetPositionAtOffset(oPair.Value, LogicalDirection.Forward);
                        reportDocument.InsertElement(oPair.Key, oStart, reportDocument.Editor.Document, null, false);
                    }

                    // Forces layout after all the runs are inserted, before the charts are
                    // refreshed.
                    reportDocument.Editor.UpdateLayout();
                }
            }

            RefreshCharts();

            isRestoring = false;

            // Cleaning up both before and after the redo leaves the parallel lists trimmed around
            // the restored state.
            reportDocument.CleanupParallelDataLists();
        }

        #region [PropertyBag. User defined]
        /// <summary>
        /// Handle all the memento code for object properties.
        /// </summary>
        private void RecordTriggerChange()
        {
            // The memento pairs the tag picker's position in historyItems with the current trigger
            // value.
            TagPickerMemento oGridMemento = new TagPickerMemento(historyItems.IndexOf(m_oTagPickerTrigger), reportDocument.Trigger);
            AddToHistory(oGridMemento);
        }

        private void RecordEnableChange()
        {
            BoolControlMemento oGridMemento = new BoolControlMemento(historyItems.IndexOf(BControl), reportDocument.Enable);
            AddToHistory(oGridMemento);
        }

        private void RecordFilePathChange()
        {
            // The file name is stored as its string form.
            TextBoxMemento oGridMemento = new TextBoxMemento(historyItems.IndexOf(m_oPhiTextBoxFilePath), reportDocument.FileName.ToString());
            AddToHistory(oGridMemento);
        }
        #endregion

        /// <param name="clonedDocument"></param>
        public void PushReportMemento(FlowDocument clonedDocument = null)
        {
            // A false flag suppresses exactly one push, because the flag is reset to true below
            // whether or not a memento was recorded.
            if (EnableMementoDuringHighlight == true)
            {
                // Since we are pushing a memento, we need to clone the doc first for original state.
                if(clonedDocument == null)
                    clonedDocument = reportDocument.CopyFlowDocument();

                // The document snapshot is keyed to the report text box's position and carries the
                // current DataGrids collection with it.
                FlowDocumentMemento oReportMemento = new FlowDocumentMemento(historyItems.IndexOf(rtbReport), clonedDocument, reportDocument.DataGrids);
                AddToHistory(oReportMemento);
            }

            EnableMementoDuringHighlight = true;
        }

        public void PushDatagridMemento()
        {
            // Follows the same one-shot suppression rule as PushReportMemento.
            if (EnableMementoDuringHighlight == true)
            {
                // we have to find the index before cloning, since the searching is by reference id
                int gridIndex = historyItems.IndexOf(reportDocument.DataGrids);

                // If the DataGrids collection is not found by reference, the first history item
                // that IsPhiCollection accepts is used. If none matches, gridIndex keeps the
                // negative value from the failed lookup.
                if (gridIndex < 0)
                {
                    object gridCollection = historyItems.ToArray().FirstOrDefault(IsPhiCollection);

                    if (gridCollection != null)
                        gridIndex = historyItems.IndexOf(gridCollection);
                }

                // Since we are pushing a memento, we need to clone the doc first for original state.
                FlowDocument clonedDocument = reportDocument.CopyFlowDocument();
                FlowDocumentMemento oGridMemento = new FlowDocumentMemento(gridIndex, clonedDocument, reportDocument.DataGrids);
                AddToHistory(oGridMemento);
            }

            EnableMementoDuringHighlight = true;
        }

        /// <param name="isHeader"></param>
        public void PushDatagridFormatMemento(bool isHeader)
        {
            // Without a selected grid, no format memento is recorded.
            if (_selectedDataGrid == null)
                return;

            // isHeader selects the header or cell font. The memento stores the grid name and each
            // font attribute separately.
            PropEditFont oPropEditFont = isHeader ? _selectedDataGrid.HeaderFormat : _selectedDataGrid.CellFormat;
            DataGridFontMemento oGridFormatMemento = new DataGridFontMemento(isHeader, historyItems.IndexOf(reportDocument.DataGrids), _selectedDataGrid.Name, oPropEditFont.Family, oPropEditFont.Size, oPropEditFont.Bold, oPropEditFont.Italic, oPropEditFont.Underline);
            AddToHistory(oGridFormatMemento);
        }

        /// <param name="isHeader"></param>
        public void PushDatagridTextAlignmentMemento(bool isHeader)
        {
            if (_selectedDataGrid == null)
                return;

            PropCombo oPropCombo = isHeader ? _selectedDataGrid.HeaderTextAlignment : _selectedDataGrid.CellTextAlignment;
            DataGridAlignmentMemento oGridFormatMemento = new DataGridAlignmentMemento(isHeader, historyItems.IndexOf(reportDocument.DataGrids), _selectedDataGrid.Name, oPropCombo.SelectedIndex);
            AddToHistory(oGridFormatMemento);
        }

        /// <param name="isHeader"></param>
        public void PushDatagridHeightMemento(bool isHeader)
        {
            if (_selectedDataGrid == null)
                return;

            PropEditDouble oPropEditFont = isHeader ? _selectedDataGrid.HeaderHeight : _selectedDataGrid.CellHeight;
            // A value that is not set is recorded as 0.0.
            double value = 0.0;

            if (oPropEditFont.Value.HasValue)
                value = (double)oPropEditFont.Value;

            GridHeightMemento oGridFormatMemento = new GridHeightMemento(isHeader, historyItems.IndexOf(reportDocument.DataGrids), _selectedDataGrid.Name, value);
            AddToHistory(oGridFormatMemento);
        }

        /// <param name="clonedDocument"></param>
        private void PushChartChanges(FlowDocument clonedDocument = null)
        {
            // Unlike PushReportMemento, this method ignores EnableMementoDuringHighlight and
            // records a snapshot on every call.
            if (clonedDocument == null)
                clonedDocument = reportDocument.CopyFlowDocument();

            FlowDocumentMemento t = new FlowDocumentMemento(historyItems.IndexOf(rtbReport), clonedDocument, reportDocument.DataGrids);
            AddToHistory(t);
        }

        private void RecordOutputSelection()
        {
            // The output combo box is stored by its selected index.
            ComboBoxMemento oOutputMemento = new ComboBoxMemento(historyItems.IndexOf(m_oComboBoxOutput), m_oComboBoxOutput.SelectedIndex);
            AddToHistory(oOutputMemento);
        }

        /// <summary>
        /// Handle all the memento code for chart defaults.
        /// </summary>
        private void RecordChartChange()
        {
            // FindMatchingChart is called first, and hoverChart is read afterwards. If hoverChart
            // is null, nothing is recorded.
            FindMatchingChart();

            if (hoverChart == null)
                return;

            ChartTypeUndo oChartMemento = new ChartTypeUndo(historyItems.IndexOf(reportDocument.Charts), hoverChart.Name, hoverChart.Config.ChartType.SelectedIndex);
            AddToHistory(oChartMemento);
        }

        /// <summary>
        /// Need to save the device settings.
        /// </summary>
        private void RecordPrinterSettings()
        {
            // The memento receives the document, its printer settings and this view.
            PageSetupMemento oPrinterSettings = new PageSetupMemento(reportDocument, reportDocument.RPrinterSettings, this);
            AddToHistory(oPrinterSettings);
        }

        /// <param name="oEvent"></param>
        private void AddToHistory(FlagMemento oEvent)
        {
            // While the undo manager is performing an undo or redo, changes that the replay itself
            // triggers are not recorded as new history.
            if (undoManager.InUndoRedo == false)
                undoManager.Do(oEvent);
        }

        /// <summary>
        /// Reads and writes editorReference directly, with no change notification.
        /// </summary>
        public EditorReference LateHighlight
        {
            get { return editorReference; }

            set { editorReference = value; }
        }
    }
}
