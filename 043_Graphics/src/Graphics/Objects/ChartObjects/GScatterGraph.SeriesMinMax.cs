/*
 * Recomputes the ranges and tick intervals of a scatter chart's linear X and Y axes after its
 * series data changes. When automatic axes are on, or either axis has equal configured limits, it
 * scans every series' key/value pairs for the extreme keys (X), the extreme values (Y) and the
 * longest series length, then passes these by reference to adaptAxisValuesScatterGraph for
 * adjustment. Each axis then takes either the scanned extremes or its configured limits, ordered
 * low to high. These are written into every linear axis of _chart, with an interval taken from the
 * adapted value, the configuration or a fifth of the range.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.ChartObjects;
using Kernel;

namespace Graphics.Objects.ChartObjects
{
    public partial class GScatterGraph : GAbstractGraph
    {
        /// <summary>
        /// Respond to updates (e.g. new data points) being added to series.
        /// </summary>
        public void UpdateSeriesMinMaxValues()
        {
            // The nullable extremes stay null until a numeric point is seen, so an empty or wholly
            // unparseable chart leaves them null and data puts no bound on the axes. Both
            // intervals start at 1 and change only through the adapt call.
            double? minVal_X_Val = null;
            double? maxVal_X_Val = null;
            double interval_X_Val = 1;
            double? minVal_Y_Val = null;
            double? maxVal_Y_Val = null;
            double interval_Y_Val = 1;
            int pointSize = 0;
            Chart Chart;
            DataPointSingleSeriesWithAxes ptSeries;

            // The chart is either the component itself or the content of a wrapping
            // ContentControl; any other content makes the cast throw.
            if (_component is Chart)
            {
                Chart = (Chart)_component;
            }
            else
            {
                Chart = (Chart)((ContentControl)_component).Content;
            }

            #region SAME_SERIE_MIN_MAX
            // The scan runs if either axis needs data-derived limits, even when the other axis
            // keeps its configured ones. A configured minimum equal to its maximum counts as no
            // range set.
            if (Config.AutoValueAxis.Value
                || Config.MinAxisX.Value == Config.MaxAxisX.Value
                || Config.MinAxisY.Value == Config.MaxAxisY.Value)
            {
                foreach (ISeries s in Chart.Series)
                {
                    // Each series is cast directly, so a series of another type throws here. Only
                    // three ItemsSource shapes are read; any other shape adds nothing to the
                    // extremes.
                    ptSeries = (DataPointSingleSeriesWithAxes)s;
                    if (ptSeries.ItemsSource is ObservableCollection<KeyValuePair<Object, Object>>)
                    {
                        ObservableCollection<KeyValuePair<object, object>> pairs;
                        double strValue;

                        pairs = ptSeries.ItemsSource as ObservableCollection<KeyValuePair<object, object>>;
                        foreach (KeyValuePair<Object, Object> pair in pairs)
                        {
                            // Untyped pairs are read through their string form, parsed with the
                            // current culture. A value or key that does not parse is skipped for
                            // that axis only, so a pair "a" to "3" still counts toward Y.
                            if (double.TryParse(pair.Value.ToString(), out strValue))
                            {
                                if (minVal_Y_Val == null || strValue < minVal_Y_Val)
                                {
                                    minVal_Y_Val = strValue;
                                }

                                if (maxVal_Y_Val == null || strValue > maxVal_Y_Val)
                                {
                                    maxVal_Y_Val = strValue;
                                }
                            }

                            if (double.TryParse(pair.Key.ToString(), out strValue))
                            {
                                if (minVal_X_Val == null || strValue < minVal_X_Val)
                                {
                                    minVal_X_Val = strValue;
                                }

                                if (maxVal_X_Val == null || strValue > maxVal_X_Val)
                                {
                                    maxVal_X_Val = strValue;
                                }
                            }

                            // pointSize ends as the count of the longest series, e.g. series of 4
                            // and 7 points give 7. An empty series never enters the loop and
                            // contributes nothing.
                            if (pairs.Count > pointSize)
                            {
                                pointSize = pairs.Count;
                            }
                        }
                    }
                    else if (ptSeries.ItemsSource is ObservableCollection<KeyValuePair<string, double>>)
                    {
                        ObservableCollection<KeyValuePair<string, double>> pairs;
                        double strValue;

                        pairs = ptSeries.ItemsSource as ObservableCollection<KeyValuePair<string, double>>;
                        foreach (KeyValuePair<string, double> pair in pairs)
                        {
                            // Values are already doubles here; only the string key needs parsing
                            // to count toward X.
                            double pairValue = pair.Value;

                            if (minVal_Y_Val == null || pairValue < minVal_Y_Val)
                            {
                                minVal_Y_Val = pairValue;
                            }

                            if (maxVal_Y_Val == null || pairValue > maxVal_Y_Val)
                            {
                                maxVal_Y_Val = pairValue;
                            }

                            if (double.TryParse(pair.Key.ToString(), out strValue))
                            {
                                if (minVal_X_Val == null || strValue < minVal_X_Val)
                                {
                                    minVal_X_Val = strValue;
                                }

                                if (maxVal_X_Val == null || strValue > maxVal_X_Val)
                                {
                                    maxVal_X_Val = strValue;
                                }
                            }

                            if (pairs.Count > pointSize)
                            {
                                pointSize = pairs.Count;
                            }
                        }
                    }
                    else if (ptSeries.ItemsSource is ObservableCollection<KeyValuePair<double, double>>)
                    {
                        // Keys and values are both doubles, so every point counts toward both axes
                        // without parsing.
                        ObservableCollection<KeyValuePair<double, double>> pairs;

                        pairs = ptSeries.ItemsSource as ObservableCollection<KeyValuePair<double, double>>;
                        foreach (KeyValuePair<double, double> pair in pairs)
                        {
                            double pairValue = pair.Value;
                            double pairKey = pair.Key;

                            if (minVal_Y_Val == null || pairValue < minVal_Y_Val)
                            {
                                minVal_Y_Val = pairValue;
                            }

                            if (maxVal_Y_Val == null || pairValue > maxVal_Y_Val)
                            {
                                maxVal_Y_Val = pairValue;
                            }

                            if (minVal_X_Val == null || pairKey < minVal_X_Val)
                            {
                                minVal_X_Val = pairKey;
                            }

                            if (maxVal_X_Val == null || pairKey > maxVal_X_Val)
                            {
                                maxVal_X_Val = pairKey;
                            }

                            if (pairs.Count > pointSize)
                            {
                                pointSize = pairs.Count;
                            }
                        }
                    }
                }

                // Min, max and interval are passed by reference, so whatever
                // adaptAxisValuesScatterGraph leaves in them is what the axes receive below.
                adaptAxisValuesScatterGraph(ref minVal_X_Val, ref maxVal_X_Val, ref interval_X_Val, pointSize);
                adaptAxisValuesScatterGraph(ref minVal_Y_Val, ref maxVal_Y_Val, ref interval_Y_Val, pointSize);
            }
            #endregion

            #region GET_AXIS_RANGES
            // Data-derived limits replace configured ones under the same condition that triggered
            // the scan, checked separately for X and Y.
            double? axisMinVal_X_Val = (Config.AutoValueAxis.Value || Config.MinAxisX.Value == Config.MaxAxisX.Value) ? minVal_X_Val : new Nullable<double>(Config.MinAxisX.Value);
            double? axisMaxVal_X_Val = (Config.AutoValueAxis.Value || Config.MinAxisX.Value == Config.MaxAxisX.Value) ? maxVal_X_Val : new Nullable<double>(Config.MaxAxisX.Value);
            // Reversed limits are swapped, e.g. configured min 10 and max 2 give low 2 and high
            // 10. A comparison with a null operand is false, so a null limit leaves both values
            // where they were.
            double? lowVal_X_Val = axisMinVal_X_Val > axisMaxVal_X_Val ? axisMaxVal_X_Val : axisMinVal_X_Val;
            double? highVal_X_Val = axisMinVal_X_Val > axisMaxVal_X_Val ? axisMinVal_X_Val : axisMaxVal_X_Val;

            double? axisMinVal_Y_Val = (Config.AutoValueAxis.Value || Config.MinAxisY.Value == Config.MaxAxisY.Value) ? minVal_Y_Val : new Nullable<double>(Config.MinAxisY.Value);
            double? axisMaxVal_Y_Val = (Config.AutoValueAxis.Value || Config.MinAxisY.Value == Config.MaxAxisY.Value) ? maxVal_Y_Val : new Nullable<double>(Config.MaxAxisY.Value);
            double? lowVal_Y_Val = axisMinVal_Y_Val > axisMaxVal_Y_Val ? axisMaxVal_Y_Val : axisMinVal_Y_Val;
            double? highVal_Y_Val = axisMinVal_Y_Val > axisMaxVal_Y_Val ? axisMinVal_Y_Val : axisMaxVal_Y_Val;
            #endregion

            #region SET_AXIS_PROPERTIES
            // Axes are read from _chart rather than the local Chart. Null and non-linear axes are
            // skipped.
            for (int j = 0; j < _chart.ActualAxes.Count; j++)
            {
                if (_chart.ActualAxes[j] == null)
                {
                    continue;
                }

                if (!(_chart.ActualAxes[j] is LinearAxis))
                {
                    continue;
                }

                LinearAxis axis = (LinearAxis)_chart.ActualAxes[j];

                if (axis.Orientation == AxisOrientation.Y)
                {
                    // Limits are rewritten only when the axis differs from the unswapped target
                    // values. Clearing both first means the new minimum is never assigned while
                    // the old maximum is still in place.
                    if (axis.Minimum != axisMinVal_Y_Val || axis.Maximum != axisMaxVal_Y_Val)
                    {
                        axis.Minimum = null;
                        axis.Maximum = null;
                        // Like the X axis, nullable limits are assigned directly. A null leaves
                        // that end of the axis to the chart's own range.
                        axis.Minimum = lowVal_Y_Val;
                        axis.Maximum = highVal_Y_Val;
                    }

                    // Auto mode uses the adapted interval. Otherwise a positive configured
                    // interval wins, and a zero or negative one falls back to a fifth of the span.
                    if (Config.AutoValueAxis.Value)
                    {
                        axis.Interval = interval_Y_Val;
                    }
                    else if (Config.IntervalAxisY.Value > 0)
                    {
                        axis.Interval = Config.IntervalAxisY.Value;
                    }
                    else
                    {
                        // Example: low 0 and high 50 give 10, i.e. five steps. A missing limit
                        // defaults to 10 for the high end or 5 for the low end, so both missing
                        // gives (10-5)*0.2 = 1. Equal limits give an interval of 0.
                        axis.Interval = (highVal_Y_Val.GetValueOrDefault(10) - lowVal_Y_Val.GetValueOrDefault(5)) * 0.2;
                    }
                }
                else if (axis.Orientation == AxisOrientation.X)
                {
                    // The X axis follows the same rules as Y, using the keys and the X
                    // configuration.
                    if (axis.Minimum != axisMinVal_X_Val || axis.Maximum != axisMaxVal_X_Val)
                    {
                        axis.Minimum = null;
                        axis.Maximum = null;
                        axis.Minimum = lowVal_X_Val;
                        axis.Maximum = highVal_X_Val;
                    }

                    if (Config.AutoValueAxis.Value)
                    {
                        axis.Interval = interval_X_Val;
                    }
                    else if (Config.IntervalAxisX.Value > 0)
                    {
                        axis.Interval = Config.IntervalAxisX.Value;
                    }
                    else
                    {
                        // Same fallback as Y: a span from 20 to 120 gives an interval of 20.
                        axis.Interval = (highVal_X_Val.GetValueOrDefault(10) - lowVal_X_Val.GetValueOrDefault(5)) * 0.2;
                    }
                }
            }
            #endregion
        }
    }
}
