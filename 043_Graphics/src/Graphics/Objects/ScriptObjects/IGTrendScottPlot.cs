using System;
using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a ScottPlot trend: its pens, time window, scales and cursor.
    /// </summary>
    public interface IGTrendScottPlot : IAbstractGObject
    {
        void Pause();
        void Play();
        void PlayNow();
        void AddPen(string tagName, string description);
        void AddPen(string tagName, string description, bool showSpc);
        void AddPen(string tagName, string description, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma);
        void AddPen(string tagName, string description, string penColor);
        void AddPen(string tagName, string description, string penColor, bool showSpc);
        void AddPen(string tagName, string description, string penColor, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma);
        void AddPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol, int marker, bool showLegend);
        void AddPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol, int marker, bool showLegend, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma);
        void AddPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol, int marker, bool showLegend, bool showSpc);
        void RemovePen(string tagName);
        void RemoveAllPens();
        void HidePen(string tagName, bool isHide);
        void SetPenDescription(string tagName, string description);
        void SetPenLineStyle(string tagName, int lineStyle);
        void SetPenThickness(string tagName, double thickness);
        void SetPenColor(string tagName, string penColor);
        void SetPenInterpolated(string tagName, bool interpol);
        void SetPenMin(string tagName, double min);
        void SetPenMax(string tagName, double max);
        void SetPenMarker(string tagName, int marker);
        void SetPenShowLegend(string tagName, bool showLegend);
        void UpdateStartDate(DateTime date);
        void UpdateEndDate(DateTime date);
        void UpdateDuration(TimeSpan duration);
        void UpdateDuration(int duration);
        void UpdateDurationEnd(int duration, DateTime date);
        void UpdateDurationEnd(TimeSpan duration, DateTime date);
        double GetSecondsDuration();
        TimeSpan GetTimeSpanDuration();
        DateTime GetStartDateTime();
        DateTime GetEndDateTime();
        void ShowSingleScale();
        void ShowMultipleScales();
        double GetCursorValue(string tagName);
        DateTime GetCursorDateTime();
        bool HasPenSPCMin(string tagName);
        bool HasPenSPCMax(string tagName);
        bool HasPenSPCAvg(string tagName);
        bool HasPenSPCDev(string tagName);
        int GetPenSPCDevSigma(string tagName);
        double GetPenSPCMin(string tagName);
        double GetPenSPCMax(string tagName);
        double GetPenSPCAvg(string tagName);
        double GetPenSPCDev(string tagName);
        double GetPenSPCDevPositive(string tagName);
        double GetPenSPCDevNegative(string tagName);
        void SetSPC(bool showSPC);
        void SetSPC(bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma);
        void SetPenSPC(string tagName, bool showSPC);
        void SetPenSPC(string tagName, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma);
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
