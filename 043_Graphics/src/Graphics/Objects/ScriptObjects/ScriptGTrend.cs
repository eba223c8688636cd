using ConfigSuite.Internationalization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using Kernel.Helpers;
using Kernel.Messages;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script access to a GTrend graphic object
    /// </summary>
    public class ScriptGTrend : ScriptAbstracGObject, IGTrend
	{
        /// <summary>
        /// Insance of the active GTrend
        /// </summary>
        private GTrend gTrend;

        /// <summary>
        /// Script GTrend constructor
        /// </summary>
        /// <param name="gObject">GTrend graphic object</param>
        public ScriptGTrend(GTrend gObject) : base(gObject)
        {
            // The same instance is also handed to the base class. This typed reference gives
            // access to the trend-specific members without a cast.
            gTrend = gObject;
        }

        /// <summary>
        /// Pauses the trend.
        /// </summary>
        public void Pause()
        {
            gTrend.Pause();
        }

        /// <summary>
        /// Plays this trend.
        /// </summary>
        public void Play()
        {
            gTrend.Play();
        }

        /// <summary>
        /// Plays the trend immediately, even though the trend can no longer be played, as it was initially paused
        /// </summary>
        public void PlayNow()
        {
            // Unlike Play, this call exists to start the trend even when it was set up paused.
            gTrend.PlayNow();
        }

        /// <summary>
        /// Adds a pen on the trend
        /// </summary>
        /// <param name="tagName">String tag</param>
        /// <param name="description">String description</param>
        public void AddPen(string tagName, string description)
        {
            // The defaults shared by the short AddPen overloads are line style 0, thickness 1,
            // interpolation on, marker 0, legend shown, all SPC lines off and sigma 2.
            gTrend.AddPen(tagName, description, 0, 1, "Black", true, 0, true, false, false, false, false, 2);
        }

        /// <summary>
        /// Adds a pen on the trend
        /// </summary>
		/// <param name="tagName">String tag</param>
		/// <param name="description">String description</param>
		/// <param name="showSpc">Bool show SPC</param>
        public void AddPen(string tagName, string description, bool showSpc)
        {
            // The single SPC flag switches the min, max, average and deviation lines together. The
            // sigma stays at the default of 2.
            gTrend.AddPen(tagName, description, 0, 1, "Black", true, 0, true, showSpc, showSpc, showSpc, showSpc, 2);
        }

        /// <summary>
        /// Adds a pen on the trend
        /// </summary>
		/// <param name="tagName">String tag</param>
		/// <param name="description">String description</param>
		/// <param name="showSpcMin">Bool show SPC Min</param>
		/// <param name="showSpcMax">Bool show SPC Max</param>
		/// <param name="showSpcAvg">Bool show SPC Avg</param>
		/// <param name="showSpcDev">Bool show SPC Dev</param>
		/// <param name="spcDevSigma">Sigma deviation</param>
        public void AddPen(string tagName, string description, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            // The sigma reaches the trend as given, without the 1 to 3 check that SetPenSPC
            // applies.
            gTrend.AddPen(tagName, description, 0, 1, "Black", true, 0, true, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }

        /// <summary>
        /// Adds a pen on the trend
        /// </summary>
        /// <param name="tagName">String tag</param>
        /// <param name="description">String description</param>
        /// <param name="penColor">String penColor</param>
        public void AddPen(string tagName, string description, string penColor)
        {
            // The color string goes straight to the trend, so parsing it and handling unknown
            // names happens there.
            gTrend.AddPen(tagName, description, 0, 1, penColor, true, 0, true, false, false, false, false, 2);
        }

        /// <summary>
        /// Adds a pen on the trend
        /// </summary>
        /// <param name="tagName">String tag</param>
        /// <param name="description">String description</param>
        /// <param name="penColor">String penColor</param>
        /// <param name="showSpc">Bool show SPC</param>
        public void AddPen(string tagName, string description, string penColor, bool showSpc)
        {
            // The same single-flag SPC behaviour as the tag-and-description overload, plus a
            // caller-chosen color.
            gTrend.AddPen(tagName, description, 0, 1, penColor, true, 0, true, showSpc, showSpc, showSpc, showSpc, 2);
        }

        /// <summary>
        /// Adds a pen on the trend
        /// </summary>
        /// <param name="tagName">String tag</param>
        /// <param name="description">String description</param>
        /// <param name="penColor">String penColor</param>
        /// <param name="showSpcMin">Bool show SPC Min</param>
        /// <param name="showSpcMax">Bool show SPC Max</param>
        /// <param name="showSpcAvg">Bool show SPC Avg</param>
        /// <param name="showSpcDev">Bool show SPC Dev</param>
        /// <param name="spcDevSigma">Sigma deviation</param>
        public void AddPen(string tagName, string description, string penColor, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            // The sigma is passed unchecked here as well, so a value outside 1 to 3 is not
            // corrected the way SetPenSPC corrects it.
            gTrend.AddPen(tagName, description, 0, 1, penColor, true, 0, true, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }

        /// <summary>
        /// Adds a pen on the trend
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="description">Legend description</param>
        /// <param name="lineStyle">Line style</param>
        /// <param name="thickness">Line thickness</param>
        /// <param name="penColor">Pen color</param>
        /// <param name="interpol">True if interpolate, false otherwise</param>
        /// <param name="marker">Type marker on point collection</param>
        /// <param name="showLegend">Legend Enabled/Disabled</param>
        public void AddPen(string tagName, string description, int lineStyle, double thickness,
            string penColor, bool interpol, int marker, bool showLegend)
        {
            // The style and marker go through without the range checks that SetPenLineStyle and
            // SetPenMarker apply to later changes.
            gTrend.AddPen(tagName, description, lineStyle, thickness, penColor, interpol, marker, showLegend, false, false, false, false, 2);
        }

        /// <summary>
        /// Adds a pen on the trend
        /// </summary>
		/// <param name="tagName">Pen tag name</param>
		/// <param name="description">Legend description</param>
		/// <param name="lineStyle">Line style</param>
		/// <param name="thickness">Line thickness</param>
		/// <param name="penColor">Pen color</param>
		/// <param name="interpol">True if interpolate, false otherwise</param>
		/// <param name="marker">Type marker on point collection</param>
		/// <param name="showLegend">Legend Enabled/Disabled</param>
		/// <param name="showSpcMin">Bool show SPC Min</param>
		/// <param name="showSpcMax">Bool show SPC Max</param>
		/// <param name="showSpcAvg">Bool show SPC Avg</param>
		/// <param name="showSpcDev">Bool show SPC Dev</param>
		/// <param name="spcDevSigma">Sigma deviation</param>
        public void AddPen(string tagName, string description, int lineStyle, double thickness,
            string penColor, bool interpol, int marker, bool showLegend, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            // Every argument is forwarded as given. None of the style, marker or sigma checks
            // found in the setters are applied when a pen is added.
            gTrend.AddPen(tagName, description, lineStyle, thickness, penColor, interpol, marker, showLegend, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }

        /// <summary>
        /// Adds a pen on the trend
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="description">Legend description</param>
        /// <param name="lineStyle">Line style</param>
        /// <param name="thickness">Line thickness</param>
        /// <param name="penColor">Pen color</param>
        /// <param name="interpol">True if interpolate, false otherwise</param>
        /// <param name="marker">Type marker on point collection</param>
        /// <param name="showLegend">Legend Enabled/Disabled</param>
        /// <param name="showSpc">Bool show SPC</param>
        public void AddPen(string tagName, string description, int lineStyle, double thickness,
            string penColor, bool interpol, int marker, bool showLegend, bool showSpc)
        {
            // The single SPC flag covers all four lines, and the sigma is fixed at 2.
            gTrend.AddPen(tagName, description, lineStyle, thickness, penColor, interpol, marker, showLegend, showSpc, showSpc, showSpc, showSpc, 2);
        }

        /// <summary>
        /// Sets the description of the pin with a given tag
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="description">Legend description</param>
        public void SetPenDescription(string tagName, string description)
        {
            // The script-facing setters keep their own names and forward each call to the matching
            // SetPena method on the trend.
            gTrend.SetPenaDescription(tagName, description);
        }

        /// <summary>
        /// Sets the line style of the pen with a given tag
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="lineStyle">Line style</param>
        public void SetPenLineStyle(string tagName, int lineStyle)
        {
            // Only line styles 0 to 4 are accepted. An out-of-range value is logged as an error
            // and the pen is left unchanged, so the script keeps running.
            if (lineStyle < 0 || lineStyle > 4)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, 
                    string.Format(StringTable.Trend_InvalidParameter, StringTable.Trend_LineStyleParameter, tagName));
                return;
            }
            gTrend.SetPenaLineStyle(tagName, lineStyle);
        }

        /// <summary>
        /// Sets the line thickness of the pen with a given tag
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="thickness">Line thickness</param>
        public void SetPenThickness(string tagName, double thickness)
        {
            // The thickness is not range-checked here, unlike the line style and marker.
            gTrend.SetPenaThickness(tagName, thickness);
        }

        /// <summary>
        /// Sets the color of the pen with a given tag
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="penColor">Pen color</param>
        public void SetPenColor(string tagName, string penColor)
        {
            // The color string is not validated here. Interpreting it is left to the trend.
            gTrend.SetPenaPenColor(tagName, penColor);
        }

        /// <summary>
        /// Sets the interpolate of the pen with a given tag
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="interpol">True if interpolate, false otherwise</param>
        public void SetPenInterpolated(string tagName, bool interpol)
        {
            gTrend.SetPenaInterpolated(tagName, interpol);
        }

        /// <summary>
        /// Sets the min value of the pen with a given tag
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="min">Min value</param>
        public void SetPenMin(string tagName, double min)
        {
            // The min value is forwarded without being compared to the pen's max, so keeping min
            // and max consistent is up to the caller or the trend.
            gTrend.SetPenaMin(tagName, min);
        }

        /// <summary>
        /// Sets the max value of the pen with a given tag
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="max">Max value</param>
        public void SetPenMax(string tagName, double max)
        {
            // The max value is forwarded without being compared to the pen's min.
            gTrend.SetPenaMax(tagName, max);
        }

        /// <summary>
        /// Sets the type of marker of the pen with a given tag
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="marker">Type marker on point collection</param>
        public void SetPenMarker(string tagName, int marker)
        {
            // Only markers 0 to 2 are accepted. An out-of-range value is logged and ignored,
            // leaving the pen's current marker in place.
            if (marker < 0 || marker > 2)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                    string.Format(StringTable.Trend_InvalidParameter, StringTable.Trend_MarkerParameter, tagName));
                return;
            }
            gTrend.SetPenaMarker(tagName, marker);
        }

        /// <summary>
        /// Sets the  showing legend of the pen with a given tag
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="showLegend">Legend Enabled/Disabled</param>
        public void SetPenShowLegend(string tagName, bool showLegend)
        {
            gTrend.SetPenaShowLegend(tagName, showLegend);
        }

        /// <summary>
        /// Sets if SPC is active for a pin with a given tag
        /// </summary>
        /// <param name="tagName">Pen tag name</param>
        /// <param name="showSPC">Show SPC Enabled/Disabled</param>
        public void SetPenSPC(string tagName, bool showSPC)
        {
            // One flag drives all four SPC lines together, and the deviation sigma is reset to the
            // default of 2, replacing any sigma set earlier for this pen.
            gTrend.SetPenSPC(tagName, showSPC, showSPC, showSPC, showSPC, 2);
        }

        /// <summary>
        /// Indicates if the pen must display the line of the minimum SPC line.
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        public bool HasPenSPCMin(string tagName)
        {
            return gTrend.HasPenSPCMin(tagName);
        }

        /// <summary>
        /// Indicates if the pen must display the line of the maximum SPC line.
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        public bool HasPenSPCMax(string tagName)
        {
            return gTrend.HasPenSPCMax(tagName);
        }
        
        /// <summary>
        /// Indicates if the pen must display the line of the average SPC line.
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        public bool HasPenSPCAvg(string tagName)
        {
            return gTrend.HasPenSPCAvg(tagName);
        }

        /// <summary>
        /// Indicates if the pen must display the line of the SPC deviation line.
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        public bool HasPenSPCDev(string tagName)
        {
            return gTrend.HasPenSPCDev(tagName);
        }

        /// <summary>
        /// Get sigma deviation
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        public int GetPenSPCDevSigma(string tagName)
        {
            // The sigma read back is whatever the trend stores, which after SetPenSPC is always in
            // the range 1 to 3.
            return gTrend.GetPenSPCDevSigma(tagName);
        }

        /// <summary>
        /// Get the minimum SPC value configured.
        /// </summary>
        /// <param name="tagName">Pen name</param>
        /// <returns>Minimum SPC value</returns>
        public double GetPenSPCMin(string tagName)
        {
            return gTrend.GetPenSPCMin(tagName);
        }

        /// <summary>
        /// Get the maximum SPC value configured.
        /// </summary>
        /// <param name="tagName">Pen name</param>
        /// <returns>Maximum SPC value</returns>
        public double GetPenSPCMax(string tagName)
        {
            return gTrend.GetPenSPCMax(tagName);
        }

        /// <summary>
        /// Get the average SPC value configured.
        /// </summary>
        /// <param name="tagName">Pen name</param>
        /// <returns>Average SPC value</returns>
        public double GetPenSPCAvg(string tagName)
        {
            return gTrend.GetPenSPCAvg(tagName);
        }

        /// <summary>
        /// Get the deviation SPC value configured from pen configuration
        /// </summary>
        /// <param name="tagName">Pen name</param>
        /// <returns>SPC deviation value</returns>
        public double GetPenSPCDev(string tagName)
        {
            return gTrend.GetPenSPCDev(tagName);
        }

        /// <summary>
        /// Get the deviation SPC positive value configured from pen configuration
        /// </summary>
        /// <param name="tagName">Pen name</param>
        /// <returns>SPC deviation positive value</returns>
        public double GetPenSPCDevPositive(string tagName)
        {
            return gTrend.GetPenSPCDevPositive(tagName);
        }

        /// <summary>
        /// Get the deviation SPC negative value configured from pen configuration
        /// </summary>
        /// <param name="tagName">Pen name</param>
        /// <returns>SPC deviation negative value</returns>
        public double GetPenSPCDevNegative(string tagName)
        {
            return gTrend.GetPenSPCDevNegative(tagName);
        }

		/// <summary>
		/// Sets the SPC of the pen with a given tag
		/// </summary>
		/// <param name="tagName">Pen tag name</param>
		/// <param name="showSpcMin">Bool show SPC Min</param>
		/// <param name="showSpcMax">Bool show SPC Max</param>
		/// <param name="showSpcAvg">Bool show SPC Avg</param>
		/// <param name="showSpcDev">Bool show SPC Dev</param>
		/// <param name="spcDevSigma">Sigma deviation</param>
	    public void SetPenSPC(string tagName, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
	    {
			// An out-of-range sigma is replaced with the default of 2 instead of rejecting the
			// call, so the min, max and average flags still get applied.
			if (spcDevSigma < 1 || spcDevSigma > 3)
			{
				// The error is logged only when the deviation line is requested. With the
				// deviation line off, the sigma is never drawn, so a bad value is corrected
				// silently.
				if (showSpcDev)
				{
					RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
						string.Format(StringTable.Trend_InvalidParameter, StringTable.Trend_SpcSigmaDeviationParameter, tagName));
				}
				// Valid sigma values are 1, 2 and 3. Anything outside that range becomes 2, the
				// same default the simpler overloads pass. For example, a sigma of 5 is stored as
				// 2.
				spcDevSigma = 2;
			}
            gTrend.SetPenSPC(tagName, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
	    }

        /// <summary>
        /// Sets the SPC of all pens
        /// </summary>
        /// <param name="showSPC">Show SPC Enabled/Disabled</param>
        public void SetSPC(bool showSPC)
        {
            // Unlike the per-pen overload with explicit flags, this passes sigma 2 directly and
            // does no range check of its own.
            gTrend.SetAllPensSPC(showSPC, showSPC, showSPC, showSPC, 2);
        }

		/// <summary>
		/// Sets the SPC of all pens
		/// </summary>
		/// <param name="showSpcMin">Bool show SPC Min</param>
		/// <param name="showSpcMax">Bool show SPC Max</param>
		/// <param name="showSpcAvg">Bool show SPC Avg</param>
		/// <param name="showSpcDev">Bool show SPC Dev</param>
		/// <param name="spcDevSigma">Sigma deviation</param>
		public void SetSPC(bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
            // The sigma goes through unchecked here, unlike SetPenSPC, which clamps it to 1 to 3.
            // Any validation for the all-pens case is left to the trend.
            gTrend.SetAllPensSPC(showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
        }

        /// <summary>
        /// Show/Hide on the decided pen
        /// </summary>
        /// <param name="tagName">The pen's tag name</param>
        /// <param name="isHide">Hide/Show</param>
        public void HidePen(string tagName, bool isHide)
        {
            // One method both hides and shows, depending on the flag. Passing false makes the pen
            // visible again.
            gTrend.HidePen(tagName, isHide);
        }

        /// <summary>
        /// Removes a pen from the trend
        /// </summary>
        /// <param name="tagName">String tag</param>
        public void RemovePen(string tagName)
        {
            // What happens for an unknown tag is decided by the trend, because this wrapper does
            // not check for one.
            gTrend.RemovePen(tagName);
        }

        /// <summary>
        /// Removes all pens from the trend.
        /// </summary>
        public void RemoveAllPens()
        {
            gTrend.RemoveAllPens();
        }

        /// <summary>
        /// Updates the start date.
        /// </summary>
        /// <param name="date">DateTime date</param>
        public void UpdateStartDate(System.DateTime date)
        {
            // The script-facing name is the start date, while the trend calls it the initial date.
            // Both refer to the same value.
            gTrend.UpdateInitialDate(date);
        }

        /// <summary>
        /// Updates the end date
        /// </summary>
        /// <param name="date">DateTime date</param>
        public void UpdateEndDate(System.DateTime date)
        {
            gTrend.UpdateEndDate(date);
        }

        /// <summary>
        /// Updates the duration, in seconds
        /// </summary>
        /// <param name="duration">Duration in seconds</param>
        public void UpdateDuration(int duration)
        {
            // The script supplies whole seconds, for example 3600 becomes a one-hour TimeSpan. A
            // negative value gives a negative TimeSpan, which this wrapper does not reject.
            var durationTimeSpan = System.TimeSpan.FromSeconds(duration);
            gTrend.UpdateDuration(durationTimeSpan);
        }

        /// <summary>
        /// Updates the duration
        /// </summary>
        /// <param name="duration">Duration in TimeSpan format</param>
        public void UpdateDuration(System.TimeSpan duration)
        {
            gTrend.UpdateDuration(duration);
        }

        /// <summary>
        /// Updates the duration and the end date.
        /// </summary>
        /// <param name="duration">Duration in seconds</param>
        /// <param name="date">DateTime end date</param>
        public void UpdateDurationEnd(int duration, System.DateTime date)
        {
            // The seconds are converted the same way as in UpdateDuration. The empty tag string
            // and interval 2 match the defaults of the full overload.
            var durationTimeSpan = System.TimeSpan.FromSeconds(duration);
            // An empty isPreparedPensTag is passed, together with the default interval of 2.
            gTrend.UpdateDurationEnd(durationTimeSpan, date, "", 2);
        }

        /// <summary>
        /// Updates the duration and the end date.
        /// </summary>
        /// <param name="duration">Duration in TimeSpan format</param>
        /// <param name="date">DateTime end date</param>
        public void UpdateDurationEnd(System.TimeSpan duration, System.DateTime date)
        {
            gTrend.UpdateDurationEnd(duration, date, "", 2);
        }

        /// <summary>
        /// Updates the duration and the end date.
        /// </summary>
        /// <param name="duration">Duration in TimeSpan format</param>
        /// <param name="date">DateTime end date</param>
        /// <param name="isPreparedPensTag">Indicates if get pens data from SWTB to append in a .rtd file</param>
        /// <param name="interval">The time interval between collected data points</param>
        public void UpdateDurationEnd(System.TimeSpan duration, System.DateTime date, string isPreparedPensTag, int interval = 2)
        {
            // The interval defaults to 2 when omitted, matching the two shorter overloads, so all
            // three behave the same for an empty tag string.
            gTrend.UpdateDurationEnd(duration, date, isPreparedPensTag, interval);
        }

        /// <summary>
        /// Shows trend with a single scale (all pens will share the same scale).
        /// </summary>
        public void ShowSingleScale()
        {
            // Switches every pen onto one shared scale. ShowMultipleScales switches back to one
            // scale per group.
            gTrend.ShowSingleScale();
        }

        /// <summary>
        /// Shows trend with a single scale for each group (pens that share the same scale are added to the same group).
        /// </summary>
        public void ShowMultipleScales()
        {
            gTrend.ShowMultipleScales();
        }

        /// <summary>
        /// Gets the value of the first intersection in cursor axis for a given pen.
        /// </summary>
        public double GetCursorValue(string tagName)
        {
            // A script can call this at any time. The value returned depends on the trend's
            // current cursor position and the pen with this tag.
            return gTrend.GetCursorValue(tagName);
        }
    }
}
