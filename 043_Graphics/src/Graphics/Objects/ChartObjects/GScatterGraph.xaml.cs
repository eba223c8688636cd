/*
 * Builds the chart preview from the configured series and reapplies axes, styles and axis colour
 * around it. UpdatePreview turns each series into a dots, line or area series of key/value points.
 * It takes the data values from members extracted from the data value headers and pairs them with
 * the category headers. Before swapping the series in, it saves the current axes so it can restore
 * them if the chart ends up with none. updateAxisColor queues ApplyAxisColor on the chart's
 * dispatcher and does nothing once the object is disposed.
 */
using ConfigSuite.RuntimeConfiguration;
using Editors.PropertyObjects;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
namespace Graphics.Objects.ChartObjects
{
    public partial class GScatterGraph
        : GAbstractGraph
    {
        public override void UpdatePreview()
        {
            List<DataPointSeries> values = new List<DataPointSeries>(Config.Series.Count);

            DataPointSeries currentSerie;

            //Series
            foreach (Serie s in Config.Series)
            {

                ObservableCollection<KeyValuePair<object, object>> doubleArray = new ObservableCollection<KeyValuePair<object, object>>();

                if (Config.SubType.SelectedIndex == 0) // dots
                    currentSerie = new ScatterSeries();
                else if (Config.SubType.SelectedIndex == 1) // lines
                    currentSerie = new LineSeries();
                else // Area
                    currentSerie = new AreaSeries();

                // Categories are turned into numeric keys only if every category header of the
                // series parses as a double; a single non-numeric header keeps all keys as
                // strings.
                bool removeCategory = true;
                foreach (ChartValue c in s.CategoryValues)
                {
                    if (!double.TryParse(c.Header, out double dummy))
                        removeCategory = false;
                }

                // Categories drive the loop, and the data values are consumed at their own pace.
                // Each data value header can yield several members, which feed successive
                // categories. For example, a header that yields two members fills categories A and
                // B, and category C then reads the next data value.
                IEnumerator<ChartValue> categories = s.CategoryValues.GetEnumerator();
                IEnumerator<ChartValue> dataValues = s.DataValues.GetEnumerator();
                List<object> values2 = new List<object>();
                bool nextDataValue = true;
                double d;
                while (categories.MoveNext())
                {
                    ChartValue cValue;
                    // d is reset so that a category left without a remaining member gets the point
                    // value 0.
                    d = 0;
                    // A new data value is read only after the previous one's members are used up;
                    // once the data values run out, values2 stays empty.
                    if (nextDataValue && dataValues.MoveNext())
                        values2 = PropChartConfig.ExtractMembers(dataValues.Current.Header, true);

                    if (values2.Count > 0)
                    {
                        nextDataValue = false;
                        string val = values2[0].ToString();
                        // A member that is not a number is given an "@" prefix only when
                        // TagManager knows a tag under that name.
                        if (!double.TryParse(val, out d))
                        {
                            if (TagManager.GetITag("@" + val) != null)
                                val = "@" + val;
                        }
                        cValue = new ChartValue(val);
                        values2.RemoveAt(0);
                    }
                    else
                        cValue = new ChartValue(d.ToString());

                    if (values2.Count == 0)
                        nextDataValue = true;

                    // d is filled from the final header text, so the numeric reading here is the
                    // value plotted for the point.
                    if (Kernel.Helpers.ParserHelper.TryToConvertStringToDouble(cValue.Header, out d))
                        GAbstractGraph.RemoveErrorWhenDecimalSeparatorEqualsDot(cValue.Header, s);

                    if (Config.ShowCategoriesAsInt.Value && removeCategory)
                    {
                        doubleArray.Add(new KeyValuePair<object, object>(double.Parse(categories.Current.Header), d));
                        continue;
                    }

                    doubleArray.Add(new KeyValuePair<object, object>(categories.Current.Header, d));
                }

                currentSerie.ItemsSource = doubleArray;
                currentSerie.DependentValuePath = "Value";
                currentSerie.IndependentValuePath = "Key";

                values.Add(currentSerie);
            }

            // The current axes are copied before the series are replaced, so they can be put back
            // if the refresh leaves the chart with no axes.
            List<Axis> list = new List<Axis>();

            foreach (IAxis local in _chart.ActualAxes)
                list.Add((Axis)local);

            _chart.BeginInit();

            UpdateTitle();

            _chart.Width = Size._Width;
            _chart.Height = Size._Height;

            // The series are replaced in every case except at runtime while properties are being
            // updated.
            if (!Program.IsRuntime || !this.UpdatingProperties)
            {
                _chart.Series.Clear();

                foreach (DataPointSeries serie in values)
                    _chart.Series.Add(serie);
            }

            updateSeriesStyle();

            base.UpdatePreview();

            _chart.EndInit();

            // Outside runtime, a non-black axis colour is reapplied after a 100 ms delay, once the
            // rebuilt chart has had time to settle.
            if (!Program.IsRuntime && !object.Equals(Config.AxisColor.SelectedBrush, Brushes.Black))
                Task.Delay(100).ContinueWith(OnAxisTaskContinued);

            if (_chart.ActualAxes.Count == 0 && _chart.Axes.Count == 0 && list.Count > 0)
            {
                foreach (Axis axis in list)
                    _chart.Axes.Add(axis);
            }

            updateRoundValues();
            this.updateGridLinesVisibility();
            this.UpdateSeriesMinMaxValues();

            // At runtime the configuration's events are sent only after the series, axes and value
            // ranges have been refreshed.
            if (Program.IsRuntime)
                Config.SendEvents();
        }

        public void updateAxisColor()
        {
            if (disposed)
                return;
            // BeginInvoke runs ApplyAxisColor on the chart's UI thread, which lets the delayed
            // task call this method from a background thread.
            _chart.Dispatcher.BeginInvoke(new Action(ApplyAxisColor));
        }
    }
}
