/*
 * Undo step for a series' name and color. Unlike the list mementos, it keeps a reference to the
 * Serie itself rather than a clone, so Restore edits that same object in place.
 */
using System;
using System.Windows.Media;
using System.Collections;
using System.Linq;
using ReportEditor.Objects;
using Memento;
using WPFHelpers.Collections;
using Editors.PropertyObjects;
using HistoryModel;

namespace ReportEditor.Memento.SerieAppearance
{
	internal class SerieAppearanceMemento : FlagMemento
	{
		int chartIndex;
		object chartName;
		object serieName;
		object serie;
		object serieColor;
		public SerieAppearanceMemento(int index, string name, Serie targetSerie, string nameSerie, Brush color)
		{
			chartName = "";
			chartIndex = index;
			chartName = name;
			serie = targetSerie;
			serieName = nameSerie;
			serieColor = color;
		}
		public override IMemento<ArrayList> Restore(ArrayList items)
		{
			(items[chartIndex] as PHIObservableCollectionWpf<RChart>).FirstOrDefault(IsTargetChart);
            // Takes the series' current name and color before they are overwritten, so applying
            // the returned memento puts them back.
            IMemento<ArrayList> inverse = new SerieAppearanceMemento(chartIndex, (string)chartName, (Serie)serie, ((Serie)serie).NameSerie, ((Serie)serie).Color);
            ((Serie)serie).NameSerie = (string)serieName;
            ((Serie)serie).Color = (Brush)serieColor;
			return inverse;
		}
		private bool IsTargetChart(RChart chart)
		{
			return chart.Name.Equals((string)chartName);
		}
	}
}
