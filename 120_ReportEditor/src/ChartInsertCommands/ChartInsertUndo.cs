/*
 * Re-adds a stored chart to the chart collection in the undo state and returns a
 * ChartRemovalMemento as the inverse step. Restore reads the collection at _chartIndex rather than
 * _index, and passes _index on to the removal memento. Before the Add, the view subscribes to the
 * chart's events and takes it as the selected chart and insert pointer. InUndoRedo is set true
 * only around the Add.
 */
using HistoryModel;
using Memento;
using ReportEditor;
using ReportEditor.ChartMementos;
using ReportEditor.Objects;
using System.Collections;
using System.Windows.Documents;
using WPFHelpers.Collections;

namespace ChartInsertCommands
{
    class ChartInsertUndo : FlagMemento
    {
        int _index;
        ReportView _rv;
        RChart _chart;
        int _chartIndex;
        string _chartName;
        TextPointer _insertPointer;

        public ChartInsertUndo(int index, ReportView rv, RChart chart, int chartIndex, string chartName, TextPointer insertPointer)
        {
            this._index = index;
            this._rv = rv;
            this._chart = chart;
            this._chartIndex = chartIndex;
            _chartName = chartName;
            this._insertPointer = insertPointer;
        }

        #region ICaretaker Members

        public override IMemento<ArrayList> Restore(ArrayList state)
        {
            IMemento<ArrayList> memento = null;
            try
            {
                var chartList = (state[_chartIndex] as PHIObservableCollectionWpf<RChart>);
                memento = new ChartRemovalMemento(_index, this._rv, _chartIndex, _chart.Name, _insertPointer);

                _rv.SubscribeEvents(_chart);
                _rv.firstKeyDown = true;
                _rv.Settings.InUndoRedo = true;
                _rv._selectedChart = _chart;
                _rv._insertPointer = _insertPointer;
                chartList.Add(_chart);
                _rv.Settings.InUndoRedo = false;
            }
            catch
            {
            }
            // Exceptions are swallowed. The memento is built before the Add, so a failure after
            // that point still returns it; a failure in the state lookup before it returns null.
            return memento;
        }

        #endregion
    }
}
