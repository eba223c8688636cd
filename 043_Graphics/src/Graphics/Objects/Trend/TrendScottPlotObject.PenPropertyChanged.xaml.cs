/*
 * Reacts to property changes on pens: it restyles the pen's plottable, shows or hides the pen
 * together with its SPC signals, and applies new Y-axis limits. When Min or Max changes and
 * auto-scaling is off, the bound that did not change is taken from the current axis. The pair is
 * then applied through SetLimitsY. Outside overlay mode, every pen in pens is given the same
 * limits, and the plot is refreshed when live.
 */
#pragma warning disable
using ScottPlot;
using System.ComponentModel;
using System.Windows.Controls;

namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true for any non-empty name not in the list below. So StylePlottable runs for
        /// most changes but not for limit, value, colour-list and SPC statistic updates. For
        /// example, "IsHide" returns true, so the pen is restyled before it is hidden.
        /// </summary>
        private bool IsTrackedProperty(string property)
        {
            if (string.IsNullOrEmpty(property))
            {
                return false;
            }

            switch (property)
            {
                case "Max":
                case "Min":
                case nameof(Pena.SequenceNumber):
                case "PenColor":
                case "TagValue":
                case "SpcCount":
                case "GPenColor":
                case "PenColors":
                case "CursorValue":
                case "SpcCountString":
                case "SpcMinValueString":
                case "SpcMaxValueString":
                case "SpcAvgValueString":
                case "SpcDevValueString":
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Stores the flag and updates the pen's axis. For a pen with SPC, it then sets each SPC
        /// signal's visibility to the opposite of hide, skipping entries without a SignalXY.
        /// </summary>
        public void HidePen(Pena pen, bool hide)
        {
            pen.IsHide = hide;
            ApplyAxisVisibility(pen, hide);

            if (pen.HasSpc)
            {
                var curse = GetSpcsFromPen(pen);

                foreach (var item in curse)
                {
                    if (item.ScottPlotSource?.SignalXY is null)
                    {
                        continue;
                    }
                    var sig = item.ScottPlotSource.SignalXY;
                    sig.IsVisible = !hide;
                }
            }
        }

        private void OnPenPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var pen = sender as Pena;
            if (pen == null)
            {
                return;
            }

            if (IsTrackedProperty(e.PropertyName))
            {
                StylePlottable(pen);
            }

            if (e.PropertyName == "IsHide")
            {
                HidePen(pen, pen.IsHide);
                return;
            }

            if (e.PropertyName != "Min" && e.PropertyName != "Max")
            {
                return;
            }

            if (isAutoScaling)
            {
                return;
            }

            // Only the changed bound comes from the pen. The other comes from the pen's axis in
            // overlay mode, or otherwise from the plot's overall limits. Example: Min set to 10 in
            // overlay mode with axis max 100 gives SetLimitsY(10, 100, pen).
            double? Max = null;

            double? Min = null;

            if (e.PropertyName == "Min")
            {
                Min = pen.Min;
                if (Min.HasValue)
                {
                    if (IsOverlayMode)
                    {
                        // Falls back to the plot's left axis when the pen has no axis of its own.
                        IYAxis axis = pen.ScottPlotSource.YAxis ?? ((ScottPlot.WPF.WpfPlotBase)this.Trend).Plot.Axes.Left;
                        if (axis != null)
                        {
                            Max = axis.Max;
                        }
                    }
                    if (!Max.HasValue)
                    {
                        ScottPlot.AxisLimits limits = ((ScottPlot.WPF.WpfPlotBase)this.Trend).Plot.Axes.GetLimits();
                        Max = limits.Top;
                    }
                    SetLimitsY(pen.Min.Value, Max.Value, pen);
                }
            }
            else
            {
                Max = pen.Max;
                if (Max.HasValue)
                {
                    if (IsOverlayMode)
                    {
                        IYAxis axis = pen.ScottPlotSource.YAxis ?? ((ScottPlot.WPF.WpfPlotBase)this.Trend).Plot.Axes.Left;
                        if (axis != null)
                        {
                            Min = axis.Min;
                        }
                    }
                    if (!Min.HasValue)
                    {
                        ScottPlot.AxisLimits limits = ((ScottPlot.WPF.WpfPlotBase)this.Trend).Plot.Axes.GetLimits();
                        Min = limits.Bottom;
                    }
                    SetLimitsY(Min.Value, pen.Max.Value, pen);
                }
            }

            // Without overlay, every pen in pens receives this pen's Min and Max, so all pens
            // share one scale.
            if (!IsOverlayMode)
            {
                foreach (var item in pens)
                {
                    item.Min = pen.Min;
                    item.Max = pen.Max;
                }
            }

            // The plot is redrawn only while live.
            if (IsLive)
            {
                ((ScottPlot.WPF.WpfPlotBase)this.Trend).Refresh();
            }
        }
    }
}
