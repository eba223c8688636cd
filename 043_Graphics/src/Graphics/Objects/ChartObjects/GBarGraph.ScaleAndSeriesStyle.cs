/*
 * Gives each configured series of a bar or column chart a colored, black-bordered data-point
 * template built from XAML text, then rescales the chart's value axis to fit the data.
 * updateSeriesStyle pairs Config.Series entry i with the series at position i, taken from
 * seriesList when that list is set and from _chart.Series otherwise. Entries with no color, or
 * with no series at that position, are skipped. ScaleChartAxes then reads the values bound to
 * every series of the chart held in _component, colors both axes and pads the linear value axis
 * around the observed range.
 */
using ConfigSuite.AttributeHelper;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Markup;
using System.Xml.Serialization;
using ChartSerie = System.Windows.Controls.DataVisualization.Charting.Series;

namespace Graphics.Objects.ChartObjects
{
    public partial class GBarGraph : GAbstractGraph
    {
        #region Fields


        #endregion

        #region Protected Methods

        protected override int getTypeIndex() => 3;

        #endregion

        #region Private Methods

        private void ScaleChartAxes()
        {
            // Both bounds start at zero, so the range always contains 0: values 5..20 give min 0
            // and max 20, and all-negative values leave max at 0.
            double xRangeMin = 0;//if bars do not start with x=0
            double xRangeMax = 0;//maximum x of bars
            // _component must be either the Chart itself or a ContentControl whose Content is the
            // Chart; any other shape makes the cast throw.
            var chart = _component is Chart ? (Chart)_component : (Chart)((ContentControl)_component).Content;
            //get min and max values
            foreach (var serie in chart.Series)
            {
                // Every series is cast to DataPointSingleSeriesWithAxes, so a series of another
                // kind throws here.
                var pointSeries = (DataPointSingleSeriesWithAxes)serie;
                //get the items source as an ObservableCollection<KeyValuePair<string, double>>
                if (pointSeries.ItemsSource is ObservableCollection<KeyValuePair<string, double>> pointsEnum)
                {
                    foreach (var point in pointsEnum)
                    {
                        if (point.Value < xRangeMin) xRangeMin = point.Value;
                        if (point.Value > xRangeMax) xRangeMax = point.Value;
                    }
                }
                //get the items source as a List<KeyValuePair<object, object>>
                else if (pointSeries.ItemsSource is List<KeyValuePair<object, object>> pointsList)
                {
                    foreach (var key in pointsList)
                    {
                        // List values are read through their string form, and values whose text
                        // does not parse as a double are left out of both bounds.
                        if (double.TryParse(key.Value.ToString(), out double dval))
                        {
                            if (dval < xRangeMin) xRangeMin = dval;
                        }
                        if (double.TryParse(key.Value.ToString(), out double dmax))
                        {
                            if (dmax > xRangeMax) xRangeMax = dmax;
                        }
                    }
                }
            }
            // A second pass is needed because the limits are only known once all series have been
            // read, so every series' axis gets the same limits.
            foreach (var serie in chart.Series)
            {
                var barSeries = (DataPointSingleSeriesWithAxes)serie;
                if (barSeries.ActualIndependentAxis is Axis independentAxis) independentAxis.Foreground = Config.AxisColor.SelectedBrush;
                if (barSeries.ActualDependentRangeAxis is Axis dependentRangeAxis) dependentRangeAxis.Foreground = Config.AxisColor.SelectedBrush;
                if (barSeries.ActualDependentRangeAxis is LinearAxis linearAxis)
                {
                    // The padding on each side is 5% of the span: min 0 and max 20 give a span of
                    // 20, padding 1, and an axis from -1 to 21. When every value is 0 the span is
                    // 0 and both limits become 0.
                    linearAxis.Minimum = xRangeMin - ((xRangeMax - xRangeMin) * 0.05); //as lienarAxis
                    linearAxis.Maximum = xRangeMax + ((xRangeMax - xRangeMin) * 0.05); //as linearAxis
                }
            }
        }

        #endregion

        #region Public Methods

        public override void updateSeriesStyle()
        {
            for (var i = 0; i < Config.Series.Count; i++)
            {
                if (Config.Series[i].Color != null)
                {
                    if (seriesList != null)
                    {//if save the customized bars witdh fixed width
                        // Config entries beyond the length of seriesList are ignored, as are null
                        // slots in the list.
                        if (seriesList.Count >= (i + 1))
                        {
                            if (seriesList[i] != null)
                            {
                                // The style sets Background to the configured color and replaces
                                // the data point's template with a bordered element holding the
                                // fill markup from GetXamlFill.
                                var barStyle = new Style();
                                barStyle.Setters.Add(new Setter(Control.BackgroundProperty, Config.Series[i].Color));
                                // The margin is 1 on the top and bottom for a BarSeries and 1 on
                                // the left and right for any other series.
                                var stringTemplate = $@"
                    <ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
                                     xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'                        
                                     xmlns:s='clr-namespace:System;assembly=mscorlib'>
                        <Border BorderBrush='Black' BorderThickness='1' Margin='{(seriesList[i] is BarSeries ? "0,1,0,1" : "1,0,1,0")}'>{Config.Series[i].GetXamlFill()}</Border>
                    </ControlTemplate>";
                                System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
                                var memStream = new System.IO.MemoryStream(utf8.GetBytes(stringTemplate));
                                // The template text is turned into UTF-8 bytes and parsed by
                                // XamlReader.Load into a ControlTemplate object that the setter
                                // applies.
                                barStyle.Setters.Add(new Setter(Control.TemplateProperty, XamlReader.Load(memStream)));
                                seriesList[i].DataPointStyle = barStyle;
                            }
                        }
                    }
                    else
                    {//in other cases, automatic bars witdh
                        // This path runs only when seriesList is null, and it styles the series
                        // already present on _chart.
                        if (_chart?.Series != null)
                            if (_chart.Series.Count >= (i + 1))
                            {
                                var barStyle = new Style();
                                barStyle.Setters.Add(new Setter(Control.BackgroundProperty, Config.Series[i].Color));
                                var stringTemplate = $@"
                    <ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
                                     xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'                        
                                     xmlns:s='clr-namespace:System;assembly=mscorlib'>
                        <Border BorderBrush='Black' BorderThickness='1' Margin='{(_chart.Series[i] as BarSeries is null ? "1,0,1,0" : "0,1,0,1")}'>{Config.Series[i].GetXamlFill()}</Border>
                    </ControlTemplate>";
                                System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
                                var memStream = new System.IO.MemoryStream(utf8.GetBytes(stringTemplate));
                                barStyle.Setters.Add(new Setter(Control.TemplateProperty, XamlReader.Load(memStream)));
                                ((DataPointSeries)(object)_chart.Series[i]).DataPointStyle = barStyle;
                            }
                    }
                }
            }
            // The axes are rescaled after every style update, even when no series was styled.
            ScaleChartAxes();
        }

        #endregion
    }
}
