/*
 * Hooks the scatter graph's chart type, size, name, config and series to change handlers, so an
 * edit to any of them reaches the graph; a change to the series collection marks the graph changed
 * under "Series".
 */
using System.Collections.Specialized;
using System.Windows.Controls.DataVisualization.Charting;

namespace Graphics.Objects.ChartObjects
{
    public partial class GScatterGraph : GAbstractGraph
    {
        public void SetNotificationChanges()
        {
            // Changing handlers are added only when IsSubscribed is false and the program is not
            // at runtime; the changed handlers below are added on every call.
            if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                Config.ChartType.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Size.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Name.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Config.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Config.Series.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            Config.ChartType.RegisterOnPropertyChanged(ProcessPropertyChanged);
            Size.RegisterOnPropertyChanged(ProcessPropertyChanged);
            Name.RegisterOnPropertyChanged(ProcessPropertyChanged);
            Config.RegisterOnPropertyChanged(ProcessPropertyChanged);
            // Series is watched for collection changes, so adding or removing a series reaches
            // Series_CollectionChanged.
            Config.Series.RegisterOnCollectionChanged(Series_CollectionChanged);
        }

        public void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetChanged("Series");
        }

        private void AddSeries(DataPointSeries series)
        {
            _chart.Series.Add(series);
        }

        public override object Clone()
        {
            return base.Clone();
        }
    }
}
