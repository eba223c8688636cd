/*
 * Wires a brush's dynamic colours and dynamic fill to change notifications and tag events, and
 * builds the fill brush from tag values. SetNotificationChanges hooks handlers onto the dynamic
 * colour collection. ForceSubscribeDynamic and SubscribeDynamicFill turn a configured expression
 * into a tag name: a leading "@" is dropped, a "#" parameter is resolved, and the name is
 * formatted. They then subscribe an engine event to that tag. The event is created only when
 * activating, so a later deactivation passes the same stored event. Outside runtime, both
 * GenerateDynamicFill overloads return BuildDynamicFillBrush; at runtime they compute the gradient
 * from tag or numeric values.
 */
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using WPFHelpers.Controls;

namespace Graphics.Objects.Properties
{
	/// <summary>
	/// Represents a graphic brush
	/// </summary>
	public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
	{
		#region Implementazione IDrawableComponent

		/// <summary>
		/// IsSubscribed is assigned first, so both checks below test the new value; the changing
		/// handlers are registered only when unsubscribing outside runtime.
		/// </summary>
		public void SetNotificationChanges(Boolean subscribed)
		{
			IsSubscribed = subscribed;

			if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
			{
				dynamicColorColumns.RegisterOnPropertyChanging(OnDynamicColorsChanging);
			}

			dynamicColorColumns.RegisterOnCollectionChanged(OnDynamicColorsCollectionChanged);

			foreach (DynamicColorColumns colorColumn in dynamicColorColumns)
			{
				// Entries whose Value is "_default_" get no handlers at all.
				if (colorColumn.Value != "_default_")
				{
					colorColumn.RegisterOnPropertyChanged(OnDynamicColorPropertyChanged);

					if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
					{
						colorColumn.RegisterOnPropertyChanging(OnDynamicColorPropertyChanging);
					}
				}
			}
		}

		#endregion Implementazione IDrawableComponent

		#region Tags

		public void ForceSubscribeDynamic(IEngine e, Boolean activate, IEventHandler handler, GDocument gDocument, IDocumentLogic CompiledObject)
		{
			string fillTagName;

			if (_isDynamic)
			{
				if (_expression != null)
				{
					if (!String.IsNullOrEmpty(_expression.Expression))
					{
						fillTagName = _expression.Expression;

						// "@" is stripped before the "#" test, so "@#name" is still resolved as a
						// parameter.
						if (fillTagName.StartsWith("@"))
						{
							// espressione di tag
							fillTagName = fillTagName.Substring(1);
						}

						if (fillTagName.StartsWith("#"))
						{
							// parametro
							fillTagName = GetScreenTagName(fillTagName, gDocument, CompiledObject);
						}

						fillTagName = TagKey.FormatTagName(fillTagName);

						ITagProperty fillTag = ViewerTagManager.GetTagProperty(fillTagName, 0, true);

						// An unknown tag returns without touching changingEvent, so nothing is
						// subscribed or released.
						if (fillTag == null)
							return;

						if (activate)
						{
							changingEvent = e.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
							changingEvent.Aux = fillTagName;
						}

						// On deactivation this reuses the changingEvent created by the earlier
						// activation; Info and Handler are overwritten on every call.
						changingEvent.Info = fillTag;
						changingEvent.Handler = handler;

						fillTag.Subscribe(changingEvent, activate, false);
					}
				}
			}
		}

		public void SubscribeDynamicFill(IEngine e, Boolean activate, IEventHandler handler, GDocument gDocument, IDocumentLogic CompiledObject)
		{
			string fillTagName;

			if (_isFillDynamic)
			{

				if (!String.IsNullOrEmpty(dynamicFillTag))
				{
					fillTagName = dynamicFillTag;

					if (fillTagName.StartsWith("@"))
					{
						// espressione di tag
						fillTagName = fillTagName.Substring(1);
					}

					if (fillTagName.StartsWith("#"))
					{
						// parametro
						fillTagName = GetScreenTagName(fillTagName, gDocument, CompiledObject);
					}

					fillTagName = TagKey.FormatTagName(fillTagName);

					// Deactivation uses the name stored at activation, so the unsubscribe hits the
					// tag that was subscribed even if dynamicFillTag has changed since.
					if (activate)
						dynamicFillTooltip = fillTagName;
					else
						fillTagName = dynamicFillTooltip;

					ITagProperty fillTag = ViewerTagManager.GetTagProperty(fillTagName, 0, true);

					if (fillTag == null)
						return;

					// Only activation creates and fills the event; deactivation passes the event
					// stored earlier.
					if (activate)
					{
						_trackFillExpressionEvent = e.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
						_trackFillExpressionEvent.Aux = fillTagName;
						_trackFillExpressionEvent.Info = fillTag;
						_trackFillExpressionEvent.Handler = handler;
					}

					fillTag.Subscribe(_trackFillExpressionEvent, activate, false);
				}
			}
		}

		public Brush GenerateDynamicFill()
		{
			if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
				return BuildDynamicFillBrush();

			string fillTagName;

			fillTagName = dynamicFillTag;

			if (string.IsNullOrEmpty(fillTagName))
				return new LinearGradientBrush();

			// Unlike the subscribe methods, this strips one leading "@" or "#" and does no
			// parameter resolution.
			if (fillTagName.StartsWith("@") || fillTagName.StartsWith("#"))
			{
				fillTagName = fillTagName.Substring(1);
			}

			fillTagName = TagKey.FormatTagName(fillTagName);

			ITagProperty tagValue = ViewerTagManager.GetTagProperty(ViewerTagManager.GetPropertyFromName(fillTagName + ".Value"), false);
			ITagProperty tagMinValue = ViewerTagManager.GetTagProperty(ViewerTagManager.GetPropertyFromName(fillTagName + ".MinValue"), false);
			ITagProperty tagMaxValue = ViewerTagManager.GetTagProperty(ViewerTagManager.GetPropertyFromName(fillTagName + ".MaxValue"), false);

			// If all three tag properties exist, the gradient uses their values. Otherwise the raw
			// dynamicFillTag text is parsed: "40" gives min = max = value = 40. Text that is not
			// numeric yields an empty LinearGradientBrush.
			double minFillValue;
			minFillValue = 0.0;

			// restituisce il riempimento dinamico
			if (tagMinValue != null && tagMaxValue != null && tagValue != null)
				return BuildGradientBrush(tagMinValue.ValueReal, tagMaxValue.ValueReal, tagValue.ValueReal, dynamicFillOrientation, dynamicFillFlip);

			// restituisce il riempimento statico
			if (double.TryParse(dynamicFillTag.Trim(), out minFillValue))
				return BuildGradientBrush(minFillValue, minFillValue, minFillValue, dynamicFillOrientation, dynamicFillFlip);

			return new LinearGradientBrush();
		}

		/// <summary>
		/// Each bound comes first from its tag property, then from the configured text as a number,
		/// then from a default. The defaults are 0 for the value and the minimum, and 100 for the
		/// maximum.
		/// </summary>
		public Brush GenerateDynamicFill(GDocument gDocument, IDocumentLogic compiledObject)
		{
			if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
				return BuildDynamicFillBrush();

			string fillTagName = dynamicFillTag;
			string minValueName = dynamicFillMinValue;
			string maxValueName = dynamicFillMaxValue;

			// cache delle tre variabili di tag
			double minFillValue;
			double maxFillValue;
			double limFillValue;

			// valore di default
			if (string.IsNullOrEmpty(fillTagName) && string.IsNullOrEmpty(minValueName) && string.IsNullOrEmpty(maxValueName))
				return new LinearGradientBrush();

			// Example: fill "35" with min and max left empty gives 35, 0 and 100. These hold
			// unless a tag for "35" supplies values.
			limFillValue = ResolveNumericValue(fillTagName, gDocument, compiledObject, 0.0);
			minFillValue = ResolveNumericValue(minValueName, gDocument, compiledObject, 0.0);
			maxFillValue = ResolveNumericValue(maxValueName, gDocument, compiledObject, 100.0);

			fillTagName = GetTagName(fillTagName, gDocument, compiledObject);

			GetFillTagProperties(fillTagName, gDocument, compiledObject, out ITagProperty fillValueTag, out ITagProperty fillMinTag, out ITagProperty fillMaxTag);

			// A non-null tag property always overrides the number parsed above.
			limFillValue = fillValueTag != null ? fillValueTag.ValueReal : limFillValue;
			minFillValue = fillMinTag != null ? fillMinTag.ValueReal : minFillValue;
			maxFillValue = fillMaxTag != null ? fillMaxTag.ValueReal : maxFillValue;

			// restituisce il riempimento dinamico
			return CreateGradientBrush(minFillValue, maxFillValue, limFillValue, dynamicFillOrientation, dynamicFillFlip);
		}

		/// <summary>
		/// Requests just one property index and returns null when the lookup result is null or
		/// lacks that key.
		/// </summary>
		private ITagProperty GetTagPropertyByArray(string fillTagName, PropArrayNames propName)
		{
			Dictionary<int, ITagProperty> properties = ViewerTagManager.GetTagProperties(fillTagName, new List<byte> { (byte)propName });
			
			return properties?.TryGetValue((int)propName, out ITagProperty value) == true ? value : null;
		}

		/// <summary>
		/// When dynamicFillUseTagLimits is explicitly false, min and max come from the Value
		/// property of the separate tags named by dynamicFillMinValue and dynamicFillMaxValue. In
		/// that case an empty dictionary is returned. When it is null or true, Value, MinValue and
		/// MaxValue are all read from the fill tag in one call.
		/// </summary>
		private Dictionary<int, ITagProperty> GetFillTagProperties(string fillTagName, GDocument gDocument, IDocumentLogic compiledObject, out ITagProperty fillValueTag, out ITagProperty fillMinTag, out ITagProperty fillMaxTag)
		{
			List<byte> eventsToAcquire = new List<byte> { (byte)PropArrayNames.Value };

			if (dynamicFillUseTagLimits.HasValue && !dynamicFillUseTagLimits.Value)
			{
				// limiti impostati manualmente su tag distinti
				string minTagName = GetTagName(dynamicFillMinValue, gDocument, compiledObject);
				string maxTagName = GetTagName(dynamicFillMaxValue, gDocument, compiledObject);

				fillValueTag = GetTagPropertyByArray(fillTagName, PropArrayNames.Value);
				fillMinTag = GetTagPropertyByArray(minTagName, PropArrayNames.Value);
				fillMaxTag = GetTagPropertyByArray(maxTagName, PropArrayNames.Value);
				return new Dictionary<int, ITagProperty>();
			}
			
			eventsToAcquire.AddRange(new byte[] { (byte)PropArrayNames.MinValue, (byte)PropArrayNames.MaxValue });
			
			// A null result becomes an empty dictionary, so the three out values simply end up
			// null.
			Dictionary<int, ITagProperty> tagValues = ViewerTagManager.GetTagProperties(fillTagName, eventsToAcquire) ?? new Dictionary<int, ITagProperty>();
			
			fillValueTag = tagValues.TryGetValue((int)PropArrayNames.Value, out ITagProperty valTag) ? valTag : null;
			fillMinTag = tagValues.TryGetValue((int)PropArrayNames.MinValue, out ITagProperty minTag) ? minTag : null;
			fillMaxTag = tagValues.TryGetValue((int)PropArrayNames.MaxValue, out ITagProperty maxTag) ? maxTag : null;
			return tagValues;
		}

		/// <summary>
		/// The raw text is tried as a number first, then the name resolved through GetTagName. If
		/// neither parses, defaultValue is returned. Both parses use the current culture's number
		/// format.
		/// </summary>
		private double ResolveNumericValue(string valueName, GDocument gDocument, IDocumentLogic compiledObject, double defaultValue)
		{
			double result;

			if (double.TryParse(valueName, out result))
				return result;
			
			valueName = GetTagName(valueName, gDocument, compiledObject);
			
			if (!double.TryParse(valueName, out result))
				result = defaultValue;
			
			return result;
		}

		#endregion Tags
	}
}
