/*
 * Applies a trend's saved per-pen options and any pending date range once the trend control has
 * loaded, then starts its update thread. OnTrendLoaded first initializes every pen stored in
 * _previousSkinOptions and then replays each pen's stored key/value settings onto
 * suiteTrend.trendObject. If any date, duration or date tag is set, ApplyDateSettings is queued on
 * the dispatcher while WaitingTagChanges is true. ApplyDateSettings then uses those values once,
 * clears them and sets WaitingTagChanges back to false.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Microsoft.Research.DynamicDataDisplay;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Graphics.Objects
{
	public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
	{
		/// <summary>
		/// Runs once: the handler removes itself from suiteTrend.Loaded at the end.
		/// </summary>
		private void OnTrendLoaded(object sender, RoutedEventArgs e)
		{
			UpdateLanguageChanged();
			if (_previousSkinOptions != null)
			{
				// The null check is repeated after taking the lock so the dictionary is read only
				// while it is held.
				lock (_previousSkinOptions)
				{
					if (_previousSkinOptions != null && _previousSkinOptions.Count > 0)
					{
						// Every pen is initialized before any stored property is applied to it.
						foreach (IPena pen in _previousSkinOptions.Keys)
						{
							InitializePenDynamically((Pena)pen);
						}
						foreach (KeyValuePair<IPena, Dictionary<string, string>> pair in _previousSkinOptions)
						{
							IPena penKey = pair.Key;
							foreach (KeyValuePair<string, string> prop in pair.Value)
							{
								string key = prop.Key;
								if (key == null)
								{
									continue;
								}
								// Each key is narrowed by its length and one character, then
								// compared in full, so an unknown key is skipped. For example,
								// "marker" has length 6 and starts with 'm', so its value goes
								// through int.Parse into Marker.
								switch (key.Length)
								{
								case 3:
									switch (key[1])
									{
									case 'a':
										if (key == "max")
										{
											// double.Parse and int.Parse throw on text that is not
											// a number in the current culture.
											suiteTrend.trendObject.Max(penKey, double.Parse(prop.Value));
										}
										continue;
									case 'i':
										if (key == "min")
										{
											suiteTrend.trendObject.Min(penKey, double.Parse(prop.Value));
										}
										continue;
									default:
										continue;
									}
								case 6:
									switch (key[0])
									{
									case 'i':
										if (key == "isHide")
										{
											// A flag is set only when the value reads "true" in
											// any letter case; any other text clears it.
											suiteTrend.trendObject.HidePen(penKey, prop.Value.ToUpper() == "TRUE");
										}
										continue;
									case 'm':
										if (key == "marker")
										{
											suiteTrend.trendObject.Marker(penKey, int.Parse(prop.Value));
										}
										continue;
									default:
										continue;
									}
								case 8:
									switch (key[0])
									{
									case 'i':
										if (key == "interpol")
										{
											suiteTrend.trendObject.Interpolated(penKey, prop.Value.ToUpper() == "TRUE");
										}
										continue;
									case 'p':
										// PenColor returns false for a color it rejects, and a
										// warning naming the pen's tag is logged.
										if (key == "penColor" && !suiteTrend.trendObject.PenColor(penKey, prop.Value))
										{
											RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.History, string.Format(StringTable.Trend_InvalidParameter, StringTable.Trend_PenColorParameter, penKey.Tag));
										}
										continue;
									default:
										continue;
									}
								case 9:
									switch (key[0])
									{
									case 'l':
										if (key == "lineStyle")
										{
											suiteTrend.trendObject.LineStyle(penKey, int.Parse(prop.Value));
										}
										continue;
									case 't':
										if (key == "thickness")
										{
											suiteTrend.trendObject.Thickness(penKey, double.Parse(prop.Value));
										}
										continue;
									default:
										continue;
									}
								case 10:
									if (key == "showLegend")
									{
										suiteTrend.trendObject.ShowLegend(penKey, prop.Value.ToUpper() == "TRUE");
									}
									continue;
								case 11:
									if (key == "description")
									{
										suiteTrend.trendObject.Description(penKey, prop.Value);
									}
									continue;
								default:
									continue;
								}
							}
							// A pen is marked initialized only after all of its stored properties
							// have been applied.
							penKey.Initialized = true;
						}
						// Clearing the dictionary stops these options from being applied a second
						// time.
						_previousSkinOptions.Clear();
					}
				}
			}
			if (initialDate.HasValue || endDate.HasValue || duration.HasValue || initialDateTag != null || endDateTag != null)
			{
				suiteTrend.trendObject.WaitingTagChanges = true;
				// BeginInvoke only queues ApplyDateSettings, so the dates are applied after this
				// handler and the update thread start.
				System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(ApplyDateSettings);
			}
			StartUpdateThread();
			suiteTrend.Loaded -= OnTrendLoaded;
		}

		private void ReleaseResources()
		{
			SynchronizeTagDates();
		}

		private void ApplyDateSettings()
		{
			// An explicit date takes precedence over the matching tag's current value.
			if (initialDate.HasValue)
			{
				UpdateInitialDate(initialDate.Value);
			}
			else
			{
				if (initialDateTag != null)
				{
					UpdateInitialDate(initialDateTag.ValueDateTime);
				}
			}
			if (endDate.HasValue)
			{
				UpdateEndDate(endDate.Value);
			}
			else
			{
				if (endDateTag != null)
				{
					UpdateEndDate(endDateTag.ValueDateTime);
				}
			}
			if (duration.HasValue)
			{
				UpdateDuration(duration.Value);
			}
			// The pending values are used once.
			initialDate = null;
			endDate = null;
			duration = null;
			suiteTrend.trendObject.WaitingTagChanges = false;
		}
	}
}
