/*
 * Builds and restyles ScottPlot XY series for pens and redraws the trend. CreateSignalXY adds a
 * series to Trend.Plot, registers it when the pen is not SPC and overlay mode is on, and styles it
 * through ApplySeriesStyle. UpdatePlot holds a non-blocking monitor on Trend. It rebuilds series
 * whose arrays need it and updates each pen. When not live, it moves the x range and a cursor that
 * is not visible by a fixed step, then queues per-pen cursor updates to the dispatcher.
 */
using ICSharpCode.AvalonEdit.Rendering;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using ScottPlot;
using ScottPlot.Plottables;

namespace Graphics.Objects.Trend
{
    /// <summary>
    /// Interaction logic for TrendScottPlotObject.xaml
    /// </summary>
    public partial class TrendScottPlotObject : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, System.IDisposable, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Returns null without touching the plot when the pen is null. Otherwise the series is
        /// added to the plot before registration and styling.
        /// </summary>
        public SignalXY CreateSignalXY(double[] xs, double[] ys, Pena p, bool first)
        {
            if (p == null)
            {
                return null;
            }
            SignalXY si = this.Trend.Plot.Add.SignalXY(xs, ys, null);
            if (!p.IsSpc)
            {
                if (IsOverlayMode)
                {
                    AddScottPlotSignalXY(si, p, first);
                }
                // Runs for every non-SPC pen, passing the inverse of overlay mode.
                RefreshScaleButtonImage(!IsOverlayMode);
            }
            ApplySeriesStyle(si, p);
            return si;
        }

        /// <summary>
        /// Does nothing when either argument is null. Colour is applied only when the pen has a
        /// ScottPlotSource.
        /// </summary>
        private void ApplySeriesStyle(SignalXY a, Pena b)
        {
            if (a == null)
            {
                return;
            }
            if (b != null)
            {
                if (b.ScottPlotSource != null)
                {
                    // The pen's WPF colour is copied once, with all four channels, into
                    // ScottPlotSource.PenColor. Later calls reuse that stored value.
                    if (b.ScottPlotSource.PenColor.HasValue == false)
                    {
                        ScottPlotValue scottPlotSource = b.ScottPlotSource;
                        System.Windows.Media.Color color = b.PenColor.Color;
                        byte r = color.R;
                        color = b.PenColor.Color;
                        byte g = color.G;
                        color = b.PenColor.Color;
                        byte b2 = color.B;
                        color = b.PenColor.Color;
                        scottPlotSource.PenColor = new Nullable<ScottPlot.Color>(new ScottPlot.Color(r, g, b2, color.A));
                    }
                    // Hidden pens stay on the plot but draw transparent.
                    a.Color = b.IsHide ? ScottPlot.Colors.Transparent : b.ScottPlotSource.PenColor.Value;
                }
                a.LinePattern = ToLinePattern(b.IndexLineStyle);
                try
                {
                    // If Thickness cannot convert to float, the width falls back to 1.
                    a.LineWidth = Convert.ToSingle(b.Thickness);
                }
                catch
                {
                    a.LineWidth = 1;
                }

                // Markers scale with the line: a width of 2 gives a marker size of 6.
                a.MarkerSize = a.LineWidth + 4;
                // Index 1 gives filled circles, index 2 gives filled up-triangles, and any other
                // index gives no markers.
                a.MarkerShape = b.IndexMarkerType == 1 ? ScottPlot.MarkerShape.FilledCircle : b.IndexMarkerType == 2 ? ScottPlot.MarkerShape.FilledTriangleUp : ScottPlot.MarkerShape.None;

                if (b.ShowInLegend)
                {
                    // Uses Description, or Tag when Description is null or empty.
                    a.LegendText = string.IsNullOrEmpty(b.Description) ? b.Tag : b.Description;
                }
                // Without interpolation values are held until the next sample, drawn as
                // horizontal-first steps.
                a.ConnectStyle = b.IsInterpol ? ConnectStyle.Straight : ConnectStyle.StepHorizontal;
            }
        }

        private LinePattern ToLinePattern(int index)
        {
            // Any index other than 1, 2 or 3, including 0 or a negative, is solid.
            return index switch
            {
                1 => LinePattern.Dashed,
                2 => LinePattern.DenselyDashed,
                3 => LinePattern.Dotted,
                _ => LinePattern.Solid,
            };
        }

        private void UpdatePlot()
        {
            // If another call holds the monitor on Trend, this call returns at once instead of
            // waiting.
            if (!System.Threading.Monitor.TryEnter(this.Trend))
            {
                return;
            }
            try
            {
                if (this.Trend != null && pens != null)
                {
                    lock (pens)
                    {
                        foreach (var p in pens)
                        {
                            // The old series is replaced by a new one over the current xValues and
                            // yValues, restyled, and stored on the pen so later updates target it.
                            if (p.CheckScottPlotValuesLength() && p.ScottPlotSource.SignalXY != null)
                            {
                                this.Trend.Plot.Remove(p.ScottPlotSource.SignalXY);
                                SignalXY si = this.Trend.Plot.Add.SignalXY(p.ScottPlotSource.xValues, p.ScottPlotSource.yValues, null);
                                ApplySeriesStyle(si, p);
                                p.ScottPlotSource.SignalXY = si;
                            }
                            // Runs for every pen, whether or not its series was rebuilt.
                            p.AddFakePoint();
                            UpdateSignalXY(p);
                        }
                    }

                    if (!IsLive)
                    {
                        AxisLimits limits = this.Trend.Plot.Axes.GetLimits();
                        double piece = 1.1574076779652387E-05;
                        // Both edges move by the same amount, so the visible width stays the same
                        // and the view scrolls right.
                        SetLimitsX(limits.Left + piece, limits.Right + piece);

                        if (cursorLine != null && !IsCursorVisible)
                        {
                            cursorLine.X += piece;
                            SyncCursorTimestamp(null);
                            lock (pens)
                            {
                                foreach (var p in pens)
                                {
                                    var l = new CursorUpdateContext();
                                    l.Owner = this;
                                    l.Target = p;
                                    // Each pen gets its own context. The value is computed under
                                    // the pens lock, and only the display update is posted to the
                                    // dispatcher.
                                    l.Target.CursorValue = GetCursorValue(l.Target);
                                    this.Dispatcher.BeginInvoke(l.UpdateCursorValue);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // In finally, so the redraw happens and the monitor is released even when a step
                // throws.
                this.Trend.Refresh();
                System.Threading.Monitor.Exit(this.Trend);
            }
        }
    }
}
