/*
 * Undoes a chart insert by removing the chart with the stored name from the report's chart
 * collection. Before removing it, Restore clones the chart and returns a ChartInsertUndo built
 * from the clone, the same list index, the name, the insert flag and the text pointer, so the
 * removal can itself be reversed. During the removal, the ReportView's selected chart and insert
 * pointer are set to this chart and the stored pointer, and the document's InUndoRedo flag is
 * raised. Afterwards the selection is cleared and the document's properties are raised as the new
 * selection.
 */
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Editors.Controls;
using ReportEditor.Objects;

namespace ReportEditor.ChartMementos
{
    /// <summary>
    /// The memento to undo a chart insert by removing the chart.
    /// </summary>
    internal class ChartRemovalMemento : HistoryModel.FlagMemento
    {
        /// <summary>
        /// Passed through unchanged to ChartInsertUndo.
        /// </summary>
        private int _isLast;
        private object _document;
        private int _chartPosition;
        private object _chartName;
        private object _pointer;

        public ChartRemovalMemento(int isLast, ReportView document, int chartPosition, string chartName, TextPointer pointer)
        {
            _chartName = "";
            _isLast = isLast;
            _document = document;
            _chartPosition = chartPosition;
            _chartName = chartName;
            _pointer = pointer;
        }

        public override global::Memento.IMemento<ArrayList> Restore(ArrayList target)
        {
            global::Memento.IMemento<ArrayList> memento = null;
            try
            {
                WPFHelpers.Collections.PHIObservableCollectionWpf<ReportEditor.Objects.RChart> chs = target[_chartPosition] as WPFHelpers.Collections.PHIObservableCollectionWpf<ReportEditor.Objects.RChart>;
                ReportEditor.Objects.RChart rCh = (from r in chs
                                                   where (r.Name.Equals(_chartName))
                                                   select r).FirstOrDefault();
                // If no chart has the stored name, rCh is null and this throws. The empty catch
                // then makes Restore return null.
                ReportEditor.Objects.RChart clonedRCh = rCh.Clone() as ReportEditor.Objects.RChart;

                memento = new ChartInsertCommands.ChartInsertUndo(_isLast, (ReportView)_document, clonedRCh, _chartPosition, clonedRCh.Name, (TextPointer)_pointer);

                ((ReportView)_document).UnsubscribeEvents(rCh);

                ((ReportView)_document).firstKeyDown = true;
                ((ReportDocument)((ReportView)_document).Document).InUndoRedo = true;

                ((ReportView)_document)._selectedChart = rCh;
                ((ReportView)_document)._insertPointer = (TextPointer)_pointer;
                chs.Remove(rCh);

                ((ReportDocument)((ReportView)_document).Document).InUndoRedo = false;
                ((ReportView)_document)._selectedChart = null;

                ((ReportView)_document).GenerateSelectedEvent(((ReportView)_document).getPropertyForDoc());
            }
            catch (System.Exception)
            {
            }
            return memento;
        }
    }
}
