/*
 * Undo step for a chart's whole series list and its selected series index. The constructor clones
 * each series. Restore snapshots the current list and index into an inverse memento, replaces the
 * chart's series with the clones, then resets the selection.
 */
using System;
using System.Collections;
using System.Linq;
using Editors.PropertyObjects;
using ReportEditor.Objects;
using Memento;
using WPFHelpers.Collections;
using HistoryModel;

namespace ReportEditor.Memento.SeriesList
{
	internal class SeriesMemento : FlagMemento
	{
		int chartIndex;
		object chartName;
		PHIObservableCollectionWpf<Serie> series;
		int seriesIndex;
		public SeriesMemento(int index, string name, PHIObservableCollectionWpf<Serie> seriesValues, int selectedIndex)
		{
			chartName = "";
			series = new PHIObservableCollectionWpf<Serie>();
			chartIndex = index;
			chartName = name;
			seriesIndex = selectedIndex;
            foreach (Serie serie in seriesValues)
            {
				series.Add(serie.Clone() as Serie);
            }
		}
		public override IMemento<ArrayList> Restore(ArrayList items)
		{
			RChart chart = (items[chartIndex] as PHIObservableCollectionWpf<RChart>).FirstOrDefault(IsTargetChart);
			IMemento<ArrayList> inverse = new SeriesMemento(chartIndex, (string)chartName, chart.Config.Series, chart.Config.SeriesIndex);
			chart.Config.Series.Clear();
            foreach (Serie serie in series)
            {
				chart.Config.Series.Add(serie);
            }
			// Keeps the saved index when it is in range; otherwise it falls back to the first
			// series, or to -1 when the list is empty. For example, a saved index of 3 with two
			// series gives 0, and with no series gives -1.
			chart.Config.SeriesIndex = chart.Config.Series.Count > seriesIndex ? seriesIndex : (chart.Config.Series.Count > 0 ? 0 : -1);
			return inverse;
		}
		private bool IsTargetChart(RChart chart)
		{
			return chart.Name.Equals((string)chartName);
		}
	}
}
