/*
 * Keeps each pen's ScottPlot line and its slot in a color list in step with the pen's settings.
 * UpdatePens restyles every pen's SignalXY line through StylePlottable, then finds the pen's color
 * in its PenColors list, stores that index in PenColorValue and refreshes once. UpdatePenColors
 * builds a pen's PenColors list the first time it is needed. ApplyAxisVisibility shows or hides a
 * pen's Y axis, but only in overlay mode.
 */
using Newtonsoft.Json;
using ScottPlot;
using ScottPlot.AxisPanels;
using ScottPlot.DataSources;
using ScottPlot.Plottables;
using ScottPlot.WPF;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Converters;

namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Passing true for v hides the axis. A pen without a ScottPlotSource leaves axis null, so
        /// nothing changes.
        /// </summary>
        private void ApplyAxisVisibility(Pena pen, bool v)
        {
            IYAxis axis = null;
            if (IsOverlayMode && pen != null)
            {
                if (pen.ScottPlotSource != null)
                {
                    if (pen.ScottPlotSource.YAxis != null)
                    {
                        axis = pen.ScottPlotSource.YAxis;
                    }
                    else
                    {
                        // When the source has no Y axis of its own, the plot's shared left axis is
                        // the one toggled.
                        axis = Trend.Plot.Axes.Left;
                    }
                }

                if (axis != null)
                {
                    axis.IsVisible = !v;
                }
            }
        }

        public void UpdatePens()
        {
            if (pens == null) { return; }
            foreach (var pen in pens)
            {
                StylePlottable(pen);

                var color = pen.PenColor.ToString();

                int i;
                string value;

                // The color string is first matched as is. Only on a miss is the leading '#'
                // stripped, because colorNamesByArgb keys are compared without it.
                i = pen.PenColors.IndexOf(color);
                if (i < 0)
                {
                    //custom color

                    if (color.StartsWith("#"))
                    {
                        color = color.Substring(1);
                    }

                    // A named match uses the index of that name. If the name is not in PenColors,
                    // i stays -1.
                    if (colorNamesByArgb.TryGetValue(color, out value))
                    {
                        //predefine color found

                        i = pen.PenColors.IndexOf(value);
                    }
                    else
                    {
                        //complete new color

                        pen.PenColors.Add("#" + color);
                        // The new entry is appended, so its index is the old count. For example,
                        // five entries give index 5.
                        i = pen.PenColors.Count - 1;
                    }
                }

                pen.PenColorValue = i;
            }
            // Refreshing once after the loop avoids a redraw per pen outside live mode.
            Refresh();
        }

        private void StylePlottable(Pena pen)
        {
            // Pens with no source or no SignalXY line are skipped without error.
            if (pen == null || pen.ScottPlotSource == null) { return; }

            var line = pen.ScottPlotSource.SignalXY;
            if (line == null) { return; }

            var cal = pen.ScottPlotSource.YAxis;

            // Interpolated pens draw straight segments. Other pens hold each value until the next
            // sample.
            if (pen.IsInterpol)
            {
                line.ConnectStyle = ConnectStyle.Straight;
            }
            else
            {
                line.ConnectStyle = ConnectStyle.StepHorizontal;
            }

            line.Color = new ScottPlot.Color(pen.PenColor.Color.R, pen.PenColor.Color.G, pen.PenColor.Color.B, pen.PenColor.Color.A);

            if (pen.ShowInLegend)
            {
                line.LegendText = string.IsNullOrEmpty(pen.Description) ? pen.Tag : pen.Description;
            }
            else
            {
                // Null legend text keeps the line out of the legend.
                line.LegendText = null;
            }

            line.LinePattern = ToLinePattern(pen.IndexLineStyle);
            try
            {
                line.LineWidth = Convert.ToSingle(pen.Thickness);
            }
            catch (Exception)
            {
                // If Thickness cannot convert to a float, the width falls back to 1.
                line.LineWidth = 1;
            }

            // Markers are 4 larger than the line width, so width 2 gives markers of size 6.
            line.MarkerSize = line.LineWidth + 4;
            // Marker type 1 gives circles, 2 gives triangles, and any other value gives no marker.
            line.MarkerShape = pen.IndexMarkerType == 1 ? MarkerShape.FilledCircle : pen.IndexMarkerType == 2 ? MarkerShape.FilledTriangleUp : MarkerShape.None;

            if (IsOverlayMode)
            {
                // Only axes that are LeftAxis instances take the pen's color and label.
                IYAxis mlaxis = cal != null ? cal : Trend.Plot.Axes.Left;
                var Leftaxis = mlaxis as LeftAxis;
                if (Leftaxis != null)
                {
                    Leftaxis.Color(new ScottPlot.Color(pen.PenColor.Color.R, pen.PenColor.Color.G, pen.PenColor.Color.B, pen.PenColor.Color.A));

                    Leftaxis.LabelText = string.IsNullOrEmpty(pen.Description) ? pen.Tag : pen.Description;
                }
            }

            if (IsLive)
            {
                Refresh();
            }
        }

        public void UpdatePenColors(Pena p)
        {
            List<string> li;
            string s;
            string az;

            if (p == null) { return; }
            // A list that already has entries is kept as it is.
            if (p.PenColors != null && p.PenColors.Count > 0) { return; }

            li = new List<string>();
            foreach (var item in CursorColors)
            {
                li.Add(item.Name);
            }

            foreach (var pen in pens)
            {
                var c = pen.PenColor.ToString();

                if (c.StartsWith("#"))
                {
                    //rgb

                    c = c.Substring(1);
                }

                // The list check uses the full string, but the named-color check uses the string
                // without '#', so named colors are never added twice.
                if (!li.Contains(pen.PenColor.ToString()) && !colorNamesByArgb.ContainsKey(c))
                {
                    //define that color

                    li.Add(pen.PenColor.ToString());
                }
            }
            p.PenColors = li;

            s = p.PenColor.ToString();
            if (s.StartsWith("#"))
            {
                s = s.Substring(1);
            }

            // A named color resolves to its name's index, otherwise to its raw string. A color
            // that is not found yields -1.
            if (colorNamesByArgb.TryGetValue(s, out az))
            {
                //predefine

                p.PenColorValue = li.IndexOf(az);
            }
            else
            {
                p.PenColorValue = li.IndexOf(p.PenColor.ToString());
            }
        }
    }
}
