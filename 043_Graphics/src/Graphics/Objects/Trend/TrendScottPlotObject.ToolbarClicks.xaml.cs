/*
 * Handles the trend control's toolbar actions: play and pause, adding a pen through a dialog,
 * switching between one shared Y scale and per-pen overlay scales, autoscaling, showing or hiding
 * the pen panel, and stepping the visible time span up or down. Scale changes end in InitMinMaxPen
 * and SetLimitsY, and the plot is redrawn here only while the trend is live. Both duration
 * handlers lock on Trend with Monitor.TryEnter, so a click that arrives while the lock is held
 * elsewhere is dropped, not queued. GetTickInterval chooses the step size from the current visible
 * duration.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Windows;
using System.Threading;

namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        private void OnPlayClick(object sender, RoutedEventArgs e) => Play();

        private void Pause_Click(object sender, RoutedEventArgs e) => Pause();

        /// <summary>
        /// Both ShowToolbar and ToolbarVisibility are announced because the visibility depends on
        /// this flag; setting the same value raises nothing.
        /// </summary>
        public bool ShowToolbar { get => toolbarShown; set { if (toolbarShown != value) { toolbarShown = value; RaisePropertyChanged(nameof(ShowToolbar)); RaisePropertyChanged(nameof(ToolbarVisibility)); } } }

        public void Add_Click(object sender, RoutedEventArgs e)
        {
            // The plot and the clicked element are packed into a DispatchState, and
            // Dispatcher.Invoke runs the pen dialog synchronously on the control's UI thread.
            var state = new DispatchState { Plot = this, Parent = sender };
            Dispatcher.Invoke(new Action(state.ShowPenDialog));
        }

        public void UpdateScaleAddedPen(Pena pen)
        {
            if (pen == null)
                return;

            // In overlay mode only the new pen's own axis is adjusted, and only when both of its
            // bounds are set; in shared mode the common range is recomputed across all pens and
            // applied again.
            if (IsOverlayMode)
            {
                if (pen.Min != null && pen.Max != null)
                    SetLimitsY(pen.Min.Value, pen.Max.Value, pen);
            }
            else
            {
                InitMinMaxPen();
                SetLimitsY();
            }
        }

        private void OnScaleModeClick(object sender, RoutedEventArgs e)
        {
            // The layout is switched according to the old mode before the flag flips, and the
            // limits are then recomputed for the new mode.
            if (IsOverlayMode)
                ShowSingleScale();
            else
                ShowMultipleScales();

            IsOverlayMode = !IsOverlayMode;

            InitMinMaxPen();
            SetLimitsY();

            if (IsLive)
                Trend.Refresh();
        }

        public void AutoScale_Click(object sender, RoutedEventArgs e)
        {
            AutoScaleAllPens();
        }

        private void AutoScaleAllPens()
        {
            // isAutoScaling stays true only for the length of this pass.
            isAutoScaling = true;

            // Stored limits are cleared first so that each pen's Min and Max afterwards come from
            // the autoscale result.
            foreach (var item in Pens)
            {
                item.Scale.Reset();
                item.Min = null;
                item.Max = null;
            }

            if (IsOverlayMode)
            {
                foreach (var item in Pens)
                {
                    // Pens with no plot source are skipped and keep null limits.
                    if (item.ScottPlotSource == null)
                        continue;

                    // A pen without its own Y axis falls back to the plot's left axis.
                    var axis = item.ScottPlotSource.YAxis ?? Trend.Plot.Axes.Left;
                    Trend.Plot.Axes.AutoScaleY(axis);
                    item.Min = axis.Min;
                    item.Max = axis.Max;
                }
            }
            else
            {
                // With one shared scale, all Y axes are autoscaled together and every pen copies
                // the left axis range.
                Trend.Plot.Axes.AutoScaleY();
                foreach (var item in Pens)
                {
                    item.Min = Trend.Plot.Axes.Left.Min;
                    item.Max = Trend.Plot.Axes.Left.Max;
                }
            }

            isAutoScaling = false;

            if (IsLive)
                Trend.Refresh();
        }

        private void OnPenAreaClick(object sender, RoutedEventArgs e)
        {
            ShowPenArea = !ShowPenArea;
            gridPens.Visibility = ShowPenArea == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnDurationTick(object sender, RoutedEventArgs e)
        {
            // TryEnter does not block, so Exit runs only when the lock was actually taken.
            if (Monitor.TryEnter(Trend))
            {
                var duration = GetVisibleDuration();
                var incDuration = GetTickInterval();

                // GetTickInterval returns null when the visible span is 1 s or less, so growing
                // still moves by a fixed 1 s.
                if (incDuration != null)
                    duration = duration.Add(incDuration.Value);
                else
                    duration = duration.Add(new TimeSpan(0, 0, 1));

                UpdateDuration(duration);

                Monitor.Exit(Trend);
            }
        }

        private void OnRewindTick(object sender, RoutedEventArgs e)
        {
            if (Monitor.TryEnter(Trend))
            {
                var duration = GetVisibleDuration();
                var incDuration = GetTickInterval();

                // When the span is 1 s or less no interval is returned, so rewinding leaves the
                // duration as it is.
                if (incDuration != null)
                    duration = duration.Add(incDuration.Value.Negate());

                UpdateDuration(duration);

                Monitor.Exit(Trend);
            }
        }

        /// <summary>
        /// The step grows with the visible span. For example, 20 s gives 5 s, 50 s gives 30 s, 8
        /// min gives 5 min, 3 h gives 1 h and 10 days gives 5 days. At the edges, exactly 60 s
        /// still gives 30 s, exactly 1 h falls into the day block and gives 45 min, and exactly 1
        /// day gives 12 h.
        /// </summary>
        TimeSpan? GetTickInterval()
        {
            var duration = GetVisibleDuration();
            if (duration.TotalSeconds <= 1)
            {
                return null;
            }
            else if (duration.TotalMinutes <= 1)
            {
                if (duration.TotalSeconds < 10)
                {
                    return new TimeSpan(0, 0, 1);
                }
                else if (duration.TotalSeconds < 30)
                {
                    return new TimeSpan(0, 0, 5);
                }
                else if (duration.TotalSeconds < 45)
                {
                    return new TimeSpan(0, 0, 10);
                }
                else
                {
                    return new TimeSpan(0, 0, 30);
                }
            }
            else if (duration.TotalHours < 1)
            {
                if (duration.TotalMinutes < 6)
                {
                    return new TimeSpan(0, 1, 0);
                }
                else if (duration.TotalMinutes < 15)
                {
                    return new TimeSpan(0, 5, 0);
                }
                else if (duration.TotalMinutes < 30)
                {
                    return new TimeSpan(0, 10, 0);
                }
                else if (duration.TotalMinutes < 45)
                {
                    return new TimeSpan(0, 20, 0);
                }
                else
                {
                    return new TimeSpan(0, 30, 0);
                }
            }
            else if (duration.TotalDays <= 1)
            {
                if (duration.TotalHours < 2)
                {
                    return new TimeSpan(0, 45, 0);
                }
                else if (duration.TotalHours < 4)
                {
                    return new TimeSpan(1, 0, 0);
                }
                else if (duration.TotalHours < 6)
                {
                    return new TimeSpan(2, 0, 0);
                }
                else if (duration.TotalHours < 12)
                {
                    return new TimeSpan(6, 0, 0);
                }
                else if (duration.TotalHours < 18)
                {
                    return new TimeSpan(9, 0, 0);
                }
                else
                {
                    return new TimeSpan(12, 0, 0);
                }
            }
            else if (duration.TotalDays < 3)
            {
                return new TimeSpan(1, 0, 0, 0);
            }
            else if (duration.TotalDays < 5)
            {
                return new TimeSpan(2, 0, 0, 0);
            }
            else if (duration.TotalDays < 15)
            {
                return new TimeSpan(5, 0, 0, 0);
            }
            else if (duration.TotalDays < 60)
            {
                return new TimeSpan(7, 0, 0, 0);
            }
            else
            {
                return new TimeSpan(30, 0, 0, 0);
            }
        }

        /// <summary>
        /// The cursor button is enabled only while a cursor line exists.
        /// </summary>
        public bool IsEnabledCursorButton => cursorLine != null;
    }
}
