/*
 * Rescales the value axis of the bar chart held in _component to fit its data and recolours its
 * axes. A first pass over every series finds the lowest and highest value, reading only date-keyed
 * series in historical mode and string-keyed or object lists otherwise. A second pass applies that
 * range, padded by 5%, to each linear value axis and sets both axes' foreground from
 * Config.AxisColor.
 */
using System;
using ConfigSuite;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows;
using ConfigSuite.AttributeHelper;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Graphics.Objects.ChartObjects
{
    public partial class GBarGraph : GAbstractGraph
    {
        private void UpdateBarAxisRange()
        {
            Chart chart;

            // _component is either the Chart itself or a ContentControl whose Content is the
            // Chart.
            if ((_component) is Chart)
                chart = (Chart)_component;
            else
                chart = (Chart)((ContentControl)_component).Content;

            // Both bounds start at zero, so the range always includes zero: values 10 to 50 give
            // yMin 0 and yMax 50.
            double yMax = 0;
            double yMin = 0;

            // The foreach casts each series, so every series must be a
            // DataPointSingleSeriesWithAxes or an InvalidCastException is thrown.
            foreach (DataPointSingleSeriesWithAxes item in chart.Series)
            {
                if (Config.HistoricalData.Value)
                {
                    // date series
                    if (item.ItemsSource is ObservableCollection<KeyValuePair<DateTime, double>>)
                    {
                        var datasource = (ObservableCollection<KeyValuePair<
                             DateTime, double>>)(item).ItemsSource;

                        foreach (var data in datasource)
                        {
                            if (data.Value < yMin) yMin = data.Value;
                            if (data.Value > yMax) yMax = data.Value;
                        }
                    }

                    // In historical mode only date-keyed series count; any other series is skipped
                    // here.
                    continue;
                }


                // string series
                if (item.ItemsSource is ObservableCollection<KeyValuePair<string, double>>)
                {
                    var datasource = (ObservableCollection<KeyValuePair<
                         string, double>>)(item).ItemsSource;

                    foreach (var data in datasource)
                    {
                        if (data.Value < yMin) yMin = data.Value;
                        if (data.Value > yMax) yMax = data.Value;
                    }

                    continue;
                }

                if (item.ItemsSource is List<KeyValuePair<object, object>>)
                {
                    var datasource = (List<KeyValuePair<object, object>>)(item).ItemsSource;

                    foreach (var data in datasource)
                    {
                        double i = double.MinValue;
                        double j = double.MaxValue;

                        // Values whose text does not parse as a double leave the bounds unchanged.
                        if (double.TryParse(data.Value.ToString(), out i) && i < yMin)
                            yMin = i;

                        if (double.TryParse(data.Value.ToString(), out j) && j > yMax)                            
                            yMax = j;                            
                    }
                }
            }

            // Runs only after the full range is gathered; each series is cast to BarSeries.
            foreach (BarSeries item in chart.Series)
            {
                // Pads 5% of the span on each side: yMin 0 and yMax 50 give Maximum 52.5 and
                // Minimum -2.5, while all-zero data sets both to 0.
                if (item.ActualDependentRangeAxis is LinearAxis)
                {
                    ((LinearAxis)item.ActualDependentRangeAxis).Maximum = yMax + (yMax - yMin) * 0.05;
                    ((LinearAxis)item.ActualDependentRangeAxis).Minimum = yMin - (yMax - yMin) * 0.05;
                }

                if (item.ActualDependentRangeAxis is Axis)
                    ((Axis)item.ActualDependentRangeAxis).Foreground = Config.AxisColor.SelectedBrush;

                if (item.ActualIndependentAxis is Axis)
                    ((Axis)item.ActualIndependentAxis).Foreground = Config.AxisColor.SelectedBrush;
            }
        }
    }
}
