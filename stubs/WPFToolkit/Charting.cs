// Stand-in for the WPF Toolkit charting, System.Windows.Controls.DataVisualization(.Charting)
// (outside library, not served by NuGet here): only the types and members this product calls.
// The chart keeps its series, axes, data and legend items for real; it draws nothing itself.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Windows.Controls.DataVisualization
{
    public class ResourceDictionaryCollection : Collection<ResourceDictionary>
    {
    }
}

namespace System.Windows.Controls.DataVisualization.Charting
{
    public enum AxisOrientation
    {
        None,
        X,
        Y
    }

    public interface IAxis
    {
        AxisOrientation Orientation { get; set; }
    }

    public interface IRangeAxis : IAxis
    {
    }

    public interface ISeries
    {
        ObservableCollection<object> LegendItems { get; }
    }

    public class Chart : Control
    {
        public Chart()
        {
            Series.CollectionChanged += (s, e) =>
            {
                foreach (Series series in Series.OfType<Series>())
                    series.SeriesHost = this;
                RefreshLegendItems();
            };
        }

        public ObservableCollection<ISeries> Series { get; } = new ObservableCollection<ISeries>();

        public ObservableCollection<IAxis> Axes { get; } = new ObservableCollection<IAxis>();

        /// <summary>The axes in use: those set on the chart, then those the series made for themselves.</summary>
        public ReadOnlyCollection<IAxis> ActualAxes
        {
            get
            {
                var axes = new List<IAxis>(Axes);
                foreach (DataPointSingleSeriesWithAxes series in Series.OfType<DataPointSingleSeriesWithAxes>())
                {
                    foreach (IAxis axis in new IAxis[] { series.ActualIndependentAxis, series.ActualDependentRangeAxis })
                        if (axis != null && !axes.Contains(axis))
                            axes.Add(axis);
                }
                return axes.AsReadOnly();
            }
        }

        /// <summary>The legend items of all series, in series order.</summary>
        public ObservableCollection<object> LegendItems { get; } = new ObservableCollection<object>();

        public object Title { get; set; }

        public Style TitleStyle { get; set; }

        public Style LegendStyle { get; set; }

        public Style PlotAreaStyle { get; set; }

        internal void RefreshLegendItems()
        {
            LegendItems.Clear();
            foreach (ISeries series in Series)
                foreach (object item in series.LegendItems)
                    LegendItems.Add(item);
        }
    }

    public abstract class DataPoint : Control
    {
    }

    public class LegendItem : ContentControl
    {
    }

    public class Legend : HeaderedItemsControl
    {
    }

    public abstract class Series : Control, ISeries
    {
        private object _title;

        protected Series()
        {
            LegendItems.CollectionChanged += (s, e) => SeriesHost?.RefreshLegendItems();
        }

        public ObservableCollection<object> LegendItems { get; } = new ObservableCollection<object>();

        public Chart SeriesHost { get; internal set; }

        public object Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RefreshLegendItems();
            }
        }

        /// <summary>One legend item naming the series.</summary>
        protected virtual void RefreshLegendItems()
        {
            if (LegendItems.Count == 0)
                LegendItems.Add(new LegendItem { Content = Title, DataContext = this });
            else
                ((LegendItem)LegendItems[0]).Content = Title;
        }
    }

    public abstract class DataPointSeries : Series
    {
        private IEnumerable _itemsSource;
        private string _independentValuePath;

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                RefreshLegendItems();
            }
        }

        public string DependentValuePath { get; set; }

        public string IndependentValuePath
        {
            get { return _independentValuePath; }
            set
            {
                _independentValuePath = value;
                RefreshLegendItems();
            }
        }

        public Style DataPointStyle { get; set; }

        protected virtual DataPoint CreateDataPoint() => null;

        /// <summary>The value at the given path of a data item (the item itself without a path).</summary>
        protected static object GetValue(object item, string path)
        {
            if (item == null || string.IsNullOrEmpty(path))
                return item;
            foreach (string name in path.Split('.'))
            {
                if (item == null)
                    return null;
                item = item.GetType().GetProperty(name)?.GetValue(item);
            }
            return item;
        }
    }

    public abstract class DataPointSingleSeriesWithAxes : DataPointSeries
    {
        private IAxis _autoIndependentAxis;
        private IRangeAxis _autoDependentAxis;

        public IAxis IndependentAxis { get; set; }

        public IRangeAxis DependentRangeAxis { get; set; }

        /// <summary>The X axis in use: the series' own, else the chart's, else one made for this series.</summary>
        public IAxis ActualIndependentAxis =>
            IndependentAxis
            ?? SeriesHost?.Axes.FirstOrDefault(a => a.Orientation == AxisOrientation.X)
            ?? (_autoIndependentAxis ??= new LinearAxis { Orientation = AxisOrientation.X });

        /// <summary>The Y axis in use: the series' own, else the chart's, else one made for this series.</summary>
        public IRangeAxis ActualDependentRangeAxis =>
            DependentRangeAxis
            ?? SeriesHost?.Axes.OfType<IRangeAxis>().FirstOrDefault(a => a.Orientation == AxisOrientation.Y)
            ?? (_autoDependentAxis ??= new LinearAxis { Orientation = AxisOrientation.Y });
    }

    public class LineSeries : DataPointSingleSeriesWithAxes
    {
        public Style PolylineStyle { get; set; }
    }

    public class AreaSeries : DataPointSingleSeriesWithAxes
    {
    }

    public class ScatterSeries : DataPointSingleSeriesWithAxes
    {
    }

    public class ColumnSeries : DataPointSingleSeriesWithAxes
    {
    }

    public class BarSeries : DataPointSingleSeriesWithAxes
    {
    }

    public class PieSeries : DataPointSeries
    {
        public ResourceDictionaryCollection Palette { get; set; }

        /// <summary>One legend item per data item, showing its independent value.</summary>
        protected override void RefreshLegendItems()
        {
            LegendItems.Clear();
            if (ItemsSource == null)
                return;
            foreach (object item in ItemsSource)
                LegendItems.Add(new LegendItem { Content = GetValue(item, IndependentValuePath), DataContext = item });
        }
    }

    public abstract class Axis : Control, IAxis
    {
        public AxisOrientation Orientation { get; set; }
    }

    public abstract class DisplayAxis : Axis
    {
        public Style AxisLabelStyle { get; set; }

        public Style GridLineStyle { get; set; }

        public bool ShowGridLines { get; set; }
    }

    public abstract class RangeAxis : DisplayAxis, IRangeAxis
    {
    }

    public abstract class NumericAxis : RangeAxis
    {
        public double? Minimum { get; set; }

        public double? Maximum { get; set; }

        public bool ExtendRangeToOrigin { get; set; }
    }

    public class LinearAxis : NumericAxis
    {
        public double? Interval { get; set; }
    }

    public class AxisLabel : Control
    {
        public static readonly DependencyProperty StringFormatProperty =
            DependencyProperty.Register(nameof(StringFormat), typeof(string), typeof(AxisLabel));

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set { SetValue(StringFormatProperty, value); }
        }
    }
}
