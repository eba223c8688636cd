/*
 * Exposes a trend chart to scripts as a thin facade that forwards each call to the GTrendScottPlot
 * it wraps. The same object is handed to the base class and kept in a typed field, so the
 * trend-specific members reach the chart directly. Most members use null-conditional forwarding
 * and return a fixed fallback when no chart is held. The SPC and plain pen getters dereference the
 * field directly. The shorter overloads fill in defaults and pass them to one full-argument call
 * on the wrapped chart.
 */
using System;
using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    public class ScriptGTrendScottPlot : ScriptAbstracGObject, IGTrendScottPlot
    {
        /// <summary>
        /// Typed reference to the wrapped chart, set once in the constructor. It is null-checked in
        /// most members but not in the SPC and plain pen getters.
        /// </summary>
        private GTrendScottPlot trend;

        public ScriptGTrendScottPlot(GTrendScottPlot gObject)
            : base(gObject)
        {
            // Storing the concrete type here lets the facade call trend members without casting
            // from the base class's reference.
            trend = gObject;
        }

        public void Pause()
        {
            trend?.Pause();
        }

        public void Play()
        {
            trend?.Play();
        }

        public void PlayNow()
        {
            trend?.PlayNow();
        }

        public void AddPen(string tagName, string description)
        {
            // Default pen values are line style 0, thickness 1, "Black", interpolation on, marker
            // 0 and legend shown. All four SPC overlays are off, and the deviation sigma is 2.
            trend?.AddPen(tagName, description, 0, 1, "Black", true, 0, true, false, false, false, false, 2);
        }

        public void AddPen(string tagName, string description, bool showSpc)
        {
            // One showSpc flag drives all four SPC overlays (min, max, avg, dev) together. The
            // sigma stays at the default of 2.
            trend?.AddPen(tagName, description, 0, 1, "Black", true, 0, true, showSpc, showSpc, showSpc, showSpc, 2);
        }

        public void AddPen(string tagName, string description, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            trend?.AddPen(tagName, description, 0, 1, "Black", true, 0, true, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }

        public void AddPen(string tagName, string description, string penColor)
        {
            trend?.AddPen(tagName, description, 0, 1, penColor, true, 0, true, false, false, false, false, 2);
        }

        public void AddPen(string tagName, string description, string penColor, bool showSpc)
        {
            trend?.AddPen(tagName, description, 0, 1, penColor, true, 0, true, showSpc, showSpc, showSpc, showSpc, 2);
        }

        public void AddPen(string tagName, string description, string penColor, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            trend?.AddPen(tagName, description, 0, 1, penColor, true, 0, true, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }

        public void AddPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol, int marker, bool showLegend)
        {
            // Only the SPC part is defaulted here: all overlays are off and the sigma is 2. The
            // caller's styling is kept.
            trend?.AddPen(tagName, description, lineStyle, thickness, penColor, interpol, marker, showLegend, false, false, false, false, 2);
        }

        public void AddPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol, int marker, bool showLegend, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            trend?.AddPen(tagName, description, lineStyle, thickness, penColor, interpol, marker, showLegend, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }

        public void AddPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol, int marker, bool showLegend, bool showSpc)
        {
            // Combines full styling with the single-flag SPC form. For example, showSpc true turns
            // on min, max, avg and dev with sigma 2.
            trend?.AddPen(tagName, description, lineStyle, thickness, penColor, interpol, marker, showLegend, showSpc, showSpc, showSpc, showSpc, 2);
        }

        public void RemovePen(string tagName)
        {
            trend?.RemovePen(tagName);
        }

        public void RemoveAllPens()
        {
            trend?.RemoveAllPens();
        }

        public void HidePen(string tagName, bool isHide)
        {
            trend?.HidePen(tagName, isHide);
        }

        public void SetPenDescription(string tagName, string description)
        {
            trend?.SetPenDescription(tagName, description);
        }

        public void SetPenLineStyle(string tagName, int lineStyle)
        {
            trend?.SetPenLineStyle(tagName, lineStyle);
        }

        public void SetPenThickness(string tagName, double thickness)
        {
            trend?.SetPenThickness(tagName, thickness);
        }

        public void SetPenColor(string tagName, string penColor)
        {
            trend?.SetPenColor(tagName, penColor);
        }

        public void SetPenInterpolated(string tagName, bool interpol)
        {
            trend?.SetPenInterpolated(tagName, interpol);
        }

        public void SetPenMin(string tagName, double min)
        {
            trend?.SetPenMin(tagName, min);
        }

        public void SetPenMax(string tagName, double max)
        {
            trend?.SetPenMax(tagName, max);
        }

        public void SetPenMarker(string tagName, int marker)
        {
            trend?.SetPenMarker(tagName, marker);
        }

        public void SetPenShowLegend(string tagName, bool showLegend)
        {
            trend?.SetPenShowLegend(tagName, showLegend);
        }

        public void UpdateStartDate(DateTime date)
        {
            trend?.UpdateStartDate(date);
        }

        public void UpdateEndDate(DateTime date)
        {
            trend?.UpdateEndDate(date);
        }

        public void UpdateDuration(TimeSpan duration)
        {
            trend?.UpdateDuration(duration);
        }

        public void UpdateDuration(int duration)
        {
            // Reads the integer as seconds, so 3600 becomes a one-hour window before it is
            // forwarded.
            var durationTime = TimeSpan.FromSeconds(duration);
            trend?.UpdateDuration(durationTime);
        }

        public void UpdateDurationEnd(int duration, DateTime date)
        {
            // Uses the same seconds-to-TimeSpan conversion as UpdateDuration(int), then anchors
            // the window to the given end date.
            var durationTime = TimeSpan.FromSeconds(duration);
            trend?.UpdateDurationEnd(durationTime, date);
        }

        public void UpdateDurationEnd(TimeSpan duration, DateTime date)
        {
            trend?.UpdateDurationEnd(duration, date);
        }

        public void UpdateDurationEnd(TimeSpan duration, DateTime date, string isPreparedPensTag, int interval = 2)
        {
            // Adds a tag name and a polling interval, which defaults to 2, on top of the plain
            // duration-and-end update. Both are forwarded to the chart unchanged.
            trend?.UpdateDurationEnd(duration, date, isPreparedPensTag, interval);
        }

        public double GetSecondsDuration()
        {
            // When no chart is held, the null-coalescing operator turns the null result into -1.
            // Callers can use a negative value to detect that case, since a real duration in
            // seconds is not negative.
            return trend?.GetSecondsDuration() ?? -1;
        }

        public TimeSpan GetTimeSpanDuration()
        {
            // With no chart this returns a zero-length TimeSpan, not a sentinel like the -1 used
            // by GetSecondsDuration.
            return trend != null
                ? trend.GetTimeSpanDuration()
                : new TimeSpan();
        }

        public DateTime GetStartDateTime()
        {
            // With no chart this returns default(DateTime), which is DateTime.MinValue.
            return trend != null
                ? trend.GetStartDateTime()
                : new DateTime();
        }

        public DateTime GetEndDateTime()
        {
            return trend != null
                ? trend.GetEndDateTime()
                : new DateTime();
        }

        /// <summary>
        /// Defines single scale for all displayed pens.
        /// </summary>
        public void ShowSingleScale()
        {
            trend?.ShowSingleScale();
        }

        /// <summary>
        /// Defines multiple scale for all displayed pens.
        /// </summary>
        public void ShowMultipleScales()
        {
            trend?.ShowMultipleScales();
        }

        /// <summary>
        /// Gets current cursor value for selected pen.
        /// </summary>
        /// <param name="tagName">Id of tag from Tags Manager</param>
        public double GetCursorValue(string tagName)
        {
            // NaN, not 0, is the no-chart result, so a missing value cannot be mistaken for a real
            // reading of zero.
            return trend != null
                ? trend.GetCursorValue(tagName)
                : double.NaN;
        }

        /// <summary>
        /// Gets current cursor date and time.
        /// </summary>
        public DateTime GetCursorDateTime()
        {
            return trend != null
                ? trend.GetCursorDateTime()
                : new DateTime();
        }

        public bool HasPenSPCMin(string tagName)
        {
            // These SPC queries call the chart directly with no null check, so they require a
            // wrapped chart. Without one, a NullReferenceException is raised instead of a fallback
            // value.
            return trend.HasPenSPCMin(tagName);
        }

        public bool HasPenSPCMax(string tagName)
        {
            return trend.HasPenSPCMax(tagName);
        }

        public bool HasPenSPCAvg(string tagName)
        {
            return trend.HasPenSPCAvg(tagName);
        }

        public bool HasPenSPCDev(string tagName)
        {
            return trend.HasPenSPCDev(tagName);
        }

        public int GetPenSPCDevSigma(string tagName)
        {
            return trend.GetPenSPCDevSigma(tagName);
        }

        public double GetPenSPCMin(string tagName)
        {
            return trend.GetPenSPCMin(tagName);
        }

        public double GetPenSPCMax(string tagName)
        {
            return trend.GetPenSPCMax(tagName);
        }

        public double GetPenSPCAvg(string tagName)
        {
            return trend.GetPenSPCAvg(tagName);
        }

        public double GetPenSPCDev(string tagName)
        {
            return trend.GetPenSPCDev(tagName);
        }

        public double GetPenSPCDevPositive(string tagName)
        {
            return trend.GetPenSPCDevPositive(tagName);
        }

        public double GetPenSPCDevNegative(string tagName)
        {
            return trend.GetPenSPCDevNegative(tagName);
        }

        public void SetSPC(bool showSPC)
        {
            // The single-flag form turns all four SPC overlays on or off for every pen at once,
            // with sigma fixed at 2.
            trend.SetAllPensSPC(showSPC, showSPC, showSPC, showSPC, 2);
        }

        public void SetSPC(bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            // The sigma passes to the chart as given. Only the per-pen SetPenSPC below checks its
            // range.
            trend.SetAllPensSPC(showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }

        public void SetPenSPC(string tagName, bool showSPC)
        {
            // Per-pen form of the single flag, with sigma fixed at 2. It calls the chart directly
            // and skips the range check in the next overload.
            trend.SetPenSPC(tagName, showSPC, showSPC, showSPC, showSPC, 2);
        }

        public void SetPenSPC(string tagName, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            // The sigma must be between 1 and 3 inclusive. Any other value is replaced by 2 before
            // the call is forwarded.
            if (spcDevSigma < 1 || spcDevSigma > 3)
            {
                // The error is logged only when the deviation overlay is requested, because that
                // is the only case where the sigma is used for display. For example, sigma 5 with
                // showSpcDev true logs an error and uses 2. Sigma 5 with showSpcDev false silently
                // uses 2.
                if (showSpcDev)
                {
                    // Logs a localized message through the runtime logger, with the sigma
                    // parameter's name and the tag name filled into the format string.
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                        Kernel.Messages.RuntimeSource.FunctionLibrary,
                        string.Format(ConfigSuite.Internationalization.StringTable.Trend_InvalidParameter,
                        ConfigSuite.Internationalization.StringTable.Trend_SpcSigmaDeviationParameter, tagName));
                }
                // The replacement value matches the default sigma used by every other overload in
                // this class.
                spcDevSigma = 2;
            }
            trend.SetPenSPC(tagName, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }

        public List<List<object>> GetEntireData()
        {
            // Returns null when no chart is held, so callers must check for null before iterating
            // the nested rows.
            return trend?.GetEntireData();
        }

        public List<List<object>> GetEntireData(List<string> tags)
        {
            // Same as above, but the chart receives a list of tags that the data is requested for.
            return trend?.GetEntireData(tags);
        }

        public bool ExportToCsv(string path, bool downloadWeb = false)
        {
            // The && short-circuit returns false without attempting an export when no chart is
            // held. Otherwise the chart's own success flag is returned. The path goes to the chart
            // unchanged.
            return trend != null && trend.ExportToCsv(path);
        }

        public bool ExportToCsv(string path, List<string> tags, bool downloadWeb = false)
        {
            // Same short-circuit as the single-path export, with the tag list also passed to the
            // chart.
            return trend != null && trend.ExportToCsv(path, tags);
        }

        public double GetPenMin(string tagName, bool onlyDisplayedData)
        {
            // The chart's min, max, average and count over all data or only displayed data come
            // back here, and each returns 0 when no chart is held. That fallback cannot be told
            // apart from a real zero result.
            return trend != null
                ? trend.GetPenMin(tagName, onlyDisplayedData)
                : 0;
        }

        public double GetPenMax(string tagName, bool onlyDisplayedData)
        {
            return trend != null
                ? trend.GetPenMax(tagName, onlyDisplayedData)
                : 0;
        }

        public double GetPenAvg(string tagName, bool onlyDisplayedData)
        {
            return trend != null
                ? trend.GetPenAvg(tagName, onlyDisplayedData)
                : 0;
        }

        public double GetPenCount(string tagName, bool onlyDisplayedData)
        {
            // The count is returned as a double because that is what this interface member
            // declares, even though it holds a number of samples.
            return trend != null
                ? trend.GetPenCount(tagName, onlyDisplayedData)
                : 0;
        }

        public string GetPenDescription(string tagName)
        {
            // The remaining pen getters read one property of the named pen. They call the chart
            // with no null check, so a wrapped chart is required.
            return trend.GetPenDescription(tagName);
        }

        public int GetPenLineStyle(string tagName)
        {
            return trend.GetPenLineStyle(tagName);
        }

        public double GetPenThickness(string tagName)
        {
            return trend.GetPenThickness(tagName);
        }

        public string GetPenColor(string tagName)
        {
            return trend.GetPenColor(tagName);
        }

        public bool GetPenInterpolated(string tagName)
        {
            return trend.GetPenInterpolated(tagName);
        }

        public double GetPenMin(string tagName)
        {
            // This one-argument overload has no displayed-data flag and forwards to a separate
            // chart member, so its result can differ from GetPenMin(tagName, bool).
            return trend.GetPenMin(tagName);
        }

        public double GetPenMax(string tagName)
        {
            // Like GetPenMin above, this one-argument form uses a different chart member from the
            // two-argument GetPenMax and has no fallback when no chart is held.
            return trend.GetPenMax(tagName);
        }

        public int GetPenMarker(string tagName)
        {
            return trend.GetPenMarker(tagName);
        }

        public bool GetPenShowLegend(string tagName)
        {
            // Reads back the legend flag for the pen, which the shorter AddPen overloads set to
            // true.
            return trend.GetPenShowLegend(tagName);
        }
    }
}
