using System;
using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a ScottPlot trend: the trend's calls, and the read-back of its pens, data,
    /// time window and cursor.
    /// </summary>
    public interface IGTrendScottPlot : IGTrend
    {
        double GetSecondsDuration();
        TimeSpan GetTimeSpanDuration();
        DateTime GetStartDateTime();
        DateTime GetEndDateTime();
        DateTime GetCursorDateTime();
        List<List<object>> GetEntireData();
        List<List<object>> GetEntireData(List<string> tags);
        double GetPenMin(string tagName, bool onlyDisplayedData);
        double GetPenMax(string tagName, bool onlyDisplayedData);
        double GetPenAvg(string tagName, bool onlyDisplayedData);
        double GetPenCount(string tagName, bool onlyDisplayedData);
        string GetPenDescription(string tagName);
        int GetPenLineStyle(string tagName);
        double GetPenThickness(string tagName);
        string GetPenColor(string tagName);
        bool GetPenInterpolated(string tagName);
        double GetPenMin(string tagName);
        double GetPenMax(string tagName);
        int GetPenMarker(string tagName);
        bool GetPenShowLegend(string tagName);
    }
}
