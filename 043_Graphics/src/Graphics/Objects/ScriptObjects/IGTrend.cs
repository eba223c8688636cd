using System;
using System.Drawing;
using Color = System.Windows.Media.Color;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a trend; pens are found by tag name, so one tag has at most one pen through
    /// these calls.
    /// </summary>
    public interface IGTrend : IAbstractGObject
    {
        void Pause();
        void Play();
        void PlayNow();

        void AddPen(string tagName, string description);
        void AddPen(string tagName, string description, bool showSpc);
        /// <summary>
        /// spcDevSigma is the sigma multiplier for the deviation band, e.g. 3 for three sigma.
        /// </summary>
        void AddPen(string tagName, string description, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma);

        void AddPen(string tagName, string description, string penColor);
        void AddPen(string tagName, string description, string penColor, bool showSpc);
        void AddPen(string tagName, string description, string penColor, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma);

        /// <summary>
        /// lineStyle and marker are given as integers; penColor is given as a color string.
        /// </summary>
        void AddPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol, int marker, bool showLegend);
        void AddPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol, int marker, bool showLegend, bool showSpc);
        void AddPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol, int marker, bool showLegend, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma);

        void SetPenDescription(string tagName, string description);

        void SetPenLineStyle(string tagName, int lineStyle);

        void SetPenThickness(string tagName, double thickness);

        void SetPenColor(string tagName, string penColor);

        void SetPenInterpolated(string tagName, bool interpol);

        void SetPenMin(string tagName, double min);

        void SetPenMax(string tagName, double max);

        void SetPenMarker(string tagName, int marker);

        void SetPenShowLegend(string tagName, bool showLegend);

        bool HasPenSPCMin(string tagName);

        bool HasPenSPCMax(string tagName);

        bool HasPenSPCAvg(string tagName);

        bool HasPenSPCDev(string tagName);

        int GetPenSPCDevSigma(string tagName);

        double GetPenSPCMin(string tagName);

        double GetPenSPCMax(string tagName);

        double GetPenSPCAvg(string tagName);

        double GetPenSPCDev(string tagName);
        /// <summary>
        /// The positive and negative limits of the deviation band around the average.
        /// </summary>
        double GetPenSPCDevPositive(string tagName);
        double GetPenSPCDevNegative(string tagName);

        /// <summary>
        /// Applies to every pen, while SetPenSPC applies to one pen only.
        /// </summary>
        void SetSPC(bool showSPC);

        void SetSPC(bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma);

        void SetPenSPC(string tagName, bool showSPC);

        void SetPenSPC(string tagName, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma);

        /// <summary>
        /// Hides or shows the pen without removing it.
        /// </summary>
        void HidePen(string tagName, bool isHide);

        void RemovePen(string tagName);
        void RemoveAllPens();

        void UpdateStartDate(DateTime date);

        void UpdateEndDate(DateTime date);

        /// <summary>
        /// The int overload takes a number whose unit is not given here, while the TimeSpan
        /// overload carries its own unit.
        /// </summary>
        void UpdateDuration(int duration);

        void UpdateDuration(TimeSpan duration);

        /// <summary>
        /// Modifies the duration of the trend previous or later based on the current end date.
        /// </summary>
        /// <param name="duration">The new value for the duration</param>
        /// <param name="date">The date of reference to move backward or forward.</param>
        void UpdateDurationEnd(int duration, DateTime date);

        /// <summary>
        /// Modifies the duration of the trend previous or later based on the current end date.
        /// </summary>
        /// <param name="duration">The new value for the duration</param>
        /// <param name="date">The date of reference to move backward or forward.</param>
        void UpdateDurationEnd(TimeSpan duration, DateTime date);

        /// <summary>
        /// Modifies the duration of the trend previous or later based on the current end date.
        /// </summary>
        /// <param name="duration">The new value for the duration</param>
        /// <param name="date">The date of reference to move backward or forward.</param>
        /// <param name="isPreparedPensTag">The tag flag which enables the prepared pens trend</param>
        /// <param name="interval">The amount of days that the trend's requests must have duration</param>
        void UpdateDurationEnd(TimeSpan duration, DateTime date, string isPreparedPensTag, int interval = 2);

        /// <summary>
        /// Show Single scale, joining all trends values in the same axis.
        /// </summary>
        void ShowSingleScale();

        /// <summary>
        /// Show All axis with configured with its own axis.
        /// </summary>
        void ShowMultipleScales();

        /// <summary>
        /// Value of the pen under the cursor.
        /// </summary>
        double GetCursorValue(string tagName);
    }
}
