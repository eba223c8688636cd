/*
 * Rescales the vertical axis of the graph's scatter chart so that every plotted value fits with a
 * margin. It takes the chart from _component, then scans each series' items for the smallest and
 * largest value, reading them as double-keyed or string-keyed pairs as Config.IsCategoryInteger()
 * selects. It then writes the padded range to each series' linear dependent axis.
 */
using System.Collections.Generic;
using ConfigSuite;
using System.Collections.ObjectModel;

using wpf = System.Windows.Media;

using System.Windows.Controls;
using System.Collections;
using System.Windows.Controls.DataVisualization.Charting;

namespace Graphics.Objects.ChartObjects
{
    public partial class GScatterGraph : GAbstractGraph
    {
#region Set min max values

        public void UpdateScatterSeriesMinMaxValues()
        {
            // Both bounds start at 0, so the range always includes zero: values 3 to 8 give min 0
            // and max 8.
            double min = 0;
            double max = 0;
            // When true, each series' ItemsSource is read as double-keyed pairs; otherwise it is
            // read as string-keyed pairs.
            bool noCriteria = Config.IsCategoryInteger();

            Chart chart;

            // _component holds either the Chart itself or a ContentControl whose Content is the
            // Chart.
            if (_component is Chart)
            {
                chart = (Chart)_component;
            }
            else
            {
                chart = (Chart)((ContentControl)_component).Content;
            }

            // One min and max span all series, so every axis gets the same range.
            foreach (ScatterSeries s in chart.Series)
            {
                if (noCriteria)
                {
                    IEnumerator<KeyValuePair<double, double>> enumeratorY = (s.ItemsSource as ObservableCollection<KeyValuePair<double, double>>).GetEnumerator();
                    try
                    {
                        while (enumeratorY.MoveNext())
                        {
                            KeyValuePair<double, double> kvp = enumeratorY.Current;

                            if (kvp.Value < min)
                            {
                                min = kvp.Value;
                            }

                            if (kvp.Value > max)
                            {
                                max = kvp.Value;
                            }
                        }
                    }
                    finally
                    {
                        if (enumeratorY != null)
                            enumeratorY.Dispose();
                    }
                }
                else
                {
                    // Only the pair's Value enters the range; the string key is ignored.
                    IEnumerator<KeyValuePair<string, double>> enumeratorNY = (s.ItemsSource as ObservableCollection<KeyValuePair<string, double>>).GetEnumerator();
                    try
                    {
                        while (enumeratorNY.MoveNext())
                        {
                            KeyValuePair<string, double> kvp = enumeratorNY.Current;

                            if (kvp.Value < min)
                            {
                                min = kvp.Value;
                            }

                            if (kvp.Value > max)
                            {
                                max = kvp.Value;
                            }
                        }
                    }
                    finally
                    {
                        if (enumeratorNY != null)
                            enumeratorNY.Dispose();
                    }
                }
            }

            foreach (ScatterSeries s in chart.Series)
            {
                // Series whose dependent axis is not a LinearAxis keep their range. Padding is 5%
                // of the span: min 0 and max 8 give -0.4 to 8.4. With no items, or only zeros,
                // both bounds stay 0.
                if (s.ActualDependentRangeAxis is LinearAxis)
                {
                    ((LinearAxis)s.ActualDependentRangeAxis).Minimum = null;
                    ((LinearAxis)s.ActualDependentRangeAxis).Maximum = null;

                    ((LinearAxis)s.ActualDependentRangeAxis).Minimum = min - ((max - min) * 0.05);
                    ((LinearAxis)s.ActualDependentRangeAxis).Maximum = max + ((max - min) * 0.05);
                }
            }
        }

#endregion
    }
}
