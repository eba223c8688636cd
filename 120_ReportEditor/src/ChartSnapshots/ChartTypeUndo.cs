/*
 * Swaps a chart's ChartType.SelectedIndex with a stored one, finding the chart by name in the
 * chart collection at _index of the undo state.
 */
using HistoryModel;
using Memento;
using ReportEditor.Objects;
using System.Collections;
using System.Linq;

namespace ChartSnapshots
{
    class ChartTypeUndo : FlagMemento
    {
        int _index;
        string _chartName;
        int _chartType;

        public ChartTypeUndo(int index, string chartName, int chartType)
        {
            this._index = index;
            _chartName = chartName;
            _chartType = chartType;
        }
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            var chart = (state[_index] as WPFHelpers.Collections.PHIObservableCollectionWpf<RChart>).FirstOrDefault(item => item.Name.Equals(_chartName));
           
            // The current index is read before the write, so the returned memento swaps back. With
            // stored 2 and current 0, this sets 2 and returns one holding 0.
            var memento = new ChartTypeUndo(_index, _chartName, chart.Config.ChartType.SelectedIndex);

            chart.Config.ChartType.SelectedIndex = _chartType;
            return memento;
        }
        
    }
}
