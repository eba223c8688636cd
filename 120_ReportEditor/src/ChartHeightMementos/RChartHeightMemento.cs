/*
 * Undo/redo snapshot of a chart's height, with the chart found by name in the collection at
 * collectionIndex. Restore returns a memento holding the height it replaces, so successive calls
 * alternate between the two states.
 */
using System;
using System.Collections;
using System.Linq;
using HistoryModel;
using Memento;
using ReportEditor;
using ReportEditor.Objects;
using WPFHelpers.Collections;

namespace ChartHeightMementos
{
    internal class RChartHeightMemento : FlagMemento
    {
        public RChartHeightMemento(int collectionIndex, string chartName, double height)
        {
            this.collectionIndex = collectionIndex;
            this.chartName = chartName;
            this.height = height;
        }

        public override IMemento<ArrayList> Restore(ArrayList objects)
        {
            RChart rchart = ((PHIObservableCollectionWpf<RChart>)objects[this.collectionIndex]).FirstOrDefault(chart => chart.Name.Equals((string)this.chartName));
            // When no chart has that name, the returned memento carries height 0 and nothing is
            // changed.
            RChartHeightMemento result = new RChartHeightMemento(this.collectionIndex, (string)this.chartName, (rchart != null) ? rchart.Size._Height : 0d);
            if (rchart != null)
            {
                // InUndoRedo is true only while _Height is written and is cleared straight after.
                rchart.Size.InUndoRedo = true;
                rchart.Size._Height = this.height;
                rchart.Size.InUndoRedo = false;
            }
            return result;
        }

        private int collectionIndex;

        private object chartName = "";

        private double height;
    }
}
