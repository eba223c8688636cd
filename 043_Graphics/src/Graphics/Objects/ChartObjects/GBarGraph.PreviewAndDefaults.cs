/*
 * Builds the preview of a bar or column chart from the configured series. Each series' data
 * headers are split into members, and those members are paired with the category headers as
 * key/value points. The chart is then rebuilt between BeginInit and EndInit, and its axes, styles,
 * gridlines and ranges are refreshed. SubType index 0 picks horizontal bars and any other index
 * picks columns; the same choice also selects the axis scaling step. updateAxisColor pushes the
 * axis foreground through the chart's dispatcher, and SetDefaults supplies the default title.
 */
using ConfigSuite.RuntimeConfiguration;
using Editors.PropertyObjects;
using Kernel;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls.DataVisualization.Charting;


namespace Graphics.Objects.ChartObjects
{
    public partial class GBarGraph : GAbstractGraph
    {
        public override void UpdatePreview()
        {
            List<DataPointSeries> listSeries = new List<DataPointSeries>(Config.Series.Count);


            foreach (Serie s in Config.Series)
            {
                List<KeyValuePair<object, object>> lkvp = new List<KeyValuePair<object, object>>();

                DataPointSeries pie;

                if (Config.SubType.SelectedIndex == 0)
                    pie = new BarSeries();
                else
                    pie = new ColumnSeries();

                IEnumerator<ChartValue> categories = s.CategoryValues.GetEnumerator();
                IEnumerator<ChartValue> values = s.DataValues.GetEnumerator();
                List<object> strMembers = new List<object>();
                // One data header may yield several members. nextValue stays false until all of
                // them are used, so consecutive categories take them in order. Example: members 5
                // and 7 over categories A, B and C give A=5 and B=7, and C reads the next data
                // value, or gets 0 if none remains.
                bool nextValue = true;

                while (categories.MoveNext())
                {
                    double value = 0;

                    if (nextValue && values.MoveNext())
                        strMembers = PropChartConfig.ExtractMembers(values.Current.Header, true);

                    ChartValue cv;

                    if (strMembers.Count > 0)
                    {
                        nextValue = false;

                        string cpValue = strMembers[0].ToString();

                        // A member that is not a number, but names an existing tag once prefixed
                        // with @, is stored in that prefixed form.
                        if (!double.TryParse(cpValue, out value) && Kernel.Tag.TagManager.GetITag("@" + cpValue) != null)
                            cpValue = "@" + cpValue;

                        cv = new ChartValue(cpValue);

                        strMembers.RemoveAt(0);
                    }
                    else
                    {
                        // Reached when no members are left; value is still 0 here, so the point
                        // becomes 0.
                        cv = new ChartValue(value.ToString());
                    }

                    if (strMembers.Count == 0)
                        nextValue = true;

                    // If the header does not convert, value is 0 (the parse writes it either way).
                    if (ParserHelper.TryToConvertStringToDouble(cv.Header, out value))
                        GAbstractGraph.RemoveErrorWhenDecimalSeparatorEqualsDot(cv.Header, s);

                    lkvp.Add(new KeyValuePair<object, object>(categories.Current.Header, value));
                }


                pie.IndependentValuePath = "Key";
                pie.DependentValuePath = "Value";
                pie.ItemsSource = lkvp;

                listSeries.Add(pie);
            }

            // The axes are copied before the series are replaced, so they can be put back if the
            // rebuild leaves the chart with none.
            List<Axis> axes = new List<Axis>();

            foreach (Axis ax in _chart.ActualAxes)
                axes.Add(ax);

            _chart.BeginInit();

            UpdateTitle();

            _chart.Width = Size._Width;
            _chart.Height = Size._Height;

            // At runtime, a property update keeps the current series; in every other case they are
            // replaced with the freshly built ones.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime || !UpdatingProperties)
            {
                _chart.Series.Clear();

                foreach (DataPointSeries dps in listSeries)
                    _chart.Series.Add(dps);
            }

            updateSeriesStyle();

            base.UpdatePreview();

            _chart.EndInit();

            // In the editor, a non-black axis colour schedules OnAxisColorUpdateCompleted after a
            // 100 ms delay.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime && !Config.AxisColor.SelectedBrush.Equals(System.Windows.Media.Brushes.Black))
                Task.Delay(100).ContinueWith(OnAxisColorUpdateCompleted);

            if (_chart.ActualAxes.Count == 0 && _chart.Axes.Count == 0 && axes.Count > 0)
            {
                foreach (Axis ax in axes)
                    _chart.Axes.Add(ax);
            }

            updateRoundValues();
            updateGridLinesVisibility();

            if (Config.SubType.SelectedIndex == 0)
                UpdateBarAxisRange();
            else
                ScaleChartAxes();

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                Config.SendEvents();
        }

        public void updateAxisColor()
        {
            // The call is queued on the chart's dispatcher, so it can be made from a background
            // continuation; a disposed graph is skipped.
            if (!disposed)
                _chart.Dispatcher.BeginInvoke(new Action(ApplyAxisForeground));
        }

        public override void SetDefaults()
        {
            Title.Expression = "Bar Chart";

            base.SetDefaults();
        }
    }
}
