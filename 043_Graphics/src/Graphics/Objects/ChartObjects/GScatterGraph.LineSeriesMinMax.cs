/*
 * Sets the ranges of a scatter chart's linear axes, either from the plotted data or from
 * configured bounds. When auto-scaling is on, or both the configured X and Y ranges are empty, it
 * reads every line series' dependent values in a first pass, then gives each series' linear
 * dependent axis that span padded by 5% on each side in a second pass. Otherwise it walks the
 * chart's actual axes and applies the configured minimum, maximum and interval to each linear
 * axis, chosen by its orientation. Configured bounds entered in reverse order are swapped before
 * use.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;

namespace Graphics.Objects.ChartObjects
{
    /// <summary>
    /// Scatter Graph.
    /// </summary>
    public partial class GScatterGraph : GAbstractGraph
    {
        /// <summary>
        /// Updates the axes' min and max values, either with the biggest and the smallest values of all the line series or with the configured ranges.
        /// </summary>
        public void UpdateLineSeriesMinMaxValues()
        {
            IEnumerator<ISeries> seriesEnumerator;
            double minValue, maxValue;
            double minAxesValueX, maxAxesValueX;
            double minAxesValueY, maxAxesValueY;

            // A reversed pair is swapped, so a configured Y minimum of 10 and maximum of 2 becomes
            // the range 2 to 10.
            minAxesValueY = Config.MinAxisY.Value;
            maxAxesValueY = Config.MaxAxisY.Value;
            if (maxAxesValueY < minAxesValueY)
            {
                minAxesValueY = Config.MaxAxisY.Value;
                maxAxesValueY = Config.MinAxisY.Value;
            }

            minAxesValueX = Config.MinAxisX.Value;
            maxAxesValueX = Config.MaxAxisX.Value;
            if (maxAxesValueX < minAxesValueX)
            {
                minAxesValueX = Config.MaxAxisX.Value;
                maxAxesValueX = Config.MinAxisX.Value;
            }

            // Data-driven scaling also applies when neither axis has a usable configured range,
            // because there is nothing to apply in the configured branch.
            if (Config.AutoValueAxis.Value || (minAxesValueX == maxAxesValueX && minAxesValueY == maxAxesValueY))
            {
                // Both extremes start at 0, so zero always lies inside the data span. Values 2 to
                // 10 give 0 to 10, which is padded to -0.5 to 10.5. With no points at all, both
                // stay 0 and the axis gets 0 to 0.
                minValue = 0;
                maxValue = 0;

                var isCategoryInteger = Config.IsCategoryInteger();
                // The component is either the Chart itself or a ContentControl holding it. Any
                // other type makes the cast throw.
                var chart = _component is Chart ? (Chart)_component : (Chart)((ContentControl)_component).Content;

                seriesEnumerator = chart.Series.GetEnumerator();
                try
                {
                    while (seriesEnumerator.MoveNext())
                    {
                        // Every series is cast to LineSeries, so a series of another type throws
                        // here.
                        var lineSeries = (LineSeries)seriesEnumerator.Current;

                        if (isCategoryInteger)
                        {
                            // With integer categories, the items are expected to be an
                            // ObservableCollection of double pairs, and their values are read
                            // directly.
                            var ms = (lineSeries.ItemsSource as ObservableCollection<KeyValuePair<double, double>>).GetEnumerator();
                            try
                            {
                                while (ms.MoveNext())
                                {
                                    var item = ms.Current;

                                    if (item.Value < minValue)
                                    {
                                        minValue = item.Value;
                                    }

                                    if (item.Value > maxValue)
                                    {
                                        maxValue = item.Value;
                                    }
                                }
                            }
                            finally
                            {
                                ms.Dispose();
                            }
                        }
                        else
                        {
                            // With other categories, the items are read through
                            // ConvertToTextPoints, and only each point's Value takes part in the
                            // span.
                            var textPoints = ConvertToTextPoints(lineSeries.ItemsSource).GetEnumerator();
                            try
                            {
                                while (textPoints.MoveNext())
                                {
                                    var item = textPoints.Current;

                                    if (item.Value < minValue)
                                    {
                                        minValue = item.Value;
                                    }

                                    if (item.Value > maxValue)
                                    {
                                        maxValue = item.Value;
                                    }
                                }
                            }
                            finally
                            {
                                textPoints.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    seriesEnumerator.Dispose();
                }

                // A second pass is needed because the span is final only after every series has
                // been scanned.
                seriesEnumerator = chart.Series.GetEnumerator();
                try
                {
                    while (seriesEnumerator.MoveNext())
                    {
                        var lineSeries = (LineSeries)seriesEnumerator.Current;

                        // A series whose dependent axis is not linear keeps its own range.
                        if (!(lineSeries.ActualDependentRangeAxis is LinearAxis dependentAxis))
                        {
                            continue;
                        }

                        // Both bounds are cleared before being set, so the new Minimum is never
                        // checked against the old Maximum.
                        dependentAxis.Minimum = null;
                        dependentAxis.Maximum = null;
                        dependentAxis.Minimum = minValue - (maxValue - minValue) * 0.05;
                        dependentAxis.Maximum = maxValue + (maxValue - minValue) * 0.05;
                    }
                }
                finally
                {
                    seriesEnumerator.Dispose();
                }

                // Returning here skips the configured-range branch entirely.
                return;
            }

            // The configured branch walks the actual axes of _chart, which is a different field
            // from the chart found through _component above.
            IEnumerator<IAxis> axesEnumerator = _chart.ActualAxes.GetEnumerator();
            try
            {
                while (axesEnumerator.MoveNext())
                {
                    var axis = (Axis)axesEnumerator.Current;

                    if (!(axis is LinearAxis linearAxis))
                    {
                        continue;
                    }

                    // Grid lines are turned on for every linear axis, including an axis that is
                    // skipped just below.
                    linearAxis.ShowGridLines = true;

                    // An axis whose configured range is empty (min equals max) keeps the chart's
                    // own range, since such a range cannot be plotted.
                    if (linearAxis.Orientation != AxisOrientation.Y ? minAxesValueX == maxAxesValueX : minAxesValueY == maxAxesValueY)
                    {
                        continue;
                    }

                    // Any orientation other than Y is treated as the X axis.
                    if (linearAxis.Orientation != AxisOrientation.Y)
                    {
                        // The range is rewritten only when it differs from the configured one. It
                        // is cleared first for the same reason as in the data-driven branch.
                        if (linearAxis.Minimum != minAxesValueX || linearAxis.Maximum != maxAxesValueX)
                        {
                            linearAxis.Minimum = null;
                            linearAxis.Maximum = null;
                            linearAxis.Minimum = minAxesValueX;
                            linearAxis.Maximum = maxAxesValueX;
                        }

                        // A non-positive configured interval falls back to five steps over the
                        // range, so 0 to 100 gives an interval of 20.
                        linearAxis.Interval = Config.IntervalAxisX.Value <= 0
                            ? (maxAxesValueX - minAxesValueX) * 0.2
                            : Config.IntervalAxisX.Value;

                        // X labels are shown without decimals, so a tick at 12.6 is displayed as
                        // 13.
                        var style = new Style(typeof(AxisLabel));
                        style.Setters.Add(new Setter(AxisLabel.StringFormatProperty, "{0:0}"));
                        linearAxis.AxisLabelStyle = style;
                    }
                    else
                    {
                        if (linearAxis.Minimum != minAxesValueY || linearAxis.Maximum != maxAxesValueY)
                        {
                            linearAxis.Minimum = null;
                            linearAxis.Maximum = null;
                            linearAxis.Minimum = minAxesValueY;
                            linearAxis.Maximum = maxAxesValueY;
                        }

                        // The Y interval follows the same five-step fallback, but the Y labels
                        // keep their default format.
                        linearAxis.Interval = Config.IntervalAxisY.Value <= 0
                            ? (maxAxesValueY - minAxesValueY) * 0.2
                            : Config.IntervalAxisY.Value;
                    }
                }
            }
            finally
            {
                axesEnumerator.Dispose();
            }
        }
    }
}
