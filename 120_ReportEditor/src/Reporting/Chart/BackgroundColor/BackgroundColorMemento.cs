/*
 * Undo/redo step for a chart's background brush. Restore looks up the chart whose name matches
 * chartName in the collection at chartsIndex, reinstates the saved brush, and hands back a memento
 * holding the replaced brush, so undo and redo alternate between them.
 */
using System.Collections;
using System.Linq;
using Editors.PropertyObjects;
using HistoryModel;
using Memento;
using ReportEditor.Objects;
using WPFHelpers.Collections;

namespace Reporting.Chart.BackgroundColor;

internal class BackgroundColorMemento(int chartsIndex, string chartName, PropBrush brush) : FlagMemento
{
    private readonly PropBrush savedBrush = brush.Clone() as PropBrush;

    public override IMemento<ArrayList> Restore(ArrayList items)
    {
        PHIObservableCollectionWpf<RChart> chart = items[chartsIndex] as PHIObservableCollectionWpf<RChart>;
        RChart selectedRChart = chart.FirstOrDefault(IsSelectedChart);

        // Read before the overwrite, so the returned memento holds the value being replaced.
        BackgroundColorMemento memento = new BackgroundColorMemento(chartsIndex, chartName, selectedRChart.Config.BackgroundColor.Clone() as PropBrush);
        selectedRChart.Config.BackgroundColor = savedBrush.Clone() as PropBrush;
        return memento;
    }

    private bool IsSelectedChart(RChart rChart) => rChart.Name.Equals(chartName);
}
