/*
 * Undo/redo step for a chart's axis brush. Restore finds the chart by name in the collection at
 * chartsIndex, puts the stored brush back, and returns a memento holding the brush it replaced, so
 * applying that memento reverses the step.
 */
using System.Collections;
using System.Linq;
using Editors.PropertyObjects;
using HistoryModel;
using Memento;
using ReportEditor.Objects;
using WPFHelpers.Collections;

namespace Reporting.Chart.AxisColor;

internal class AxisColorMemento(int chartsIndex, string chartName, PropBrush brush) : FlagMemento
{
    private readonly PropBrush savedBrush = brush.Clone() as PropBrush;

    public override IMemento<ArrayList> Restore(ArrayList items)
    {
        PHIObservableCollectionWpf<RChart> chart = items[chartsIndex] as PHIObservableCollectionWpf<RChart>;
        RChart selectedRChart = chart.FirstOrDefault(IsSelectedChart);

        // The current brush is captured before the assignment below replaces it.
        AxisColorMemento memento = new AxisColorMemento(chartsIndex, chartName, selectedRChart.Config.AxisColor.Clone() as PropBrush);
        selectedRChart.Config.AxisColor = savedBrush.Clone() as PropBrush;
        return memento;
    }

    private bool IsSelectedChart(RChart rChart) => rChart.Name.Equals(chartName);
}
