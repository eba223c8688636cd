/*
 * Undo step for a chart's grid border flag. Restore finds the chart by name in the chart
 * collection at the stored index of the item list, records its current flag in an inverse memento,
 * then writes the saved flag.
 */
using System;
using System.Collections;
using System.Linq;
using ReportEditor.Objects;
using Memento;
using WPFHelpers.Collections;
using HistoryModel;

namespace ReportEditor.Memento.GridBorder
{
    internal class GridBorderMemento : FlagMemento
	{
		int chartIndex;
		object chartName;
		bool showGridBorder;
		public GridBorderMemento(int index, string name, bool show)
		{
			chartName = "";
			chartIndex = index;
			chartName = name;
			showGridBorder = show;
		}
		public override IMemento<ArrayList> Restore(ArrayList items)
		{
			RChart chart = (items[chartIndex] as PHIObservableCollectionWpf<RChart>).FirstOrDefault(IsTargetChart);
			// Read before the write on the next line, so the inverse holds the value being
			// replaced.
			GridBorderMemento inverse = new GridBorderMemento(chartIndex, (string)chartName, chart.Config.ShowGridBorder.Value);
			chart.Config.ShowGridBorder.Value = showGridBorder;
			return inverse;
		}
		private bool IsTargetChart(RChart chart)
		{
			return chart.Name.Equals((string)chartName);
		}
	}
}
