/*
 * Exposes a trend pen's data source and drawing style to the chart and to the pen editor. Style
 * choices are stored as list indexes and turned into WPF dash styles, point markers and a sample
 * path when read. Index setters raise SetChanging and SetChanged unless InUndoRedo is set.
 * InitializeSource must run before Source, Viewport or the data mappings are used. HasChanged
 * compares this pen's settings with another pen's, field by field.
 */
using Memento;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;
using Kernel;
using Kernel.Tag;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using System.Linq;

namespace Graphics.Objects.Trend
{
    public partial class Pena : IPena, IEventHandler
    {
        public bool IsValidTag => !string.IsNullOrEmpty(tagValue);

        /// <summary>
        /// Raises a change notification only when the stored flag actually flips, so assigning the
        /// same value is silent.
        /// </summary>
        public bool IsEnabledField
        {
            get { return isAutoScale; }
            set
            {
                if (isAutoScale != value)
                {
                    isAutoScale = value;
                    SetChanged("IsEnabledField");
                }
            }
        }

        /// <summary>
        /// The setter stores the value without any change notification; UpdateIsEnabled raises the
        /// notification for this property separately.
        /// </summary>
        public bool IsTagEditEnabled
        {
            get { return isLineVisible; }
            set
            {
                isLineVisible = value;
            }
        }

        public int NumberOfDecimals
        {
            get { return maxPoints; }
            set
            {
                maxPoints = value;
            }
        }

        public ScaleRestriction Scale
        {
            get { return scaleRestriction; }
        }

        public Viewport2D Viewport
        {
            get { return viewport; }
        }

        public ObservableTimeWindowedDatePointDataSource Source
        {
            get { return DataSource; }
        }

        public List<ITimedDataPoint> PointsToAdd
        {
            get { return dataPoints; }
        }

        /// <summary>
        /// Clears the existing list in place when there is one, so callers holding the list from
        /// PointsToAdd see it emptied; otherwise it creates a fresh empty list.
        /// </summary>
        public void ResetPointsToAdd()
        {
            if (dataPoints != null)
            {
                dataPoints.Clear();
            }
            else
            {
                dataPoints = new List<ITimedDataPoint>();
            }
        }

        public event DataSourceChangedDelegate DataSourceChanged
        {
            add { dataSourceChanged += value; }
            remove { dataSourceChanged -= value; }
        }

        /// <summary>
        /// Invokes every subscribed handler with the same args, and does nothing when no handler is
        /// attached.
        /// </summary>
        public void OnDataSourceChanged(DataSourceChangedArgs args)
        {
            if (dataSourceChanged != null)
            {
                dataSourceChanged(args);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can handle mouse action.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can handle mouse action; otherwise, <c>false</c>.
        /// </value>
        public bool CanHandleMouseAction => DataSource == null || DataSource.CanHandleMouseAction;

        /// <summary>
        /// Gets the size of the line sample.
        /// </summary>
        /// <value>
        /// The size of the line sample.
        /// </value>
        public string Sample => IsInterpol ? "m 0,15 L 5,5 L 10,10 L 15,0" : "M 0,15 L 5,15 5,5 15,5 15,15 20,15";

        /// <summary>
        /// Gets the line style source.
        /// </summary>
        /// <value>
        /// The line style source.
        /// </value>
        public List<string> LineStyleSource
        {
            get
            {
                // The list is built lazily on first read and then reused. Its order fixes the
                // meaning of IndexLineStyle: 0 solid, 1 dash, 2 dash-dot, 3 dash-dot-dot, 4 dot.
                if (Values == null)
                {
                    Values = new List<string> { "___", "- -", "_.", "_..", "..." };
                }

                return Values;
            }
        }

        [AttributeDescription("Description_PenaLineStyle")]
        public DashStyle LineStyle
        {
            get
            {
                // The index is applied directly to the list, so a value outside 0 to 4 makes the
                // List indexer throw. For example, index 2 reads "_." and yields
                // DashStyles.DashDot. Any string not matched by a case falls back to Solid.
                switch (LineStyleSource[IndexLineStyle])
                {
                    case "___":
                        return DashStyles.Solid;
                    case "- -":
                        return DashStyles.Dash;
                    case "_.":
                        return DashStyles.DashDot;
                    case "_..":
                        return DashStyles.DashDotDot;
                    case "...":
                        return DashStyles.Dot;
                    case "__":
                        return DashStyles.Solid;
                    default:
                        return DashStyles.Solid;
                }
            }
        }

        /// <summary>
        /// Gets or sets the index line style.
        /// </summary>
        /// <value>
        /// The index line style.
        /// </value>
        public int IndexLineStyle
        {
            get
            {
                // A stored -1 is reported as 0, so an unset style reads as the first entry, solid.
                if (indexLineStyle != -1)
                {
                    return indexLineStyle;
                }

                return 0;
            }
            set
            {
                // An identical value returns early, so no change notification is raised.
                if (indexLineStyle == value)
                {
                    return;
                }

                // SetChanging is called before the field is assigned and SetChanged after. Both
                // calls are skipped while InUndoRedo is true.
                if (!InUndoRedo)
                {
                    SetChanging("IndexLineStyle");
                }

                indexLineStyle = value;
                if (!InUndoRedo)
                {
                    SetChanged("IndexLineStyle");
                }
            }
        }

        /// <summary>
        /// Gets the marker source.
        /// </summary>
        /// <value>
        /// The marker source.
        /// </value>
        public List<string> MarkerSource
        {
            get
            {
                // Lazily filled with localized labels. Their order matches the indexes tested in
                // MarkerType: 0 none, 1 circle, 2 triangle.
                if (Keys == null)
                {
                    Keys = new List<string> { StringTable.TrendPenaDlg_MarkerNone, StringTable.TrendPenaDlg_MarkerCircle, StringTable.TrendPenaDlg_MarkerTriangle };
                }

                return Keys;
            }
        }

        /// <summary>
        /// Gets the type of the marker.
        /// </summary>
        /// <value>
        /// The type of the marker.
        /// </value>
        public PointMarker MarkerType
        {
            get
            {
                // A hidden pen gets a transparent circle of size 0, whatever IndexMarkerType
                // holds.
                if (IsHide)
                {
                    return new CirclePointMarker { Fill = Brushes.Transparent, Size = 0 };
                }
                else
                {
                    // Fills the same Keys list as MarkerSource when it has not been built yet.
                    if (Keys == null)
                    {
                        Keys = new List<string> { StringTable.TrendPenaDlg_MarkerNone, StringTable.TrendPenaDlg_MarkerCircle, StringTable.TrendPenaDlg_MarkerTriangle };
                    }

                    // The marker size grows with line thickness as 2 * Thickness + 1. For example,
                    // Thickness 3 gives a 7-unit triangle or circle. Each read builds a new marker
                    // instance.
                    if (IndexMarkerType == 2)
                    {
                        return new TrianglePointMarker { Fill = PenColor, Size = (2 * Thickness) + 1 };
                    }
                    else if (IndexMarkerType == 1)
                    {
                        return new CirclePointMarker { Fill = PenColor, Size = (2 * Thickness) + 1 };
                    }
                    else
                    {
                        // Index 0 and any other unlisted index fall through to an invisible
                        // marker.
                        return new CirclePointMarker { Fill = Brushes.Transparent, Size = 0 };
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the index type of the marker.
        /// </summary>
        /// <value>
        /// The index type of the marker.
        /// </value>
        public int IndexMarkerType
        {
            get { return indexLineMarker; }
            set
            {
                // Follows the same pattern as IndexLineStyle. Notifications fire only on a real
                // change and are suppressed while InUndoRedo is true.
                if (indexLineMarker != value)
                {
                    if (!InUndoRedo)
                    {
                        SetChanging("IndexMarkerType");
                    }

                    indexLineMarker = value;
                    if (!InUndoRedo)
                    {
                        SetChanged("IndexMarkerType");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the view port.
        /// </summary>
        /// <param name="plotter">The plotter.</param>
        /// <param name="initialDuration">The initial duration.</param>
        /// <param name="initialDate">The initial date.</param>
        public void InitializeSource(ChartPlotter plotter, TimeSpan initialDuration, DateTime initialDate)
        {
            // Each call replaces the data source with a new time-windowed source set up from the
            // given duration and start date.
            DataSource = new ObservableTimeWindowedDatePointDataSource(initialDuration, initialDate);

            var x = new { plotter };
            {
                // Points map to chart coordinates with the timestamp as an OLE Automation date
                // (fractional days) on X and the unwrapped value on Y. The same conversions are
                // also registered as separate X and Y mappings.
                DataSource.SetXYMapping(point0 => new Point(point0.TimeStamp.ToOADate(), point0.Value.Value));
                // Keeps a reference to the plotter's viewport, which the Viewport property then
                // returns.
                viewport = x.plotter.Viewport;
                DataSource.SetXMapping(point => point.TimeStamp.ToOADate());
                DataSource.SetYMapping(point => point.Value.Value);
            }
        }

        /// <summary>
        /// Updates the is enabled.
        /// </summary>
        public void UpdateIsEnabled()
        {
            SetChanged("IsTagEditEnabled");
        }

        /// <summary>
        /// Determines whether [has changed] [the specified pen].
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <returns>
        ///   <c>true</c> if [has changed] [the specified pen]; otherwise, <c>false</c>.
        /// </returns>
        public bool HasChanged(IPena pen)
        {
            // Checks run in a fixed order and return true at the first difference. False is
            // returned only when every compared setting matches.
            if (Tag != pen.Tag)
            {
                return true;
            }

            if (Description != pen.Description)
            {
                return true;
            }

            if (SPC_Min != pen.SPC_Min)
            {
                return true;
            }

            if (SPC_Max != pen.SPC_Max)
            {
                return true;
            }

            if (SPC_Average != pen.SPC_Average)
            {
                return true;
            }

            if (SPC_StandardDeviation != pen.SPC_StandardDeviation)
            {
                return true;
            }

            // Color and line style are compared by reference, not by value, so two separate
            // objects with equal contents count as a change.
            if (!object.ReferenceEquals(PenColor, pen.PenColor))
            {
                return true;
            }

            if (Thickness != pen.Thickness)
            {
                return true;
            }

            if (!object.ReferenceEquals(LineStyle, pen.LineStyle))
            {
                return true;
            }

            // The sigma index is the last setting checked, and its comparison decides the result
            // when all earlier settings are equal.
            return Spc_StandardDeviationSigmaIndex != pen.Spc_StandardDeviationSigmaIndex;
        }

        /// <summary>
        /// Copies the values.
        /// </summary>
        /// <param name="copyFrom">The copy from.</param>
        public void CopyValues(IPena copyFrom)
        {
        }
    }
}
