/*
 * Builds a WPF toolkit chart from an RChart description and a list of data series, then applies
 * colors and grid-line settings to it. Update copies the title, size, border, background and
 * plot-area brush from the config, replaces the series, restores any axes the refresh dropped, and
 * rebuilds the title style. The axis color, legend color and grid-line flags are kept in fields so
 * that MyChart_Loaded, UpdateLegendColor and UpdateGridLinesVisibility can apply them again later.
 * Outside runtime, when the axis brush is not black, Update subscribes MyChart_Loaded to Loaded
 * for that second pass.
 */
using ConfigSuite.RuntimeConfiguration;
using Editors;
using ReportEditor.Objects;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace ReportEditor
{
    public class MyChart : Chart
    {
        private Brush _axisColor;
        private Brush _legendColor;
        private bool? _verticalLines;
        private bool? _horzontalLines;

        /// <summary>
        /// The getter always returns an empty string, the setter discards its value, and XmlIgnore
        /// keeps it out of XML serialization; because this property shares its name with the
        /// chart's axis collection, code in this class reaches that collection through base.Axes.
        /// </summary>
        [XmlIgnore]
        public string Axes 
        { 
            get { return "" ; }
            set { }
        }

        public Brush AxisColor { get { return _axisColor; } }
        public Brush LegendColor { get { return _legendColor; } }
        public bool? VerticalLines { get { return _verticalLines; } }
        public bool? HorizontalLines { get { return _horzontalLines; } }

        public MyChart()
            :base()
        {
        }

        /// <summary>
        /// New and refreshed charts take the same path, because this constructor only delegates to
        /// Update.
        /// </summary>
        public MyChart(RChart rChart, List<DataPointSeries> lSeries)
        {
            this.Update(rChart, lSeries);
        }

        public void Update(RChart rChart, List<DataPointSeries> lSeries)
        {
            // Stored for UpdateGridLinesVisibility, which reads them from the fields.
            _verticalLines = rChart.Config.ShowVerticalLines.Value;
            _horzontalLines = rChart.Config.ShowHorizontalLines.Value;

            //========================
            // take an existing copy of the Axes
            // Otherwise we loose them during update
            List<Axis> _axes = new List<Axis>();
            // Snapshots the axes before the series are cleared and replaced, so they can be
            // re-added if the update leaves the chart with none.
            foreach (var axis in this.ActualAxes)
            {
                _axes.Add((Axis)axis);
            }
            //========================

            this.Name = rChart.Name;
            this.Title = rChart.Title;
            // The same IsInitialized check guards the matching EndInit below, so a first build's
            // property changes are batched into one initialization.
            if (!this.IsInitialized) this.BeginInit();
            this.Title = rChart.Title.Text;
            this.Width = rChart.Size._Width;
            this.Height = rChart.Size._Height;
            // Shows a 1-unit border when ShowGridBorder is true and no border otherwise.
            this.BorderThickness = (rChart.Config.ShowGridBorder.Value) ? new Thickness(1d) : new Thickness(0d);
            this.Background = rChart.Config.BackgroundColor.SelectedBrush;
            this.Foreground = rChart.Config.AxisColor.SelectedBrush;
            Style plotStyle = new Style() { TargetType = typeof(Grid) };
            plotStyle.Setters.Add(new Setter(Grid.BackgroundProperty, rChart.Config.PlotAreaColor.SelectedBrush));
            this.PlotAreaStyle = plotStyle;

            MyChart _cht = this;

            // Clears existing series so the chart shows only lSeries.
            if (_cht.Series.Count > 0)
                _cht.Series.Clear();

            // The series were just cleared, so the Contains check only skips a series listed more
            // than once in lSeries.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                foreach (DataPointSeries data in lSeries)
                {
                    // skip series that are already on the chart
                    if (_cht.Series.Contains(data)) continue;
                    _cht.Series.Add(data);
                }
            });

            _axisColor = rChart.Config.AxisColor.SelectedBrush;
            _legendColor = rChart.Config.LegendColor.SelectedBrush;
            UpdateLegendColor();

            // Colors and grid lines are applied again once the chart has loaded.
            if (!Program.IsRuntime && !_axisColor.Equals(Brushes.Black))
                this.Loaded += new RoutedEventHandler(MyChart_Loaded);

            //========================
            // If the axes were removed during updated from the array we backup, re-add them
            if (this.ActualAxes.Count == 0 && base.Axes.Count == 0 && _axes.Count > 0)
            {
                // Restores the backup only when the chart has no axes of either kind and the
                // snapshot is not empty.
                foreach (Axis axis in _axes)
                {
                    base.Axes.Add(axis);
                }
            }
            //========================

            foreach (IAxis axis in this.ActualAxes)
            {
                ((Control)axis).Foreground = _axisColor;
            }

            this.UpdateGridLinesVisibility();

            if (!this.IsInitialized) this.EndInit();

            if (TitleStyle != null && TitleStyle.Setters != null)
            {
                // Copies every setter except Foreground, then adds TitleColor as the foreground;
                // nothing changes when no TitleStyle is set.
                Style titleStyle = new Style(typeof(TextBlock));
                foreach(Setter setter in TitleStyle.Setters)
                {
                    if (setter.Property.Name != "Foreground")
                        titleStyle.Setters.Add(setter);
                }

                titleStyle.Setters.Add(new Setter(TextBlock.ForegroundProperty, rChart.Config.TitleColor.SelectedBrush));
                TitleStyle = titleStyle;
            }
            
        }

        /// <summary>
        /// Applies the stored legend color, axis color and grid-line flags again, then lays out the
        /// chart.
        /// </summary>
        public void MyChart_Loaded(object sender, RoutedEventArgs e)
        {
            this.UpdateLegendColor();
            foreach (IAxis axis in this.ActualAxes)
            {
                ((Control)axis).Foreground = _axisColor;
            }
            this.UpdateGridLinesVisibility();
            this.UpdateLayout();
        }

        /// <summary>
        /// Forces a layout pass before walking LegendItems; when LegendColor is null, the legend
        /// keeps its current foreground.
        /// </summary>
        public void UpdateLegendColor()
        {
            this.UpdateLayout();
            if(LegendColor !=null)
            {
                foreach (var legend in this.LegendItems)
                {
                    ((Control)legend).Foreground = LegendColor;
                }
            }
        }

        /// <summary>
        /// Affects only DisplayAxis instances: X axes follow VerticalLines, and Y axes follow
        /// HorizontalLines; with both flags null, X axes show no grid lines and Y axes show gray
        /// ones.
        /// </summary>
        public void UpdateGridLinesVisibility()
        {
            foreach(Axis axis in this.ActualAxes)
            {
                if(axis is DisplayAxis)
                {
                    if(axis.Orientation == AxisOrientation.X)
                    {
                        var style = new Style(typeof(Line));
                        style.Setters.Add(new Setter(Line.StrokeProperty, Brushes.Gray));
                        ((DisplayAxis)axis).ShowGridLines = VerticalLines.GetValueOrDefault();
                        if (VerticalLines.GetValueOrDefault())
                        {
                            ((DisplayAxis)axis).GridLineStyle = style;
                        }
                        else ((DisplayAxis)axis).GridLineStyle = null;
                    }

                    if (axis.Orientation == AxisOrientation.Y)
                    {
                        var style = new Style(typeof(Line));
                        style.Setters.Add(new Setter(Line.StrokeProperty, Brushes.Gray));
                        ((DisplayAxis)axis).ShowGridLines = HorizontalLines.GetValueOrDefault(true);
                        if (HorizontalLines.GetValueOrDefault(true))
                        {
                            ((DisplayAxis)axis).GridLineStyle = style;
                        }
                        else ((DisplayAxis)axis).GridLineStyle = null;
                    }
                }        
            }
        }
    }


}
