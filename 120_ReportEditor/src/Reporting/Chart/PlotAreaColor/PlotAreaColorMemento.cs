/*
 * Undo/redo step for a chart's plot-area brush. Restore selects the chart by name from the
 * collection at chartsIndex, applies the saved brush, and returns a memento holding the displaced
 * brush, so each Restore yields its own reverse step.
 */
using System.Collections;
using System.Linq;
using Editors.PropertyObjects;
using HistoryModel;
using Memento;
using ReportEditor.Objects;
using WPFHelpers.Collections;

namespace Reporting.Chart.PlotAreaColor;

internal class PlotAreaColorMemento(int chartsIndex, string chartName, PropBrush brush) : FlagMemento
{
    private readonly PropBrush savedBrush = brush.Clone() as PropBrush;

    public override IMemento<ArrayList> Restore(ArrayList items)
    {
        PHIObservableCollectionWpf<RChart> chart = items[chartsIndex] as PHIObservableCollectionWpf<RChart>;
        RChart selectedRChart = chart.FirstOrDefault(IsSelectedChart);

        // Captures the current plot-area brush before it is overwritten below.
        PlotAreaColorMemento memento = new PlotAreaColorMemento(chartsIndex, chartName, selectedRChart.Config.PlotAreaColor.Clone() as PropBrush);
        selectedRChart.Config.PlotAreaColor = savedBrush.Clone() as PropBrush;
        return memento;
    }

    private bool IsSelectedChart(RChart rChart) => rChart.Name.Equals(chartName);
}
