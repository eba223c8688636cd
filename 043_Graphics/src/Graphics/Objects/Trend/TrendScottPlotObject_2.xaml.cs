/*
 * Handles the time-window motion and a draggable vertical cursor for a ScottPlot WPF trend. Pause
 * and Play swap the window dates between the committed values and the private startDate/endDate
 * fields, flipping IsLive each time; PlayNow then moves the X axis so it ends at the current time.
 * Mouse-down records which axis line was grabbed and, on a right click, stores the click point in
 * Trend.Tag, which SnapCursorToPlot later reads. Mouse-up releases the grab and, after a drag,
 * re-syncs the pen limits and the window end. CreateCursor and RemoveCursor keep at most one line
 * in cursorLine and tie the timestamp label's visibility to it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ScottPlot;
using ScottPlot.WPF;

namespace Graphics.Objects.Trend;

public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
{
    #region Motion

    public void Pause()
    {
        // Returning early when IsLive is already set stops a second Pause from overwriting the
        // saved dates.
        if (IsLive)
            return;

        startDate = CommittedStartDate;
        endDate = CommittedEndDate;
        IsLive = true;
    }

    public void Play()
    {
        if (!IsLive)
            return;

        // Restores the dates saved by Pause through the public properties, not the fields.
        StartDate = startDate;
        EndDate = endDate;
        IsLive = false;
    }

    public void PlayNow()
    {
        Play();

        if (Trend == null)
            return;

        UpdateTimeWindow();
    }

    private void UpdateTimeWindow()
    {
        var now = DateTime.Now;

        // The window keeps its current width but ends at now; for example, a 10-minute span at
        // 12:00 becomes 11:50 to 12:00.
        var duration = GetVisibleDuration();

        try
        {
            SetLimitsX(now - duration, now);
        }
        catch
        {
            // If the subtraction or SetLimitsX throws, the window falls back to five seconds
            // ending now.
            duration = new TimeSpan(0, 0, 5);
            SetLimitsX(now - duration, now);
        }
    }

    public void SetCursor(TimeSpan duration)
    {
        double xFinal;

        // Subtracting the span or converting to an OLE Automation date can throw when the result
        // is out of range; in that case no cursor is created.
        try
        {
            var dateStart = DateTime.Now - duration;
            xFinal = dateStart.ToOADate();
        }
        catch
        {
            return;
        }

        CreateCursor(xFinal);

        CursorTimestampVisibility = Visibility.Visible;

        RaisePropertyChanged(nameof(IsEnabledCursorButton));
    }

    private void OnPlotMouseDown(object sender, MouseEventArgs e)
    {
        try
        {
            var location = e.GetPosition(Trend);
            var pixel = new Pixel(location.X, location.Y);

            if (cursorLine != null)
            {
                var axisLine = FindAxisLineUnderMouse((float)location.X, (float)location.Y);

                if (axisLine != null)
                {
                    axScottPlot = axisLine;

                    // Disabling interaction while the line is held stops the drag from also
                    // panning the plot.
                    Trend.Interaction.Disable();

                    IsCursorVisible = true;
                }
            }

            xAxis = Trend.Plot.GetAxis(pixel);

            // A right click saves the pixel for SnapCursorToPlot; any other button clears it so an
            // old point is not reused.
            if (e.RightButton == MouseButtonState.Pressed)
                Trend.Tag = location;
            else
                Trend.Tag = null;
        }
        catch
        {
            // ignore
        }
    }

    private void OnPlotMouseUp(object sender, MouseEventArgs e)
    {
        try
        {
            if (cursorLine != null)
            {
                axScottPlot = null;

                Trend.Interaction.Enable();

                if (!IsLive)
                    Trend.Refresh();
            }

            IsCursorVisible = false;

            if (!isDragging)
                return;

            var duration = GetVisibleDuration();

            try
            {
                SyncPenLimitsFromAxes();

                // The visible span measured before SyncPenLimitsFromAxes is kept, ending at the bottom
                // axis maximum.
                UpdateDurationEnd(duration, DateTime.FromOADate(Trend.Plot.Axes.Bottom.Max), "", 2);

                if (IsOverlayMode)
                {
                    // Each pen gets its own Y limits, but only when both Min and Max have values.
                    foreach (var p in pens)
                    {
                        var min = p.Min;
                        var max = p.Max;

                        if (min.HasValue && max.HasValue)
                            SetLimitsY(min.Value, max.Value, p);
                    }
                }
            }
            catch
            {
                // ignore
            }

            // This line is still reached when the sync above fails, because those errors are
            // swallowed.
            isDragging = false;
        }
        catch
        {
            // ignore
        }
    }

    #endregion

    #region Cursor

    private void SnapCursorToPlot(WpfPlot plot)
    {
        // Acts only when a right click has left a Point in Tag.
        if (plot.Tag is not Point location)
            return;

        var coordinates = plot.Plot.GetCoordinates(new Pixel(location.X, location.Y));

        if (cursorLine != null)
        {
            // Moves the existing line rather than adding a second one.
            cursorLine.X = coordinates.X;

            SyncCursorTimestamp();
        }
        else
        {
            CreateCursor(coordinates.X);
        }

        Trend.Refresh();
    }

    private void SyncCursorTimestamp(Visibility? visibility = null)
    {
        if (cursorLine != null)
            try
            {
                // If X is not a valid OLE Automation date, the conversion throws and the previous
                // timestamp stays.
                CursorTimestamp = DateTime.FromOADate(cursorLine.X);
            }
            catch
            {
                // ignored
            }

        // The label's visibility changes only when a value is passed.
        if (visibility != null)
            CursorTimestampVisibility = visibility.Value;
    }


    public void CreateCursor(double x)
    {
        // Removing first keeps a single cursor line on the plot.
        RemoveCursor();

        // In ScottPlot's VerticalLine(x, width, color), the 5 is the line width in pixels.
        cursorLine = Trend.Plot.Add.VerticalLine(x, 5, cursorColor);
        cursorLine.IsDraggable = true;

        SyncCursorTimestamp(Visibility.Visible);
    }

    public void RemoveCursor()
    {
        if (cursorLine != null)
        {
            if (Trend != null)
                Trend.Plot.Remove(cursorLine);

            cursorLine = null;
        }

        CursorTimestampVisibility = Visibility.Collapsed;

        Trend.Refresh();
    }

    #endregion
}
