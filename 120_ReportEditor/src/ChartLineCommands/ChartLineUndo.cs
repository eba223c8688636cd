/*
 * Swaps a chart's ShowLine flag with a stored value, finding the chart by name in the chart
 * collection at _index of the undo state.
 */
using HistoryModel;
using Memento;
using ReportEditor.Objects;
using System.Collections;
using System.Linq;

namespace ChartLineCommands
{
    class ChartLineUndo : FlagMemento
    {
        int _index;
        string _chartName;
        bool _showLine;

        public ChartLineUndo(int index, string chartName, bool showLine)
        {
            this._index = index;
            _chartName = chartName;
            _showLine = showLine;
        }
        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            var chart = (state[_index] as WPFHelpers.Collections.PHIObservableCollectionWpf<RChart>).FirstOrDefault(item => item.Name.Equals(_chartName));
           
            // The current value is read before the write, so the returned memento reverses this
            // step. With stored false and current true, this sets false and returns one holding
            // true.
            var memento = new ChartLineUndo(_index, _chartName, chart.Config.ShowLine.Value );

            chart.Config.ShowLine.Value = _showLine;
            return memento;
        }
        
    }
}
