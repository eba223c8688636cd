/*
 * Undo/redo snapshot of a chart title's text. Restore finds the chart by name in the collection at
 * collectionIndex, writes the saved title and returns a memento holding the title it overwrote.
 */
using System;
using System.Collections;
using System.Linq;
using HistoryModel;
using Memento;
using ReportEditor;
using ReportEditor.Objects;
using WPFHelpers.Collections;

namespace ChartTitleMementos
{
    internal class RChartTitleMemento : FlagMemento
    {
        public RChartTitleMemento(int collectionIndex, string chartName, string title)
        {
            this.collectionIndex = collectionIndex;
            this.chartName = chartName;
            this.title = title;
        }

        public override IMemento<ArrayList> Restore(ArrayList objects)
        {
            RChart rchart = ((PHIObservableCollectionWpf<RChart>)objects[this.collectionIndex]).FirstOrDefault(chart => chart.Name.Equals((string)this.chartName));
            // The chart name must match a chart in that collection. The old text is read before
            // the new text is written, so the returned memento undoes this call, and no InUndoRedo
            // flag is set around the write.
            RChartTitleMemento result = new RChartTitleMemento(this.collectionIndex, (string)this.chartName, rchart.Title.Text);
            rchart.Title.Text = (string)this.title;
            return result;
        }

        private int collectionIndex;

        private object chartName = "";

        private object title = "";
    }
}
