/*
 * Undo step for one chart's category list. It keeps cloned categories and, on restore, puts them
 * back into the chart found by name, returning an inverse memento built from the chart's current
 * categories.
 */
using System;
using System.Collections;
using System.Linq;
using Editors.PropertyObjects;
using ReportEditor.Objects;
using Memento;
using WPFHelpers.Collections;
using HistoryModel;

namespace ReportEditor.Memento.Categories
{
	internal class CategoriesMemento : FlagMemento
	{
		int chartIndex;
		object chartName;
		PHIObservableCollectionWpf<ChartValue> categories;
		public CategoriesMemento(int index, string name, PHIObservableCollectionWpf<ChartValue> categoryValues)
		{
			chartName = "";
			categories = new PHIObservableCollectionWpf<ChartValue>();
			chartIndex = index;
			chartName = name;
            foreach (ChartValue category in categoryValues)
            {
				categories.Add(category.Clone() as ChartValue);
            }
		}
		public override IMemento<ArrayList> Restore(ArrayList items)
		{
			RChart chart = (items[chartIndex] as PHIObservableCollectionWpf<RChart>).FirstOrDefault(IsTargetChart);
			// Built before Clear because the constructor clones the live list; after Clear it
			// would capture nothing.
			IMemento<ArrayList> inverse = new CategoriesMemento(chartIndex, (string)chartName, chart.Config.Categories);
			chart.Config.Categories.Clear();
            foreach (ChartValue categoryValue in categories)
            {
				// The stored clones are added as they are, so the chart then holds this memento's
				// objects.
				chart.Config.Categories.Add(categoryValue);
            }
			return inverse;
		}
		private bool IsTargetChart(RChart chart)
		{
			return chart.Name.Equals((string)chartName);
		}
	}
}
