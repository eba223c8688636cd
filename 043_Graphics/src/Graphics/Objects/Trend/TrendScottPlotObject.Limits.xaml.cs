/*
 * Sets the visible axis ranges of a ScottPlot trend and keeps the control's Duration, StartDate
 * and EndDate in step with the X range. In overlay mode Y limits go to each pen's own axis, or to
 * the left axis when a pen has none; otherwise they go to the plot's default Y axis. X limits
 * arrive as DateTime or OLE Automation date doubles. The DateTime overload converts them and hands
 * them to the double overload, which drops non-finite or unconvertible values before touching the
 * plot.
 */
using Editors;
using ScottPlot.Plottables;
using System;
using System.Windows;

namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject
    {
        /// <summary>
        /// Redraws the plot, and does nothing while Trend is unset.
        /// </summary>
        public void Refresh()
        {
            if (Trend != null)
            {
                Trend.Refresh();
            }
        }

        public void SetLimitsY()
        {
            if (IsOverlayMode)
            {
                foreach (var pen in pens)
                {
                    // Both bounds are needed because they are cast to double below, and a pen
                    // missing either keeps its current range.
                    if (pen.Min != null && pen.Max != null)
                    {
                        ScottPlot.IYAxis yAxis = null;
                        if (pen.ScottPlotSource.YAxis != null)
                        {
                            yAxis = pen.ScottPlotSource.YAxis;
                        }
                        else
                        {
                            yAxis = Trend.Plot.Axes.Left;
                        }

                        if (yAxis != null)
                        {
                            Trend.Plot.Axes.SetLimitsY((double)pen.Min, (double)pen.Max, yAxis);
                        }
                    }
                }
            }
            else
            {
                // Outside overlay mode the control-wide BottomLimit and TopLimit are applied, and
                // pen ranges are ignored.
                Trend.Plot.Axes.SetLimitsY(BottomLimit, TopLimit);
            }
        }

        public void SetLimitsY(double bottom, double top, Pena pen = null)
        {
            if (IsOverlayMode)
            {
                // In overlay mode there is no axis to pick without a pen, so nothing changes.
                if (pen == null)
                {
                    return;
                }

                ScottPlot.IYAxis yAxis = null;
                if (pen.ScottPlotSource.YAxis != null)
                {
                    yAxis = pen.ScottPlotSource.YAxis;
                }
                else
                {
                    yAxis = Trend.Plot.Axes.Left;
                }

                if (yAxis != null)
                {
                    Trend.Plot.Axes.SetLimitsY(bottom, top, yAxis);
                }
            }
            else
            {
                Trend.Plot.Axes.SetLimitsY(bottom, top);
            }
        }

        public void SetLimitsX(DateTime dtStartDate, DateTime dtEndDate)
        {
            double start;
            double stop;

            // ToOADate can throw for dates it cannot represent, and such calls are silently
            // ignored.
            try
            {
                start = dtStartDate.ToOADate();
                stop = dtEndDate.ToOADate();
            }
            catch
            {
                return;
            }

            SetLimitsX(start, stop);
        }

        public void SetLimitsX(double left, double right)
        {
            // Infinite or NaN values are rejected here, and values FromOADate cannot convert are
            // caught below, so the plot is never given a range it cannot show as dates.
            if (double.IsInfinity(left) || double.IsNaN(left))
            {
                return;
            }
            if (double.IsInfinity(right) || double.IsNaN(right))
            {
                return;
            }

            DateTime startDate;
            DateTime stopDate;

            try
            {
                startDate = DateTime.FromOADate(left);
                stopDate = DateTime.FromOADate(right);
            }
            catch
            {
                return;
            }

            Trend.Plot.Axes.SetLimitsX(left, right);

            // Duration is the date difference. For example, left 100.0 and right 101.5 give 36
            // hours. It is only raised when it changes.
            if (duration != stopDate - startDate)
            {
                duration = stopDate - startDate;
                RaisePropertyChanged("Duration");
            }

            if (StartDate != startDate)
            {
                bool startFocused = false;
                // The focus check and the assignment are queued to the UI thread, so StartDate is
                // not overwritten while keyboard focus is inside the control. With no Dispatcher,
                // StartDate stays as it is.
                Dispatcher?.BeginInvoke(() =>
                {
                    startFocused = IsKeyboardFocusWithin;
                    if (!startFocused)
                    {
                        StartDate = startDate;
                    }
                });
            }

            if (EndDate != stopDate)
            {
                bool endFocused = false;
                Dispatcher?.BeginInvoke(() =>
                {
                    endFocused = IsKeyboardFocusWithin;
                    if (!endFocused)
                    {
                        EndDate = stopDate;
                    }
                });
            }
        }


        public void SetLimits(double left, double right, double bottom, double top, int axisIndex = -1)
        {
            if (double.IsInfinity(left) || double.IsNaN(left))
            {
                return;
            }

            if (double.IsInfinity(right) || double.IsNaN(right))
            {
                return;
            }

            DateTime startDate;
            DateTime endDate;

            try
            {
                startDate = DateTime.FromOADate(left);
                endDate = DateTime.FromOADate(right);
            }
            catch
            {
                return;
            }

            if (axisIndex > 0)
            {
                // Both branches make the same call with the plot's default axes.
                Trend.Plot.Axes.SetLimits(left, right, bottom, top);
            }
            else
            {
                Trend.Plot.Axes.SetLimits(left, right, bottom, top);
            }

            if (duration != endDate - startDate)
            {
                duration = endDate - startDate;
                RaisePropertyChanged("Duration");
            }

            if (StartDate != startDate)
            {
                bool startFocused = false;
                // Invoke blocks until focus has been read, so the check below sees the real value.
                // With no Dispatcher, startFocused stays false and the update goes ahead.
                Dispatcher?.Invoke(() =>
                {
                    startFocused = IsKeyboardFocusWithin;
                });

                if (!startFocused)
                {
                    // Unlike SetLimitsX, this writes CommittedStartDate and raises StartDate
                    // itself rather than assigning StartDate.
                    CommittedStartDate = startDate;
                    RaisePropertyChanged("StartDate");
                }
            }

            if (EndDate != endDate)
            {
                bool endFocused = false;
                Dispatcher?.Invoke(() =>
                {
                    endFocused = IsKeyboardFocusWithin;
                });

                if (!endFocused)
                {
                    // Same pattern as the start date: the committed value is set and EndDate is
                    // announced only when focus is elsewhere.
                    CommittedEndDate = endDate;
                    RaisePropertyChanged("EndDate");
                }
            }
        }
    }
}
