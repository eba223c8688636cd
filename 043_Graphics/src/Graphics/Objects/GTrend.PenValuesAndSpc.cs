using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Microsoft.Research.DynamicDataDisplay;
using ConfigSuite.Internationalization;

namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {

		#region Pen values

		/// <summary>
		/// Stores a property value for the pen with the given tag, if the pen is known
		/// </summary>
		/// <param name="tagName"></param>
		/// <param name="propertyName"></param>
		/// <param name="dataValue"></param>
		private void StorePenValue(string tagName, string propertyName, object dataValue)
		{
			if (_previousSkinOptions == null)
				return;

			// pen -> property-value
			Dictionary<IPena, Dictionary<string, string>> thresholds = _previousSkinOptions;

			// The lock is taken on the shared dictionary itself, so other code touching the same
			// map must lock on this instance to stay consistent.
			lock (thresholds)
			{
				// Only the first pen with an exactly matching tag is updated; this lookup is
				// case-sensitive, unlike SetPenSPC.
				var pen = _previousSkinOptions.Keys.FirstOrDefault(p => p.Tag == tagName);
				if (pen != null)
				{
					var penParameters = _previousSkinOptions[pen];
					// A dictionary created for a null entry is never stored back into the map, so
					// the value written below is kept only when the pen already has a parameter
					// dictionary.
					if (penParameters == null)
						penParameters = new Dictionary<string, string>();

					// An existing property is overwritten rather than added, which keeps Add from
					// failing on a duplicate key.
					if (penParameters.ContainsKey(propertyName))
					{
						// dataValue must not be null, since ToString is called on it.
						penParameters[propertyName] = dataValue.ToString();
						return;
					}

					penParameters.Add(propertyName, dataValue.ToString());
				}
			}
		}

		#endregion

        #region SPC-Methoden

		/// <summary>
		/// Setzt die Sichtbarkeit der SPC-Werte bei allen Stiften
		/// </summary>
		/// <param name="showSpcMin"></param>
		/// <param name="showSpcMax"></param>
		/// <param name="showSpcAvg"></param>
		/// <param name="showSpcDev"></param>
		public void SetAllPensSPC(bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
		{
			// The pens are copied into a new list so ApplySpcSettings iterates a snapshot rather
			// than the trend object's own collection.
			List<IPena> allPens = new List<IPena>(suiteTrend.trendObject.Penas);
			ApplySpcSettings(allPens, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
		}


		/// <summary>
		/// Setzt die Sichtbarkeit der SPC-Werte für einen bestimmten Stift
		/// </summary>
		/// <param name="tagName"></param>
		/// <param name="showSpcMin"></param>
		/// <param name="showSpcMax"></param>
		/// <param name="showSpcAvg"></param>
		/// <param name="showSpcDev"></param>
		public void SetPenSPC(string tagName, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
		{
			// A null or empty tag name changes no pen.
			if (string.IsNullOrEmpty(tagName))
				return;

			List<IPena> _pens = new List<IPena>();

			foreach (Pena pen in suiteTrend.trendObject.Penas)
			{
				// Tag names are compared without regard to case, so every pen whose tag matches is
				// updated, including duplicates.
				if (pen.Tag.ToUpper().Equals(tagName.ToUpper()))
				{
					_pens.Add(pen);
				}
			}

			ApplySpcSettings(_pens, showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma);
		}


		/// <summary>
		/// Setzt die Sichtbarkeit der SPC-Werte für mehrer Stifte
		/// </summary>
		/// <param name="pens"></param>
		/// <param name="showSpcMin"></param>
		/// <param name="showSpcMax"></param>
		/// <param name="showSpcAvg"></param>
		/// <param name="showSpcDev"></param>
		private void ApplySpcSettings(List<IPena> pens, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
        {
			// Each entry is cast to Pena here, so every pen in the list must be a Pena and not
			// just an IPena.
			foreach (Pena pen in pens)
			{
				pen.SPC_Min = showSpcMin;
				pen.SPC_Max = showSpcMax;
				pen.SPC_Average = showSpcAvg;
				pen.SPC_StandardDeviation = showSpcDev;
				// The stored sigma index is zero-based while callers pass a one-based sigma, so a
				// spcDevSigma of 1 stores 0 and 3 stores 2; a spcDevSigma of 0 stores -1.
				pen.Spc_StandardDeviationSigmaIndex = spcDevSigma - 1;

				// The pen flags are set before the trend object is asked to add or remove each
				// line, so the pen state already matches when SetUnsetSpcPen runs.
				suiteTrend.trendObject.SetUnsetSpcPen(pen, showSpcMin, "Min");
				suiteTrend.trendObject.SetUnsetSpcPen(pen, showSpcMax, "Max");
				suiteTrend.trendObject.SetUnsetSpcPen(pen, showSpcAvg, "Average");
				// Both deviation bands follow the single showSpcDev flag, so the positive and
				// negative lines are always switched together.
				suiteTrend.trendObject.SetUnsetSpcPen(pen, showSpcDev, "StandardDeviationPositive");
				suiteTrend.trendObject.SetUnsetSpcPen(pen, showSpcDev, "StandardDeviationNegative");
			}
		}


		/// <summary>
		/// Gibt TRUE zurück wenn der SPC-Min Wert am aktuellen Stift sichtbar ist
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public bool HasPenSPCMin(string tagName)
		{
			Pena pen = this.FindPen(tagName);

			if (pen != null)
			{
				return pen.SPC_Min;
			}
			return false;
		}


		/// <summary>
		/// Gibt TRUE zurück wenn der SPC-Max Wert am aktuellen Stift sichtbar ist
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public bool HasPenSPCMax(string tagName)
		{
			Pena pen = this.FindPen(tagName);

			if (pen != null)
			{
				return pen.SPC_Max;
			}
			return false;
		}


		/// <summary>
		/// Gibt TRUE zurück wenn der SPC-Avg Wert am aktuellen Stift sichtbar ist
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public bool HasPenSPCAvg(string tagName)
		{
			Pena pen = this.FindPen(tagName);

			if (pen != null)
			{
				return pen.SPC_Average;
			}
			return false;
		}


		/// <summary>
		/// Gibt TRUE zurück wenn der SPC-Dev Wert am aktuellen Stift sichtbar ist
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public bool HasPenSPCDev(string tagName)
		{
			Pena pen = this.FindPen(tagName);

			if (pen != null)
			{
				return pen.SPC_StandardDeviation;
			}
			return false;
		}

		/// <summary>
		/// Returns the properly associated Sigma index for the current pen.
		/// If the SPC_StandardDeviation is false, or the pen cannot be found, -1 will be returned
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public int GetPenSPCDevSigma(string tagName)
		{
			Pena pen = this.FindPen(tagName);

			if (pen != null)
			{
				// The sigma is reported only while the deviation lines are shown; otherwise -1
				// marks it as unavailable.
				if (pen.SPC_StandardDeviation == true)
				{
					return pen.Spc_StandardDeviationSigma;
				}
			}

			return -1;
		}
		
		/// <summary>
		/// Zeile zum SPC-Wert Min am aktuellen Stift
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public double GetPenSPCMin(string tagName)
		{
			string log;
			Pena pen = this.FindPen(tagName);
			if (pen == null)
			{
				// A missing pen and a switched-off line both log the same not-configured warning
				// and return 0, so callers cannot tell a real value of 0 from an unconfigured
				// line.
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_Min);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			if (pen.SPC_Min == false)
			{
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_Min);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			return pen.SpcMinValue;
		}

		/// <summary>
		/// Zeile zum SPC-Wert Max am aktuellen Stift
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public double GetPenSPCMax(string tagName)
		{
			string log;
			Pena pen = this.FindPen(tagName);
			if (pen == null)
			{
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_Max);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			if (pen.SPC_Max == false)
			{
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_Max);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			return pen.SpcMaxValue;
		}

		/// <summary>
		/// Zeile zum SPC-Wert Average am aktuellen Stift
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public double GetPenSPCAvg(string tagName)
		{
			string log;
			Pena pen = this.FindPen(tagName);
			if (pen == null)
			{
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_Average);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			if (pen.SPC_Average == false)
			{
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_Average);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			return pen.SpcAvgValue;
		}

		/// <summary>
		/// Zeile zum SPC-Wert Deviation am aktuellen Stift
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public double GetPenSPCDev(string tagName)
		{
			string log;
			Pena pen = this.FindPen(tagName);
			if (pen == null)
			{
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_StandardDeviation);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			if (pen.SPC_StandardDeviation == false)
			{
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_StandardDeviation);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			return pen.SpcDevValue;
		}

		/// <summary>
		/// Zeile zum SPC-Wert Deviation am aktuellen Stift
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public double GetPenSPCDevPositive(string tagName)
		{
			string log;
			Pena pen = this.FindPen(tagName);
			if (pen == null)
			{
				// The positive band is gated by the shared standard deviation flag, as both bands
				// are enabled together.
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_StandardDeviation);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			if (pen.SPC_StandardDeviation == false)
			{
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_StandardDeviation);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			return pen.SpcDevPosValue;
		}

		/// <summary>
		/// Zeile zum SPC-Wert Deviation am aktuellen Stift
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		public double GetPenSPCDevNegative(string tagName)
		{
			string log;
			Pena pen = this.FindPen(tagName);
			if (pen == null)
			{
				// The negative band is gated by the same standard deviation flag as the positive
				// band.
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_StandardDeviation);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			if (pen.SPC_StandardDeviation == false)
			{
				log = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_StandardDeviation);
				RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, log);
				return 0;
			}

			return pen.SpcDevNegValue;
		}

		#endregion
    }
}
