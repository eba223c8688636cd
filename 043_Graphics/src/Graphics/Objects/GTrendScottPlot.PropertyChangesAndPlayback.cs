/*
 * Routes property-change notifications from the element's settings objects to the plot control
 * held in trendObject, and exposes the playback and pen calls that scripts use.
 * ProcessPropertyChanging runs before an edit and records a changing entry under one key per
 * settings group. ProcessPropertyChanged runs after the edit, pushes the new values into the
 * control and marks the matching key as changed. Both handlers ignore the same four
 * trend-definition properties. The script-facing methods each read trendObject once and do nothing
 * when it is null.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using Memento;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Graphics.Objects.Trend;

namespace Graphics.Objects
{
    /// <summary>
    /// Contains the trend objects
    /// </summary>
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
    {
        #region Protected Methods

        /// <summary>
        /// Dispatches on the sender first and then on the property name. The StartDate and EndDate
        /// branches match by name alone, so they handle any sender except the trend definitions.
        /// </summary>
        protected override void ProcessPropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            // Changes that arrive before _component is set are ignored entirely, including date,
            // size and brush changes.
            if (_component == null)
                return;
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;

            if (sender == trendDefinitions)
            {
                // These four names return without reloading the control or marking the element
                // changed. ProcessPropertyChanging skips the same names, so no changing entry is
                // left without a matching changed one.
                switch (e.PropertyName)
                {
                    case "SelectedItem":
                    case "SelectedIndex":
                    case "GroupBoxVisibility":
                    case "AllowColumnConfig":
                        return;
                }
                // At runtime, definition edits are neither applied to the control nor marked as
                // changed.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    return;

                // The three area flags are copied into the control first because LoadInfos is then
                // passed the control's own values. For example, turning ShowPenArea off in the
                // definitions reaches LoadInfos as false.
                trendObject.ShowToolbar = TrendDefinitions.ShowToolbar;
                trendObject.ShowTimestampArea = TrendDefinitions.ShowTimestampArea;
                trendObject.ShowPenArea = TrendDefinitions.ShowPenArea;
                trendObject.LoadInfos(TrendDefinitions.ShowMultipleScales,
                    trendObject.ShowToolbar,
                    trendObject.ShowTimestampArea,
                    trendObject.ShowPenArea);
                SetChanged("TrendDefinitions");
                // Scale mode and pens need calls beyond LoadInfos. Toggling ShowMultipleScales
                // switches the scale mode and then calls Refresh, and InitialPens rebuilds the
                // pens. Any other name stops after the reload.
                switch (e.PropertyName)
                {
                    case "ShowMultipleScales":
                        if (TrendDefinitions.ShowMultipleScales)
                            trendObject.ShowMultipleScales();
                        else
                            trendObject.ShowSingleScale();
                        trendObject.Refresh();
                        break;
                    case "InitialPens":
                        trendObject.UpdatePens();
                        break;
                }
            }
            else if (e.PropertyName == "StartDate")
            {
                if (initialDateTag != null)
                {
                    // The tag is written only when its date differs from the control's, so a value
                    // already in sync causes no tag write. The current time is stored either way,
                    // as long as the tag exists.
                    if (initialDateTag.ValueDateTime != trendObject.StartDate)
                        initialDateTag.Value = trendObject.StartDate;
                    lastEndChange = DateTime.Now;
                }
            }
            else if (e.PropertyName == "EndDate")
            {
                if (endDateTag != null)
                {
                    // Uses the same compare-then-write pattern for the end date against
                    // endDateTag.
                    if (endDateTag.ValueDateTime != trendObject.EndDate)
                        endDateTag.Value = trendObject.EndDate;
                    lastStartChange = DateTime.Now;
                }
            }
            else if (sender == Size)
            {
                // The control takes the element's size, and then the base handler still processes
                // the Size change for the element itself.
                trendObject.Width = Size._Width;
                trendObject.Height = Size._Height;
                base.ProcessPropertyChanged(sender, e);
            }
            else if (sender == backgroundBrush)
            {
                // The plot-area brush goes through an as-cast, so a plot brush that is not a
                // SolidColorBrush arrives as null next to the new background.
                trendObject.UpdateBrushes(backgroundBrush.SelectedBrush, plotAreaBrush.SelectedBrush as SolidColorBrush);
                SetChanged("Background");
            }
            else if (sender == backgroundBrush.Expression)
            {
                // For an expression-driven background, the brush is evaluated from the expression
                // and applied only when both the result and the control exist. DynamicChanged is
                // set only in that case, while the change key is marked every time.
                if (backgroundBrush.IsDynamic)
                {
                    Brush DefinitionsBackgroundBrush = backgroundBrush.ConvertToBrush(true);
                    if ((DefinitionsBackgroundBrush != null) && (trendObject != null))
                    {
                        trendObject.UpdateBrushes(DefinitionsBackgroundBrush, plotAreaBrush.SelectedBrush as SolidColorBrush);
                        backgroundBrush.DynamicChanged = true;
                    }
                }
                SetChanged("Background.Expression");
            }
            else if (sender == plotAreaBrush)
            {
                trendObject.UpdateBrushes(backgroundBrush.SelectedBrush, plotAreaBrush.SelectedBrush as SolidColorBrush);
                SetChanged("PlotAreaBrush");
            }
            else if (sender == plotAreaBrush.Expression)
            {
                // Mirrors the background-expression branch for the plot area, with its own change
                // key.
                if (plotAreaBrush.IsDynamic)
                {
                    Brush DefinitionsPlotAreaBrush = plotAreaBrush.ConvertToBrush(true);
                    if ((DefinitionsPlotAreaBrush != null) && (trendObject != null))
                    {
                        trendObject.UpdateBrushes(DefinitionsPlotAreaBrush, DefinitionsPlotAreaBrush as SolidColorBrush);
                        plotAreaBrush.DynamicChanged = true;
                    }
                }
                SetChanged("PlotAreaBrush.Expression");
            }
            else if (sender == numberOfDecimals)
            {
                // A decimal-count change does not touch the control here; only the change is
                // recorded.
                SetChanged("NumberOfDecimals");
            }
            else if (sender == trendShownSettings)
            {
                // Pen-area visibility comes from the definitions and every other flag from
                // TrendShownSettings. They are passed by position, so their order must match
                // CustomizeTrend's parameter list exactly.
                trendObject.CustomizeTrend(TrendDefinitions.ShowPenArea,
                       TrendShownSettings.ShowPlay.Value,
                       TrendShownSettings.ShowPause.Value,
                       TrendShownSettings.ShowAddPen.Value,
                       TrendShownSettings.ShowSingleMultiScale.Value,
                       TrendShownSettings.ShowAdjustScale.Value,
                       TrendShownSettings.ShowPensDatagrid.Value,
                       TrendShownSettings.ShowZoomPositive.Value,
                       TrendShownSettings.ShowZoomNegative.Value,
                       TrendShownSettings.ShowCursorColor.Value,
                       TrendShownSettings.ShowTag.Value,
                       TrendShownSettings.ShowDescription.Value,
                       TrendShownSettings.ShowSample.Value,
                       TrendShownSettings.ShowLineStyle.Value,
                       TrendShownSettings.ShowThickness.Value,
                       TrendShownSettings.ShowPenColor.Value,
                       TrendShownSettings.ShowInterpolated.Value,
                       TrendShownSettings.ShowMin.Value,
                       TrendShownSettings.ShowCursorValue.Value,
                       TrendShownSettings.ShowMax.Value,
                       TrendShownSettings.ShowReset.Value,
                       TrendShownSettings.ShowMarker.Value,
                       TrendShownSettings.ShowShowLegend.Value,
                       TrendShownSettings.ShowHide.Value,
                       TrendShownSettings.ShowSPC.Value,
                       TrendShownSettings.ShowRemove.Value,
                       TrendShownSettings.ShowTagValue.Value);
                SetChanged("TrendShownSettings");
            }
            else
            {
                // Any other sender falls back to the base handler.
                base.ProcessPropertyChanged(sender, e);
            }
        }

        /// <summary>
        /// Runs before a value changes and records a changing entry keyed per settings group. A
        /// brush and its expression share one key, so edits to either are grouped under the same
        /// name.
        /// </summary>
        protected override void ProcessPropertyChanging(object obj,
            PropertyChangingEventArgs e)
        {
            if (obj == trendDefinitions)
            {
                switch (e.PropertyName)
                {
                    case "SelectedItem":
                    case "SelectedIndex":
                    case "GroupBoxVisibility":
                    case "AllowColumnConfig":
                        return;
                }
                base.SetChanging("TrendScottPlotDefinitions");
            }
            else if (obj == trendShownSettings)
                base.SetChanging("TrendScottPlotShownSettings");
            else if (obj == backgroundBrush || obj == backgroundBrush.Expression)
                base.SetChanging("TRScottPlotBackground");
            else if (obj == plotAreaBrush || obj == plotAreaBrush.Expression)
                base.SetChanging("TRScottPlotPlotAreaBrush");
            else if (obj == numberOfDecimals)
                SetChanged("INumberOfDecimals");
            else
                base.ProcessPropertyChanging(obj, e);
        }

        /// <summary>
        /// Returns the trend control instance held in trendObject, not a wrapper, or null when that
        /// field is null.
        /// </summary>
        public FrameworkElement GetPreviewObject()
        {
            var y = Component;
            return trendObject;
        }

        #endregion Protected Methods

        #region Methods

        /// <summary>
        /// Scripts see this element through the IGTrendScottPlot interface type.
        /// </summary>
        public override System.Type getScriptWrapper()
        {
            return typeof(Objects.ScriptObjects.IGTrendScottPlot);
        }

        /// <summary>
        /// Each call creates a new wrapper bound to this element.
        /// </summary>
        public override Objects.ScriptObjects.IAbstractGObject getScriptWrapperObject()
        {
            return new Objects.ScriptObjects.ScriptGTrendScottPlot(this);
        }

        /// <summary>
        /// Pauses the trend
        /// </summary>
        public void Pause()
        {
            // The field is read once into a local, so the null check and the call use the same
            // reference. Without a control the call does nothing, and Play, PlayNow, AddPen and
            // RemovePen follow the same pattern.
            var trendScottPlot = trendObject;
            if (trendScottPlot == null)
                return;

            trendScottPlot.Pause();
        }

        /// <summary>
        /// Resumes the trend
        /// </summary>
        public void Play()
        {
            var trendScottPlot = trendObject;
            if (trendScottPlot == null)
                return;

            trendScottPlot.Play();
        }

        /// <summary>
        /// Resumes the trend immediately
        /// </summary>
        public void PlayNow()
        {
            var trendScottPlot = trendObject;;
            if (trendScottPlot == null)
                return;

            trendScottPlot.PlayNow();
        }

        /// <summary>
        /// Add a Pen to the Trend
        /// </summary>
        /// <param name="tagName">The pen's tag name</param>
        /// <param name="description">The pen's description</param>
        /// <param name="lineStyle">The pen's line style</param>
        /// <param name="thickness">The pen's line thickness</param>
        /// <param name="penColor">The pen's color</param>
        /// <param name="interpol">Does the pen is interpolated</param>
        /// <param name="marker">Show marker</param>
        /// <param name="showLegend">Show the pen's legend</param>
        /// <param name="showSpcMin">Does the pen's min value should be displayed in spc area</param>
        /// <param name="showSpcMax">Does the pen's max value should be displayed in spc area</param>
        /// <param name="showSpcAvg">Does the pen's average value should be displayed in spc area</param>
        /// <param name="showSpcDev">Does the pen's standard deviation value should be displayed in spc area</param>
        /// <param name="spcDevSigma">Sigma of the pen's standard deviation value</param>
        public void AddPen(string tagName,
            string description,
            int lineStyle,
            double thickness,
            string penColor,
            bool interpol,
            int marker,
            bool showLegend,
            bool showSpcMin,
            bool showSpcMax,
            bool showSpcAvg,
            bool showSpcDev,
            int spcDevSigma)
        {
            // When there is no control, the script's arguments are dropped and no pen is created.
            var trendScottPlot = trendObject;
            if (trendScottPlot == null)
                return;
            // Pens added from script take the element's current decimal setting. A later change to
            // that setting does not pass through here.
            // The pen is built from the script's arguments and added with no history of its own
            // (the trend's history loads cover it from the next window on).
            trendScottPlot.AddPen(CreateScriptPen(tagName, description, lineStyle, thickness, penColor, interpol, marker, showLegend,
                showSpcMin, showSpcMax, showSpcAvg, showSpcDev, spcDevSigma), null);
        }

        /// <summary>
        /// Removal is delegated to the control by tag name, and nothing happens when there is no
        /// control.
        /// </summary>
        public void RemovePen(string tagName)
        {
            var trendScottPlot = trendObject;
            if (trendScottPlot == null)
                return;
            trendScottPlot.RemovePen(tagName);
        }

        #endregion Methods
    }
}
