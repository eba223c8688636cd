/*
 * Builds a scatter or line chart from its configuration and, at runtime, reloads its data in the
 * background. LoadComponentData forces the chart type. A subscribed runtime chart then starts a
 * reload through InitReloadChart, an unsubscribed one cancels any reload, and design mode only
 * previews. InitReloadChart prepares chartSeries, sets isReloading and starts RunUpdateLoop on the
 * thread pool under a fresh cancellation token. ApplySeriesStyles uses the prepared series once
 * per reload, then clears them. Cancellation from the token or the global abort flag surfaces as
 * OperationCanceledException, which SetObjectInitValues swallows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media;

using Graphics.Objects.ScriptObjects;
using Editors.PropertyObjects;

using System.Threading;
using System.Windows.Threading;
using WPFHelpers.Converters;
using System.Runtime.Serialization;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects.ChartObjects {
	[AttributeDisplayName("DisplayName_GScatterGraph"),
		DataContract(Name = "GScatterGraph", Namespace = "Graphics.Objects.ChartObjects")]
	public partial class GScatterGraph : GAbstractGraph
    {
        /// <summary>
        /// Captured from the calling thread in InitReloadChart and set back to null by
        /// FinalizeReloadChart.
        /// </summary>
        Dispatcher dispatcher;

        /// <summary>
        /// While this source is non-null and not cancelled, a reload counts as active and
        /// InitReloadChart refuses to start another.
        /// </summary>
        CancellationTokenSource cancellationSource;
        CancellationToken cancellationToken;

        /// <summary>
        /// Set by InitReloadChart and cleared on the first pass of ApplySeriesStyles, so series are
        /// applied only once per reload.
        /// </summary>
        bool isReloading;

        /// <summary>
        /// Series built by Config.GetSeries; ApplySeriesStyles consumes them and resets this to
        /// null, so the next pass rebuilds them from Config.
        /// </summary>
        List<DataPointSeries> chartSeries;
        ExponentialToDoubleConverter exponentialConverter = new ExponentialToDoubleConverter();

        bool isLoaded;

        static readonly DateTime UnixEpoch;

        [System.ComponentModel.Browsable(false)]
        public override string NamePrefix
        {
            get
            {
                return ConfigSuite.Internationalization.StringTable.GScatterGraph_NamePrefix;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public List<DataPointSeries> ChartDataPointSeries
        {
            get
            {
                return chartSeries;
            }
        }

        protected override void LoadComponentData()
        {
            if (!CheckViability())
                return;

            base.LoadComponentData();

            // Pins the chart type selector to a fixed entry every time data loads, overriding any
            // other selection.
            Config.ChartType.SelectedIndex = 4;

            // The runtime branches return before the legend and notification setup below;
            // ApplySeriesStyles performs those steps itself at the end of a reload.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                if (IsSubscribed)
                {
                    InitReloadChart();
                    return;
                }

                FinalizeReloadChart();
                return;
            }
            else if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
                UpdatePreview();

            SetLegendItemStyle();

            SetNotificationChanges();
        }

        protected override void InitReloadChart()
        {
            // A null source on the first call, or a cancelled one after FinalizeReloadChart, lets
            // a new reload start.
            if (cancellationSource != null)
                if (!cancellationSource.IsCancellationRequested)
                    return;

            isReloading = true;

            chartSeries = Config.GetSeries(Config.SubType.SelectedIndex, NumberOfDecimals.Value);

            // CurrentDispatcher gives the dispatcher of whichever thread calls this, normally the
            // UI thread that loaded the chart.
            dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            cancellationSource = new CancellationTokenSource();
            cancellationToken = cancellationSource.Token;

            // A token passed to Task.Run only stops the task from starting if it is already
            // cancelled; once RunUpdateLoop runs it must watch the token itself.
            System.Threading.Tasks.Task.Run(new Action(RunUpdateLoop), cancellationToken);

            if (Config.SubType.SelectedIndex == 1)
                UpdatePreview();
        }

        protected override void FinalizeReloadChart()
        {
            if (cancellationSource != null)
            {
                // The source is cancelled but kept, so the IsCancellationRequested check in
                // InitReloadChart passes on the next reload.
                cancellationSource.Cancel();

                dispatcher = null;
            }
        }

        public override Type getScriptWrapper()
        {
            return typeof(IScatterGraph);
        }

        public override IAbstractGObject getScriptWrapperObject()
        {
            return new ScriptGScatterGraph(this);
        }

        public override void SetObjectInitValues()
        {
            base.SetObjectInitValues();

            // Resets every existing chart series to line type 0 and thickness 1.0 before the
            // prepared styles are applied.
            for (int itr = 0; itr < _chart.Series.Count; itr++)
            {
                ChangeLineType(itr, 0);
                ChangeSerieThickness(itr, 1.0);
            }

            // Cancellation is expected here and is dropped silently. A token that was never
            // created by InitReloadChart is the default token, which never cancels.
            try
            {
                ApplySeriesStyles();
            }
            catch (OperationCanceledException) { }
        }

        public override void UpdateSeries()
        {
            chartSeries = Config.GetSeries(Config.SubType.SelectedIndex, NumberOfDecimals.Value);
        }

        #region Private Methods

        private void ApplySeriesStyles()
        {
            cancellationToken.ThrowIfCancellationRequested();

            if (ConfigSuite.RuntimeConfiguration.Program.AbortAllGraphicsThreads)
                throw new OperationCanceledException();

            if (disposed)
                return;

            // Outside a reload this returns without touching the chart.
            if (!isReloading)
                return;

            isReloading = false;

            if (chartSeries == null)
                chartSeries = Config.GetSeries(Config.SubType.SelectedIndex, NumberOfDecimals.Value);

            // When the counts match, the existing chart series are kept and only rebound to new
            // data. Otherwise the prepared series are added as new ones. With three configured
            // series and three on the chart, the chart series are rebound; with none on the chart,
            // three are added.
            if (chartSeries.Count == _chart.Series.Count)
            {
                for (int itr = 0; itr < chartSeries.Count; itr++)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    DataPointSeries sourceSeries = chartSeries[itr];
                    DataPointSeries dataSeries = _chart.Series[itr] as DataPointSeries;
                    // Chart series that are not DataPointSeries are left untouched.
                    if (dataSeries == null)
                        continue;

                    if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    {
                        Style myStyle = CreateSeriesStyle(itr, dataSeries);
                        if (myStyle != new Style())
                            dataSeries.DataPointStyle = myStyle;
                    }

                    // Clearing ItemsSource first forces a rebind even when the new source is the
                    // same collection reference, since re-setting an equal value raises no change.
                    dataSeries.ItemsSource = null;
                    dataSeries.ItemsSource = sourceSeries.ItemsSource;
                }

                UpdateSeriesMinMaxValues();
            }
            else
            {
                for (int itr = 0; itr < chartSeries.Count; itr++)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    DataPointSeries myDPS = chartSeries[itr];

                    if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    {
                        Style myStyle = CreateSeriesStyle(itr, myDPS);
                        if (myStyle != new Style())
                            myDPS.DataPointStyle = myStyle;
                    }

                    // Only series added here get OnSeriesLoaded, which sets up their axes once WPF
                    // has loaded them.
                    AddSeries(myDPS);
                    myDPS.Loaded += OnSeriesLoaded;
                }
            }

            UpdateTitle();

            // For a non-black axis color, OnAxisTaskContinued is run as a continuation of a 100 ms
            // delay task.
            if (!Config.AxisColor.SelectedBrush.Equals(Brushes.Black))
                Task.Delay(100).ContinueWith(new Action<Task>(OnAxisTaskContinued));

            updateSeriesStyle();
            SetLegendItemStyle();
            SetNotificationChanges();

            chartSeries = null;
        }

        /// <summary>
        /// SubType 0 gets only a background color setter. Other subtypes use the marker style when
        /// ShowMarkers is set, else the base data point style plus the color. A null color adds no
        /// setter.
        /// </summary>
        private Style CreateSeriesStyle(int itr, DataPointSeries dataSeries)
        {
            Style style = new Style();
            if (Config.SubType.SelectedIndex == 0)
            {
                if (Config.Series[itr].Color != null)
                    style.Setters.Add(new Setter(Control.BackgroundProperty, Config.Series[itr].Color));
                return style;
            }

            if (Config.ShowMarkers.Value)
                return Editors.PropertyObjects.PropChartConfig.GetDataPointStyleWithMarker(dataSeries, Config.Series[itr].Color, HasFloatTag(Config.Series[itr].Values), NumberOfDecimals.Value);

            style = Editors.PropertyObjects.PropChartConfig.GetDataPointStyle();

            if (Config.Series[itr].Color != null)
                style.Setters.Add(new Setter(Control.BackgroundProperty, Config.Series[itr].Color));

            return style;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Makes the dependent linear axis of a scatter or line series extend to the origin. It
        /// then refreshes rounding, grid lines and min/max values, which need the series' actual
        /// axes to exist.
        /// </summary>
        private void OnSeriesLoaded(object sender, RoutedEventArgs e)
        {
            UpdateLanguageChanged();

            if (sender is ScatterSeries)
            {
                if (((ScatterSeries)sender).ActualDependentRangeAxis is LinearAxis)
                    ((LinearAxis)((ScatterSeries)sender).ActualDependentRangeAxis).ExtendRangeToOrigin = true;
            }
            else if (sender is LineSeries)
            {
                if (((LineSeries)sender).ActualDependentRangeAxis is LinearAxis)
                    ((LinearAxis)((LineSeries)sender).ActualDependentRangeAxis).ExtendRangeToOrigin = true;
            }

            updateRoundValues();
            updateGridLinesVisibility();
            UpdateSeriesMinMaxValues();
        }

        #endregion

    }
}
