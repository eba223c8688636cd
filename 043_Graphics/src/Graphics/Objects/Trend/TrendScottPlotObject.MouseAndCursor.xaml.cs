/*
 * Mouse, wheel and cursor handling for the trend chart, working in OLE Automation dates on the
 * bottom axis. Mouse moves either slide a vertical cursor line or, during a left-button drag, copy
 * the panned axis limits back to the pens. Wheel zooms affect only the time axis and restart
 * playTimer; the timer tick then reloads history for the visible window. The cursor line's X
 * position is the shared state from which cursor time and per-pen values are read.
 */
using ScottPlot;
using ScottPlot.Plottables;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        private void OnPlotMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // The cursor follows the mouse only when both cursorLine and axScottPlot (as a
                // VerticalLine) are set; otherwise the move is treated as a possible drag.
                VerticalLine line = null;
                if (cursorLine != null)
                    line = axScottPlot as VerticalLine;

                if (line != null)
                {
                    System.Windows.Point position = e.GetPosition(Trend);
                    // The 10-pixel rectangle's horizontal center is the time coordinate under the
                    // mouse pointer.
                    ScottPlot.CoordinateRect rect = Trend.Plot.GetCoordinateRect((float)position.X,
                                                  (float)position.Y, 10f, null, null);

                    // The line moves only while that time is strictly inside the visible
                    // bottom-axis range, so it cannot be dragged off screen.
                    if (Trend.Plot.Axes.Bottom.Max > rect.HorizontalCenter
                        && Trend.Plot.Axes.Bottom.Min < rect.HorizontalCenter)
                    {
                        line.X = rect.HorizontalCenter;
                        Trend.Refresh();
                    }
                    SyncCursorTimestamp(null);
                    // Returning here keeps cursor mode from also running the pan sync below.
                    return;
                }

                if (e.LeftButton != MouseButtonState.Pressed)
                    return;

                if (xAxis == null)
                {
                    isDragging = true;
                    return;
                }

                // After a left-button drag, the new axis limits are copied to the pens so they
                // match the panned view.
                SyncPenLimitsFromAxes();
                Trend.Refresh();
                SyncCursorTimestamp(null);
            }
            catch { }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Stopping the timer makes each start produce a single tick.
            DispatcherTimer timer = sender as DispatcherTimer;
            if (timer != null)
                timer.Stop();

            try
            {
                // Bottom-axis limits hold OLE dates; history is requested to end at the visible
                // maximum, covering the visible width.
                DateTime start = DateTime.FromOADate(Trend.Plot.Axes.Bottom.Min);
                DateTime end = DateTime.FromOADate(Trend.Plot.Axes.Bottom.Max);
                LoadHistory(end, end - start);
            }
            catch
            {
            }
        }

        private void OnPlotMouseWheel(object sender, MouseWheelEventArgs e)
        {
            System.Windows.Point position = e.GetPosition(Trend);
            Pixel pixel = new Pixel(position.X, position.Y);
            MouseWheel(pixel, e.Delta);
            // Restarting the timer on every wheel notch pushes its tick back, so its work runs
            // after scrolling pauses.
            if (playTimer != null)
            {
                playTimer.Stop();
                playTimer.Start();
            }
            e.Handled = true;
        }

        public void MouseWheel(Pixel pixel, float delta)
        {
            try
            {
                bool lockHorizontal = false;
                // The vertical axis is locked, so only the time axis zooms, centred on the mouse
                // pixel; a positive delta zooms in.
                bool lockVertical = true;
                if (delta > 0f)
                    ScottPlot.Control.StandardActions.ZoomIn(Trend.Plot.PlotControl, pixel, new ScottPlot.Control.LockedAxes(lockHorizontal, lockVertical));
                else
                    ScottPlot.Control.StandardActions.ZoomOut(Trend.Plot.PlotControl, pixel, new ScottPlot.Control.LockedAxes(lockHorizontal, lockVertical));
                SyncPenLimitsFromAxes();
            }
            catch
            {
            }
        }

        private AxisLine FindAxisLineUnderMouse(float x, float y)
        {
            // A 25-pixel hit region makes thin lines easier to grab.
            ScottPlot.CoordinateRect rect = Trend.Plot.GetCoordinateRect(x, y, 25f, null, null);
            // Lines are tested in reverse list order, so the last-added line wins where lines
            // overlap.
            foreach (AxisLine line in Trend.Plot.GetPlottables<AxisLine>().Reverse())
            {
                if (line.IsUnderMouse(rect))
                    return line;
            }
            return null;
        }

        public double GetCursorValue(string tagName)
        {
            TagNameComparer comparer = new TagNameComparer();
            comparer.TagName = tagName;
            if (pens == null)
                return double.NaN;

            double value;
            try
            {
                // An unmatched tag gives a null pen, which the Pena overload turns into NaN.
                Pena pen = pens.FirstOrDefault(new Func<Pena, bool>(comparer.MatchesTag));
                value = GetCursorValue(pen);
            }
            catch
            {
                value = double.NaN;
            }
            return value;
        }

        public DateTime GetCursorDateTime()
        {
            if (cursorLine == null)
                return default(DateTime);

            DateTime value;
            try
            {
                // FromOADate throws for out-of-range values, which then give the default DateTime.
                value = DateTime.FromOADate(cursorLine.X);
            }
            catch
            {
                value = default(DateTime);
            }
            return value;
        }

        public double GetCursorValue(Pena p)
        {
            if (cursorLine == null)
                return double.NaN;
            if (pens == null)
                return double.NaN;
            if (disposed)
                return double.NaN;

            try
            {
                if (p == null)
                    return double.NaN;
                if (p.ScottPlotSource == null)
                    return double.NaN;
                if (p.ScottPlotSource.SignalXY == null)
                    return double.NaN;

                double cursorX = cursorLine.X;
                double[] xValues = p.ScottPlotSource.xValues;
                double[] yValues = p.ScottPlotSource.yValues;

                // Returns the last sample at or before the cursor: with xValues {1,2,3} and cursor
                // 2.5, i=2 gives yValues[1]. A cursor before the first sample returns yValues[0];
                // one past every sample, or reaching a zero x value, gives NaN.
                for (int i = 0; i < xValues.Length; i++)
                {
                    if (xValues[i] == 0d)
                        return double.NaN;
                    if (xValues[i] > cursorX)
                        return i > 0 ? yValues[i - 1] : yValues[i];
                }
            }
            catch
            {
            }
            return double.NaN;
        }

        public void UpdateStartDate(DateTime date)
        {
            // In live mode the date is only stored; otherwise the window keeps its width and moves
            // to start at date, e.g. 10:00 plus a 1-hour duration ends at 11:00.
            if (IsLive)
            {
                startDate = date;
                return;
            }

            TimeSpan duration = GetVisibleDuration();
            UpdateTime(date + duration, duration, "", 2);
        }
    }
}
