/*
 * Undo step for a chart's marker flag. Each Restore writes the saved flag and returns a memento
 * holding the flag it replaced, so applying the result reverses the change.
 */
using System;
using System.Collections;
using System.Linq;
using ReportEditor.Objects;
using Memento;
using HistoryModel;

namespace ReportEditor.Memento.Markers
{
	internal class MarkersMemento : FlagMemento
	{
		int chartIndex;
		object chartName;
		bool showMarkers;
		public MarkersMemento(int index, string name, bool show)
		{
			chartName = "";
			chartIndex = index;
			chartName = name;
			showMarkers = show;
		}
		public override IMemento<ArrayList> Restore(ArrayList items)
		{
			RChart chart = (items[chartIndex] as WPFHelpers.Collections.PHIObservableCollectionWpf<RChart>).FirstOrDefault(IsTargetChart);
			// Captured before the assignment below; if the two lines were swapped, the inverse
			// would hold the new value and applying it would change nothing.
			MarkersMemento inverse = new MarkersMemento(chartIndex, (string)chartName, chart.Config.ShowMarkers.Value);
			chart.Config.ShowMarkers.Value = showMarkers;
			return inverse;
		}
		private bool IsTargetChart(RChart chart)
		{
			return chart.Name.Equals((string)chartName);
		}
	}
}
