/*
 * Undo/redo step for a chart's legend brush. Restore finds the named chart in the collection at
 * chartsIndex, writes a clone of the saved brush into its config, and returns a memento carrying
 * the brush it displaced, which restores it when applied.
 */
using System.Collections;
using System.Linq;
using Editors.PropertyObjects;
using HistoryModel;
using Memento;
using ReportEditor.Objects;
using WPFHelpers.Collections;

namespace Reporting.Chart.LegendColor;

internal class LegendColorMemento(int chartsIndex, string chartName, PropBrush brush) : FlagMemento
{
    private readonly PropBrush savedBrush = brush.Clone() as PropBrush;

    public override IMemento<ArrayList> Restore(ArrayList items)
    {
        PHIObservableCollectionWpf<RChart> chart = items[chartsIndex] as PHIObservableCollectionWpf<RChart>;
        RChart selectedRChart = chart.FirstOrDefault(IsSelectedChart);

        // The brush being replaced is cloned first, so the opposite step can put it back.
        LegendColorMemento memento = new LegendColorMemento(chartsIndex, chartName, selectedRChart.Config.LegendColor.Clone() as PropBrush);
        selectedRChart.Config.LegendColor = savedBrush.Clone() as PropBrush;
        return memento;
    }

    private bool IsSelectedChart(RChart rChart) => rChart.Name.Equals(chartName);
}
