/*
 * Describes one pen (curve) of a trend display: its tag, description, colour, line and marker
 * settings, the SPC statistics flags, and the Y-scale bounds, with the fields marked as DataMember
 * persisted through data-contract serialization. Property setters raise change notifications
 * through SetChanging and SetChanged, which suppress duplicate values and, for Tag and
 * Description, also depend on the UpdatePreview and InUndoRedo flags. The Min and Max setters
 * normalise each value through an ExponentialToDoubleConverter, keep Min strictly below Max, push
 * the bounds into a ScaleRestriction, and call updateAllScales once both are known.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Graphics.Objects.Properties;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using Microsoft.Research.DynamicDataDisplay.TrendObject;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;
using WPFHelpers.Converters;
using Kernel;
using Kernel.Engine;
using Kernel.Tag;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects.Trend
{
	/// <summary>
	/// Represents a trend curve for the <see cref="Trend"/>.
	/// </summary>
	[DataContract(Name = "Pena", Namespace = "Graphics.Objects.Trend")]
	[AttributeDisplayName("DisplayName_Pena")]
	[AttributeDescription("Description_Pena")]
	public partial class Pena : IPena, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, IEventHandler
	{
		/// <summary>
		/// When false, the Tag setter still stores the new value and raises the changing
		/// notification but returns before raising the changed notifications for Tag and
		/// TagDescription.
		/// </summary>
		public bool UpdatePreview;

		private bool isActivated;

		#region DestinationTag
		/// <summary>
		/// Holds the tag name in the form produced by TagKey.FormatTagName; only this class can
		/// assign it.
		/// </summary>
		public string CompiledTagName
		{
			get
			{
				return this.compiledTagName;
			}
			private set
			{
				// A null value is ignored. The equality check compares the incoming raw value with
				// the stored formatted name, so the formatting step runs only when the two differ.
				if(value != null && compiledTagName != value)
				{
					compiledTagName = TagKey.FormatTagName(value);
				}
			}
		}

		private bool isCached;

		public bool IsCached
		{
			get
			{
				return isCached;
			}
			set
			{
				isCached = value;
			}
		}

		private string Label;

		/// <summary>
		/// Gets or sets a tag associated with this pen.
		/// </summary>
		public string Tag
		{
			// Once isReady is set, the getter returns Title instead of the stored tag, so reads
			// and writes can disagree until isReady is cleared.
			get
			{
				if(isReady)
				{
					return Title;
				}
				return tagValue;
			}
			set
			{
				// Null and unchanged values are dropped before any notification. This check
				// compares the raw value before the leading @ is removed.
				if(value == null || tagValue == value)
					return;

				// A single leading @ is stripped, so "@Tank1" is stored as "Tank1".
				if(value.StartsWith("@"))
				{
					value = value.Substring(1);
				}
				// The changing notification is raised on every accepted assignment, whatever the
				// value of UpdatePreview.
				SetChanging("Tag");
				tagValue = value;

				if(!UpdatePreview)
					return;

				SetChanged("Tag");
				SetChanged("TagDescription");
			}
		}

		/// <summary>
		/// OriginalTag reads and writes the private Label field directly, with no normalisation and
		/// no notifications.
		/// </summary>
		public string OriginalTag
		{
			get
			{
				return this.Label;
			}
			set
			{
				this.Label = value;
			}
		}

		private bool isReady;

		/// <summary>
		/// Persisted under the contract name "Tag", so renaming the field does not break stored
		/// documents.
		/// </summary>
		[DataMember(Name = "Tag")]
		private string tagValue = null;

		private string compiledTagName = null;

		private string Title;

		#endregion

		#region Description

		/// <summary>
		/// Persisted under the contract name "Description".
		/// </summary>
		[DataMember(Name = "Description")]
		private string descriptionValue = null;

		/// <summary>
		/// Gets or sets a description associated with this pen.
		/// </summary>
		public string Description
		{
			get
			{
				return descriptionValue;
			}
			set
			{
				if(descriptionValue != value)
				{
					// During undo or redo the changing notification is skipped, so the change is
					// not recorded again. The changed notifications for Description and the
					// dependent TagDescription still fire.
					if(!InUndoRedo)
						SetChanging("Description");

					descriptionValue = value;
					SetChanged("Description");
					SetChanged("TagDescription");
				}
			}
		}

		#endregion

        private int sequenceNumber;

        public int SequenceNumber
        {
            get
            {
                return sequenceNumber;
            }
            set
            {
                // A notification is raised only when the number actually changes.
                if(sequenceNumber != value)
                {
                    sequenceNumber = value;
                    SetChanged("SequenceNumber");
                }
            }
        }

        #region Min and Max

        /// <summary>
        /// Backing store for the Min property, the lower Y-scale bound; null means no lower bound
        /// has been set.
        /// </summary>
        private System.Nullable<double> Thickness2 = null;
        /// <summary>
        /// Created lazily by the Min or Max setter the first time a non-null value arrives, then
        /// reused by both setters.
        /// </summary>
        private ExponentialToDoubleConverter exponentialConverter;
        
        /// <summary>
        /// Gets or sets the minimum of o Y scale
        /// </summary>
        public System.Nullable<double> Min
        {
            get
            {
                // A hidden pen reports no bounds, although the stored values are kept.
                if(IsHide)
                    return null;

                return Thickness2;
            }
            set
            {

                System.Nullable<double> newValue = value;
                if(newValue.HasValue)
                {
                    if(exponentialConverter == null)
                    {
                        exponentialConverter = new ExponentialToDoubleConverter();
                    }
                    // The value is passed through the converter with NumberOfDecimals and the
                    // current culture, then parsed back to a double. This applies the converter's
                    // formatting to the stored bound, so Min and Max stay consistent with what is
                    // displayed.
                    object doubleValue = exponentialConverter.Convert(newValue, typeof(double), NumberOfDecimals, Thread.CurrentThread.CurrentCulture);

                    newValue = double.Parse(doubleValue.ToString());
                }

                if(Thickness2 != newValue)
                {
                    // When a maximum exists, a new minimum must be strictly below it. With Max=10,
                    // setting 12 or 10 returns without change. Because a comparison with null is
                    // false, assigning null is also refused while Max is set.
                    if(scaleMaximum.HasValue && !(newValue < scaleMaximum))
                        return;

                    Thickness2 = newValue;

                    // SPC pens skip the scale restriction. Without a maximum the restriction
                    // receives 0 as the upper value.
                    if(Thickness2.HasValue && !IsSpc)
                    {
                        scaleRestriction.SetMinAndMaxScale(
                            Thickness2.Value, scaleMaximum.HasValue ? scaleMaximum.Value : 0);

                        // The scales are updated only once both bounds are known, for example
                        // after Min=0 and Max=100 have both been set.
                        if(Thickness2 != null && scaleMaximum != null)
                            updateAllScales(this, Thickness2.Value, scaleMaximum.Value);
                    }

                    // The change notification is raised only when
                    // AbstractTrendObject.IsMinMaxFocused reports the minimum as focused for this
                    // pen; otherwise the new value is stored silently.
                    if(AbstractTrendObject.IsMinMaxFocused(true, this))
                        SetChanged("Min");
                }
            }
        }

        private System.Nullable<double> lastMinSingleValue;

        public System.Nullable<double> LastMinSingle
        {
            get
            {
                return lastMinSingleValue;
            }
            set
            {
                lastMinSingleValue = value;
            }
        }

        private System.Nullable<double> lastMaxSingleValue;

        public System.Nullable<double> LastMaxSingle
        {
            get
            {
                return lastMaxSingleValue;
            }
            set
            {
                lastMaxSingleValue = value;
            }
        }

        private bool initialized;

        public bool Initialized
        {
            get
            {
                return initialized;
            }
            set
            {
                initialized = value;
            }
        }

        private System.Nullable<double> initialMinValue;

        public System.Nullable<double> InitialMin
        {
            get
            {
                return initialMinValue;
            }
            set
            {
                initialMinValue = value;
            }
        }

        private System.Nullable<double> initialMaxValue;

        public System.Nullable<double> InitialMax
        {
            get
            {
                return initialMaxValue;
            }
            set
            {
                initialMaxValue = value;
            }
        }

        /// <summary>
        /// Backing store for the Max property, the upper Y-scale bound; null means unset.
        /// </summary>
        private System.Nullable<double> scaleMaximum = null;

        /// <summary>
        /// Gets or sets the maximum of o Y scale
        /// </summary>
        public System.Nullable<double> Max
        {
            get
            {
                if(IsHide)
                    return null;

                return scaleMaximum;
            }
            set
            {
                System.Nullable<double> newValue = value;
                if(newValue.HasValue)
                {
                    if(exponentialConverter == null)
                    {
                        exponentialConverter = new ExponentialToDoubleConverter();
                    }
                    object doubleValue = exponentialConverter.Convert(newValue, typeof(double), NumberOfDecimals, Thread.CurrentThread.CurrentCulture);

                    newValue = double.Parse(doubleValue.ToString());
                }

                if(scaleMaximum != newValue)
                {
                    // Mirrors the Min rule: with Min=5, a new maximum of 5 or less, or null, is
                    // refused.
                    if(Thickness2.HasValue && !(newValue > Thickness2))
                        return;

                    scaleMaximum = newValue;

                    if(newValue.HasValue && !IsSpc)
                    {
                        // A missing minimum is passed to the restriction as 0.
                        scaleRestriction.SetMinAndMaxScale(
                            Thickness2.HasValue ? Thickness2.Value : 0, newValue.Value);

                        if(Thickness2 != null && scaleMaximum != null)
                            updateAllScales(this, Thickness2.Value, scaleMaximum.Value);
                    }

                    if(AbstractTrendObject.IsMinMaxFocused(false, this))
                        SetChanged("Max");
                }
            }
        }

        /// <summary>
        /// Clears both bounds directly, bypassing the setters, so no range check, scale update or
        /// notification happens. It then resets the restriction if one exists and marks the pen as
        /// not initialized, so the bounds can be set again from scratch.
        /// </summary>
        public void ResetMinMaxScale()
        {
            Thickness2 = null;
            scaleMaximum = null;
            if(scaleRestriction != null)
                scaleRestriction.Reset();

            initialized = false;
        }

        private bool canChangeScaleRestrictions = false;

        public bool CanChangeScalerestrictions
        {
            get
            {
                return canChangeScaleRestrictions;
            }
            set
            {
                canChangeScaleRestrictions = value;
            }
        }

        #endregion

        private bool isDirty;

        private System.Nullable<double> Offset;

        private bool isFocused;

        private string commentText;

        private string formatText;

        /// <summary>
        /// Gets the color properties available to draw the pen.
        /// </summary>
        public List<PropertyInfo> Colors
        {
            get
            {
                List<PropertyInfo> colors = new List<PropertyInfo>();
                // With a plot value present, the list comes from the static properties of the
                // Media Colors type, excluding properties named C0 to C9.
                if(plotValue != null) {
                    List<string> selectedColors = new List<string> { "C0", "C1", "C2", "C3", "C4", "C5", "C6", "C7", "C8", "C9" };
                    foreach(var co in typeof(Colors).GetProperties().ToList()) {
                        var value = co.GetValue(this, null);
                        // A property is skipped when its value is the same object as the value of
                        // one already in the list.
                        if(value != null && colors.FirstOrDefault(p => p.GetValue(this, null) == value) == null) {
                            if(co.Name != "" && !selectedColors.Contains(co.Name)) {
                                colors.Add(co);
                            }
                        }
                    }
                } else {
                    // Without a plot value, the list is built from Brushes followed by
                    // SystemColors, keeping only properties that return a SolidColorBrush.
                    foreach(var br in typeof(Brushes).GetProperties()) {
                        var value = br.GetValue(this, null) as SolidColorBrush;
                        if(value != null && colors.FirstOrDefault(p => p.GetValue(this, null) == value) == null) {
                            colors.Add(br);
                        }
                    }
                    foreach(var br in (typeof(SystemColors)).GetProperties()) {
                        var value = br.GetValue(this, null) as SolidColorBrush;
                        if(value != null && colors.FirstOrDefault(p => p.GetValue(this, null) == value) == null) {
                            colors.Add(br);
                        }
                    }
                }

                // Both branches end sorted through CompareByName, so the order does not depend on
                // reflection order.
                colors.Sort(CompareByName);

                return colors;
            }
        }

        /// <summary>
        /// Line thickness, persisted as "Thickness", with a default of 2.
        /// </summary>
        [DataMember(Name = "Thickness")]
        private double thickness = 2;

        [DataMember(Name = "PenColor")]
        private GPropBrush PenColor2 = null;

        /// <summary>
        /// Starts as TrendPenType.Lines.
        /// </summary>
        private int penIndex = (int)TrendPenType.Lines;

        private List<string> legendEntries = null;
        [DataMember(Name = "IsInterpol")]
        private bool isInterpol = true;

        [DataMember(Name = "ShowInLegend")]
        private bool showInLegend = true;

        private string descriptionBackup = String.Empty;

        private int lineStyleIndex = (int)LineStyles.NoChange;

        private double offset = 0;

        private string brushDescription;

        private bool interpolBackup = false;

        private int dataSourceCount = (int)LineMarkers.None;

        private bool isSelected = true;

        private bool isEnabled = true;

        private bool isReadOnly = true;

        private bool isHighlighted = true;

        private bool isLocked = true;

        private int lineWidthIndex = 0;

        private bool isAutoScale = false;

        private bool isLineVisible = false;

        /// <summary>
        /// Delegate behind updateAllScalesEvent; its explicit accessors add and remove handlers
        /// directly on this field.
        /// </summary>
        private updateAllScalesHandler scalesUpdated;

        public event updateAllScalesHandler updateAllScalesEvent
        {
            add
            {
                scalesUpdated += value;
            }
            remove
            {
                scalesUpdated -= value;
            }
        }

        private int maxPoints = 3;
        
        private ScaleRestriction scaleRestriction;

        private Viewport2D viewport;

        private ObservableTimeWindowedDatePointDataSource DataSource = null;

        private List<ITimedDataPoint> dataPoints = null;

        private List<string> Values = null;
        /// <summary>
        /// IsRequired is false, so documents without this entry still deserialise. As with
        /// IndexLineMarker, -1 appears to mean no index chosen.
        /// </summary>
        [DataMember(Name = "IndexLineStyle", IsRequired = false)]
        private int indexLineStyle = -1;

        private List<string> Keys = null;
        [DataMember(Name = "IndexLineMarker", IsRequired = false)]
        private int indexLineMarker = -1;

        private DataSourceChangedDelegate dataSourceChanged;

        private static Pena Instance;

        private PropertyChangedEventHandler propertyChangedHandler;

        private PropertyChangingEventHandler propertyChangingHandler;

        /// <summary>
        /// The four SPC flags are persisted separately, one per statistic (minimum, maximum,
        /// average and standard deviation), and all default to off.
        /// </summary>
        [DataMember(Name="SPC_Min")]
        private bool spcMin = false;

        [DataMember(Name = "SPC_Max")]
        private bool spcMax = false;

        [DataMember(Name = "SPC_Average")]
        private bool spcAverage = false;

        [DataMember(Name = "SPC_StandardDeviation")]
        private bool spcStandardDeviation = false;

        /// <summary>
        /// Sigma multiplier for the standard-deviation display, persisted with its own contract
        /// name and a default of 1.
        /// </summary>
        [DataMember(Name = "Spc_StandardDeviationSigma")]
        private int spcStandardDeviationSigma = 1;


        private double lowerSpecLimit;

        private double maxValue;

        private double averageValue;

        private double controlLower;

        private double controlUpper;

        private double sampleMean;

        private double standardDeviation;

        private bool isSpcComputed = false;

        private List<string> sigmaSourceList = null;

        private ScottPlotValue plotValue = null;

        /// <summary>
        /// Persisted visibility of the tag picker, visible by default.
        /// </summary>
        [DataMember(Name="ShowTagPicker")]
        private Visibility tagPickerVisibility = Visibility.Visible;

        private IDocumentLogic compiledDocument;


        private bool inUndoRedoState = false;

        private bool isDisposed = false;

        private IEvent tagEvent = null;

        private ScaleTransform rescaleTransform = null;

        private IEngine engine;

        private List<ITimedDataPoint> pendingPoints = null;

        /// <summary>
        /// The error state is persisted with the pen under the contract name "HasError".
        /// </summary>
        [DataMember(Name = "HasError")]
        private bool hasError = false;

        private bool IsDisposed = false;
    }
}
