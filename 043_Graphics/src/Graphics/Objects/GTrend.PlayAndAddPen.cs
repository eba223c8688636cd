using System;
using System.Collections.Generic;
using System.Windows.Media;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

namespace Graphics.Objects;

/// <summary>GTrend class.</summary>
public partial class GTrend
    : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
{
    #region Overrides of AbstractGObject

    /// <summary>Loads the graphic object data to the <see cref="AbstractGObject.Control" /></summary>
    protected override void LoadComponentData()
    {
        // Nothing is applied when the object fails its viability check, not even the base data.
        if (!CheckViability())
            return;

        base.LoadComponentData();

        suiteTrend.trendObject.ToolbarGridPosition = TrendDefinitions.ToolbarGridIndex;
        suiteTrend.trendObject.ShowToolbar = TrendDefinitions.ShowToolbar;
        suiteTrend.trendObject.TrendGridPosition = TrendDefinitions.TrendGridIndex;
        suiteTrend.trendObject.TimestampAreaGridPosition = TrendDefinitions.TimestampAreaGridIndex;
        suiteTrend.trendObject.ShowTimestampArea = TrendDefinitions.ShowTimestampArea;
        suiteTrend.trendObject.PenAreaGridPosition = TrendDefinitions.PenAreaGridIndex;
        suiteTrend.trendObject.ShowPenArea = TrendDefinitions.ShowPenArea;
        suiteTrend.trendObject.ShowMultipleScales = trendDefinitions.ShowMultipleScales;
        suiteTrend.trendObject.TagInitialDate = trendDefinitions.TagInitialDate;
        suiteTrend.trendObject.TagEndDate = trendDefinitions.TagEndDate;
        suiteTrend.trendObject.SpcThickness = trendDefinitions.SpcThickness;
        suiteTrend.trendObject.SpcLineInxexStyle = trendDefinitions.SpcIndexLineStyle;
        suiteTrend.CompiledObject = CompiledObject;
        suiteTrend.trendObject.Plotter.IsSubscribed = IsSubscribed;

        // Mouse, resize, interval and history wiring happen only for a subscribed (live) object;
        // otherwise only the screen-tag lookups are registered.
        if (IsSubscribed)
        {
            suiteTrend.PreviewMouseWheel += OnTrendMouseWheel;
            suiteTrend.PreviewMouseRightButtonDown += OnTrendMouseButtonDown;

            suiteTrend.SizeChanged += OnTrendSizeChanged;

            suiteTrend.trendObject.Multiplier = ProjectSettingsHandler.TrendPointsMultipliersDouble;
            // The point interval depends on the multiplier, so the multiplier must be set first.
            suiteTrend.trendObject.CalculateInterval(Size._Width);

            suiteTrend.trendObject.IsHitTest = true;
            suiteTrend.trendObject.NumberOfDecimals = NumberOfDecimals.Value;

            // Pens are cleared before the initial pens get their sources, so reloading does not
            // keep pens from an earlier load.
            RemoveAllPens();

            foreach (Graphics.Objects.Trend.Pena p in TrendDefinitions.InitialPens)
            {
                // Each initial pen's data source starts at the current time and covers the
                // configured initial duration.
                p.InitializeSource(suiteTrend.trendObject.Plotter, TrendDefinitions.InitialDuration, DateTime.Now);
                p.NumberOfDecimals = NumberOfDecimals.Value;
            }

            suiteTrend.trendObject.RegisterGetHistoryEvent(ScheduleHistoryUpdate);
        }
        else
        {
            suiteTrend.RegisterOnGetScreenTag(GetScreenTags);

            TrendDefinitions.RegisterOnGetScreenTag(GetScreenTags);

            if (!RuntimeConfiguration.Program.IsRuntime)
            {
                suiteTrend.trendObject.IsHitTest = false;

                trendDefinitions.SetNotificationChanges(IsSubscribed);
            }
        }

        // A brush driven dynamically is left alone here, so the static selection does not
        // overwrite it.
        if (!backgroundBrush.DynamicChanged)
            suiteTrend.Background = backgroundBrush.SelectedBrush;

        if (!plotAreaBrush.DynamicChanged)
            suiteTrend.trendObject.Plotter.CentralGrid.Background = plotAreaBrush.SelectedBrush;

        backgroundBrush.CreateGifBackground(suiteTrend);
        plotAreaBrush.CreateGifBackground(suiteTrend.trendObject.Plotter.CentralGrid);

        Background.UpdateImageSource();
        PlotAreaBrush.UpdateImageSource();
    }

    #endregion Overrides of AbstractGObject

    #region Play Pen

    /// <summary>
    /// Starts the trend, getting all values from Initial Date to Now.
    /// </summary>
    public void Play() => suiteTrend.trendObject.Play();

    /// <summary>
    /// Pause the trend. Making it possible to zoom and etc.
    /// </summary>
    public void Pause() => suiteTrend.trendObject.Pause();

    /// <summary>
    /// Starts the trend simulating a "real-time" trend. The graphic will be zoomed to see the current time.
    /// </summary>
    public void PlayNow()
    {
        // The end date is moved to now before playing, so the view is positioned on the current
        // time.
        suiteTrend.trendObject.EndDate = DateTime.Now;
        suiteTrend.trendObject.Play();
    }

    #endregion Play Pen

    #region AddPen Method

    /// <summary>
    /// Add pen to trend.
    /// </summary>
    /// <param name="tagName">tag's name linked to the pen.</param>
    /// <param name="description">pen's description.</param>
    /// <param name="lineStyle">pen's line style used.</param>
    /// <param name="thickness">pen's line thickness.</param>
    /// <param name="penColor">pen's color</param>
    /// <param name="interpol">pen's interpol value.</param>
    /// <param name="marker">pen's marker used.</param>
    /// <param name="showLegend">indicates if is necessary show pen in the legend area.</param>
    /// <param name="showSpcMin">indicates if is necessary calculate and show SPC - Minimum.</param>
    /// <param name="showSpcMax">indicates if is necessary calculate and show SPC - Maximum.</param>
    /// <param name="showSpcAvg">indicates if is necessary calculate and show SPC - Average.</param>
    /// <param name="showSpcDev">indicates if is necessary calculate and show SPC - Standard Deviation.</param>
    /// <param name="spcDevSigma">indicates the Standard deviation used.<para>Accepted values: 1, 2 and 3 - default value = 2</para></param>
    public void AddPen(string tagName, string description, int lineStyle, double thickness, string penColor, bool interpol, int marker, bool showLegend, bool showSpcMin, bool showSpcMax, bool showSpcAvg, bool showSpcDev, int spcDevSigma)
    {
        // A null or empty tag name adds no pen and logs nothing.
        if (string.IsNullOrEmpty(tagName))
            return;

        // Valid line style indexes are 0 to 4; anything outside is logged as an error and falls
        // back to 0 so the pen is still created.
        if (lineStyle < 0 || lineStyle > 4)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, string.Format(StringTable.Trend_InvalidParameterCreate, StringTable.Trend_LineStyleParameter, tagName));
            lineStyle = 0;
        }

        // Valid marker indexes are 0 to 2; out-of-range values are logged and reset to 0.
        if (marker < 0 || marker > 2)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, string.Format(StringTable.Trend_InvalidParameterCreate, StringTable.Trend_MarkerParameter, tagName));
            marker = 0;
        }

        // Sigma accepts 1, 2 or 3 and falls back to 2 otherwise. The error is logged only when the
        // deviation is actually shown, so a bad sigma with showSpcDev off is corrected silently.
        if (spcDevSigma < 1 || spcDevSigma > 3)
        {
            if (showSpcDev)
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, string.Format(StringTable.Trend_InvalidParameterCreate, StringTable.Trend_SpcSigmaDeviationParameter, tagName));
            spcDevSigma = 2;
        }

        Trend.Pena p = new(null)
        {
            OriginalTag = tagName,
            Tag = tagName
        };

        p.CompiledObject = CompiledObject;

        p.NumberOfDecimals = NumberOfDecimals.Value;

        // This placeholder description is treated as no description.
        if (description == "?????")
            description = string.Empty;

        p.Description = description;
        // OriginalTag is set again from Tag after the initializer, so both always end up equal to
        // tagName.
        p.OriginalTag = p.Tag;

        p.IndexLineStyle = lineStyle;
        p.Thickness = thickness;
        p.IsInterpol = interpol;
        p.IndexMarkerType = marker;
        p.ShowInLegend = showLegend;
        p.SPC_Min = showSpcMin;
        p.SPC_Max = showSpcMax;
        p.SPC_Average = showSpcAvg;
        p.SPC_StandardDeviation = showSpcDev;
        // The pen stores sigma as a zero-based index, so sigma 1, 2, 3 becomes index 0, 1, 2; the
        // default sigma 2 is stored as 1.
        p.Spc_StandardDeviationSigmaIndex = spcDevSigma - 1;

        // An unparsable color string throws from ConvertFromString; the pen is logged and drawn in
        // black instead of aborting the call.
        try { p.PenColor = new BrushConverter().ConvertFromString(penColor) as SolidColorBrush; } catch (Exception) { RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, string.Format(StringTable.Trend_InvalidParameterCreate, StringTable.Trend_PenColorParameter, tagName)); p.PenColor = new BrushConverter().ConvertFromString("Black") as SolidColorBrush; }

        // Once the control is loaded the pen is handed over at once and marked initialized. Before
        // that it is only queued in the dictionary below, keyed by the pen, with an empty inner
        // dictionary.
        if (suiteTrend.IsLoaded)
        {
            PenaSetCalcules(p);
            p.Initialized = true;
            return;
        }

        if (_previousSkinOptions == null)
            _previousSkinOptions = new Dictionary<Microsoft.Research.DynamicDataDisplay.IPena, Dictionary<string, string>>();

        // The queue is locked for the add, and a pen already queued is not added twice.
        lock (_previousSkinOptions)
        {
            if (!_previousSkinOptions.ContainsKey(p))
                _previousSkinOptions.Add(p, new Dictionary<string, string>());
        }
    }

    #endregion AddPen Method
}
