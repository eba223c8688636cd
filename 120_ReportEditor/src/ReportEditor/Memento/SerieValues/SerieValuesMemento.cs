/*
 * Undo step for a chart's categories together with one series' data values. The constructor clones
 * both lists. Restore builds an inverse from the live lists, then clears and refills the chart's
 * categories and the series' values from the clones.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Editors.PropertyObjects;
using ReportEditor.Objects;
using Memento;
using WPFHelpers.Collections;
using HistoryModel;

namespace ReportEditor.Memento.SerieValues
{
	internal class SerieValuesMemento : FlagMemento
	{
		int chartIndex;
        object chartName;
        object serie;
		/// <summary>
		/// Filled only with clones made in the constructor, so edits made to the chart's values
		/// after the snapshot do not reach them.
		/// </summary>
		ObservableCollection<ChartValue> categories;
		ObservableCollection<ChartValue> dataValues;
		public SerieValuesMemento(int index, string name, Serie targetSerie, ObservableCollection<ChartValue> categoryValues, ObservableCollection<ChartValue> values)
		{
			chartName = "";
			categories = new ObservableCollection<ChartValue>();
			dataValues = new ObservableCollection<ChartValue>();
			chartIndex = index;
			chartName = name;
			serie = targetSerie;
            foreach (ChartValue category in categoryValues)
            {
				categories.Add(category.Clone() as ChartValue);
            }
            foreach (ChartValue value in values)
            {
				dataValues.Add(value.Clone() as ChartValue);
            }
		}
		public override IMemento<ArrayList> Restore(ArrayList items)
		{
			RChart chart = (items[chartIndex] as PHIObservableCollectionWpf<RChart>).FirstOrDefault(IsTargetChart);
			// The live collections are passed here, and the constructor clones their elements
			// before the Clear calls below empty them, so the inverse keeps the old contents.
			IMemento<ArrayList> inverse = new SerieValuesMemento(chartIndex, (string)chartName, (Serie)serie, chart.Config.Categories, ((Serie)serie).DataValues);
			((Serie)serie).DataValues.Clear();
			chart.Config.Categories.Clear();
            foreach (ChartValue categoryValue in categories)
            {
				chart.Config.Categories.Add(categoryValue);
            }
            foreach (ChartValue dataValue in dataValues)
            {
				((Serie)serie).DataValues.Add(dataValue);
            }
			return inverse;
		}
		private bool IsTargetChart(RChart chart)
		{
			return chart.Name.Equals((string)chartName);
		}
	}
}
