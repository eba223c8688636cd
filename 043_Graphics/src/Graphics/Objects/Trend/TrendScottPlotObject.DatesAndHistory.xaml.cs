/*
 * Keeps the trend chart's time window and its plotted history in step. The public update methods
 * work out an end time and a span, either from the caller or from the current bottom axis limits,
 * and pass them to UpdateTime. UpdateTime reloads history, then sets the X limits and clamps the
 * cursor line inside them. LoadHistory fetches tag history for the whole window, merges it per pen
 * with the online points, and rebuilds each pen's data while holding a lock on Trend. In live mode
 * an end date is only stored and nothing is reloaded.
 */
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.History;
using Newtonsoft.Json;
using ScottPlot;
using ScottPlot.Plottables;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.Trend;

public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
{
    #region functions

    public void UpdateEndDate(DateTime date)
    {
        // In live mode only the endDate field is set; otherwise the span now on screen is kept and
        // the window is moved to end at date.
        if (IsLive)
        {
            endDate = date;
            return;
        }

        var visibleDuration = GetVisibleDuration();
        UpdateTime(date, visibleDuration);
    }

    public void UpdateDuration(TimeSpan duration)
    {
        try
        {
            // The bottom axis holds OLE Automation dates, so its max is the current end;
            // FromOADate throws on out-of-range values, which the catch swallows, leaving the
            // window unchanged.
            var endDate = DateTime.FromOADate(Trend.Plot.Axes.Bottom.Max);
            UpdateTime(endDate, duration);
        }
        catch
        {
            // ignored
        }
    }

    public void UpdateDurationEnd(TimeSpan duration, DateTime date, string isPreparedPensTag = "",
        int interval = 2)
    {
        UpdateTime(date, duration, isPreparedPensTag, interval);
    }

    public void UpdateTime(DateTime endDate, TimeSpan duration, string isPreparedPensTag = "", int interval = 2)
    {
        // Both fields are set before loading because LoadHistory reads dataUnit at its end to
        // decide whether to start the asynchronous tag check.
        dataUnit = isPreparedPensTag;
        decimalPlaces = interval;
        LoadHistory(endDate, duration);

        // Underflow guard: end 12:00 with a 1 h duration gives the window 11:00 to 12:00, but an
        // end earlier than DateTime.MinValue plus the span would make endDate - duration throw, so
        // the limits are left as they were.
        if (endDate < DateTime.MinValue + duration)
            return;
        SetLimitsX(endDate - duration, endDate);
        // Snaps the cursor to the nearer edge when it falls outside the new limits.
        if (cursorLine is not null)
        {
            if (Trend.Plot.Axes.Bottom.Max < cursorLine.X)
                cursorLine.X = Trend.Plot.Axes.Bottom.Max;
            else if (Trend.Plot.Axes.Bottom.Min > cursorLine.X)
                cursorLine.X = Trend.Plot.Axes.Bottom.Min;
        }
    }

    public double GetSecondsDuration()
    {
        return duration.TotalSeconds;
    }

    public TimeSpan GetTimeSpanDuration()
    {
        return duration;
    }

    public DateTime GetStartDateTime()
    {
        return CommittedStartDate;
    }

    public DateTime GetEndDateTime()
    {
        return CommittedEndDate;
    }

    private void LoadHistory(DateTime endDate, TimeSpan duration)
    {
        if (pens is not null)
        {
            var tags = pens.Select(x => x.Tag).ToList();

            // Nothing is fetched without tags or when the start would underflow; the chart is
            // still refreshed below.
            if (tags.Count > 0 && endDate >= DateTime.MinValue + duration)
            {
                HistoryItem[]? historyItems = null;
                // History is only requested in runtime mode, while the client is closed after
                // every attempt whether or not a request was made.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    historyItems = HistoryClientHelper.getTagsHistory(tags, endDate - duration, endDate, 1L);
                HistoryClientHelper.Close();

                if (historyItems is not null && historyItems.Length != 0)
                {
                    // All pens are rebuilt under one lock on Trend; because the catch swallows
                    // every exception, Exit is still reached.
                    Monitor.Enter(Trend);
                    try
                    {
                        foreach (var pen in pens)
                        {
                            // An existing signal is removed and replaced by a fresh one built on
                            // the reset source, with the first pen flagged for MovePenToMainAxis
                            // and CreateSignalXY.
                            if (pen.ScottPlotSource.SignalXY is not null)
                            {
                                Trend.Plot.Remove(pen.ScottPlotSource.SignalXY);
                                pen.ResetScottPlotSource();

                                var isFirst = pens.First() == pen;
                                MovePenToMainAxis(pen, isFirst);
                                var newSignal = CreateSignalXY(pen.ScottPlotSource.xValues,
                                    pen.ScottPlotSource.yValues, pen, isFirst);
                                pen.ScottPlotSource.SignalXY = newSignal;
                            }

                            var historeyItems = historyItems is not null
                                ? historyItems.Where(x => x.TagName == pen.Tag).ToArray()
                                : new HistoryItem[0];

                            pen.CheckScottPlotValuesLength(historeyItems.Length);
                            var onlineItems = pen.GetOnlinePoints();
                            // Stored history and online points are merged in time order, so each
                            // pen receives ascending X values.
                            var itemsToAdd = historeyItems.Concat(onlineItems).OrderBy(x => x.Timestamp).ToArray();

                            if (itemsToAdd.Length == 0)
                            {
                                // A pen with no points gets a placeholder point instead of data.
                                pen.AddFakePoint();
                                continue;
                            }

                            var xvalues = new double[itemsToAdd.Length];
                            var yvalues = new double[itemsToAdd.Length];
                            var count = 0;

                            for (var j = 0; j < itemsToAdd.Length; j++)
                            {
                                var historyItem = itemsToAdd[j];
                                // Values that do not parse are skipped, so only valid points
                                // are kept in both arrays.
                                if (double.TryParse(historyItem.Value, out var yValue))
                                {
                                    try
                                    {
                                        // ToOADate can throw for dates outside its range; such
                                        // items are dropped without being counted.
                                        xvalues[count] = historyItem.Timestamp.ToOADate();
                                        yvalues[count] = yValue;
                                        count++;
                                    }
                                    catch
                                    {
                                        // ignored
                                    }
                                }
                            }

                            if (count == 0)
                            {
                                pen.AddFakePoint();
                                continue;
                            }

                            // Example: values "1.5", "x" and "2" give count 2, so both arrays are
                            // trimmed from 3 to 2 entries before being handed to the pen.
                            Array.Resize(ref xvalues, count);
                            Array.Resize(ref yvalues, count);

                            pen.AddRealPoints(xvalues, yvalues);
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    Monitor.Exit(Trend);
                }
            }
        }

        Trend.Refresh();

        // The check is started without being awaited, so LoadHistory returns before it finishes.
        if (!string.IsNullOrEmpty(dataUnit))
            _ = ActiveCheckTag_DelayThenProcessAsyncV2();
    }

    private TimeSpan GetVisibleDuration()
    {
        if (Trend is null)
            return new TimeSpan();

        // An axis without finite limits yields a zero span.
        if (!double.IsFinite(Trend.Plot.Axes.Bottom.Min) || !double.IsFinite(Trend.Plot.Axes.Bottom.Max))
            return new TimeSpan();

        try
        {
            // Limits are in OLE Automation days, so Min 45000.0 and Max 45000.5 give a 12-hour
            // span; a failed conversion also yields zero.
            var startDate = DateTime.FromOADate(Trend.Plot.Axes.Bottom.Min);
            return DateTime.FromOADate(Trend.Plot.Axes.Bottom.Max) - startDate;
        }
        catch
        {
            return new TimeSpan();
        }
    }

    #endregion
}
