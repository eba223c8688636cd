/*
 * Undo step for a chart's vertical line flag. Restore locates the chart by name, stores its
 * current flag in an inverse memento, then applies the saved flag, so undo and redo alternate
 * through the returned objects.
 */
using System;
using System.Collections;
using System.Linq;
using ReportEditor.Objects;
using Memento;
using HistoryModel;

namespace ReportEditor.Memento.VerticalLines
{
	internal class VerticalLinesMemento : FlagMemento
	{
		int chartIndex;
		object chartName;
		bool showVerticalLines;
		public VerticalLinesMemento(int index, string name, bool show)
		{
			chartName = "";
			chartIndex = index;
			chartName = name;
			showVerticalLines = show;
		}
		public override IMemento<ArrayList> Restore(ArrayList items)
		{
			RChart chart = (items[chartIndex] as WPFHelpers.Collections.PHIObservableCollectionWpf<RChart>).FirstOrDefault(IsTargetChart);
			// Built first so that it carries the value being overwritten.
			VerticalLinesMemento inverse = new VerticalLinesMemento(chartIndex, (string)chartName, chart.Config.ShowVerticalLines.Value);
			chart.Config.ShowVerticalLines.Value = showVerticalLines;
			return inverse;
		}
		private bool IsTargetChart(RChart chart)
		{
			return chart.Name.Equals((string)chartName);
		}
	}
}
