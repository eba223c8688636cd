/*
 * Undo step for a chart's horizontal line flag. It swaps the saved flag with the chart's current
 * one and returns the old value as an inverse memento for redo.
 */
using System;
using System.Collections;
using System.Linq;
using ReportEditor.Objects;
using Memento;
using HistoryModel;

namespace ReportEditor.Memento.HorizontalLines
{
	internal class HorizontalLinesMemento : FlagMemento
	{
		int chartIndex;
		object chartName;
		bool showHorizontalLines;
		public HorizontalLinesMemento(int index, string name, bool show)
		{
			chartName = "";
			chartIndex = index;
			chartName = name;
			showHorizontalLines = show;
		}
		public override IMemento<ArrayList> Restore(ArrayList items)
		{
			// The item at the stored index must be a chart collection that contains a chart with
			// the stored name, because the result is dereferenced directly.
			RChart chart = (items[chartIndex] as WPFHelpers.Collections.PHIObservableCollectionWpf<RChart>).FirstOrDefault(IsTargetChart);
			HorizontalLinesMemento inverse = new HorizontalLinesMemento(chartIndex, (string)chartName, chart.Config.ShowHorizontalLines.Value);
			chart.Config.ShowHorizontalLines.Value = showHorizontalLines;
			return inverse;
		}
		private bool IsTargetChart(RChart chart)
		{
			return chart.Name.Equals((string)chartName);
		}
	}
}
