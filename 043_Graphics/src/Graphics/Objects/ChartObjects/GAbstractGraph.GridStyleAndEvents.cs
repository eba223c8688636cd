/*
 * Keeps a chart object's grid lines, preview look and change handlers in step with its
 * configuration. UpdatePreview reapplies the background, plot area, grid border, legend, title,
 * rounding and grid lines from Config. SetNotificationChange wires screen-tag callbacks and
 * property-changed and property-changing handlers, with fewer handlers in validation, runtime or
 * already-subscribed states. When screen tags change, the graph drops its engine subscription,
 * lets the derived graph rebuild its series, then subscribes again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls.DataVisualization.Charting;
using Graphics.Objects.Properties;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ConfigSuite;
using XamlAnimatedGif;
using System.CodeDom.Compiler;
using System.Windows.Shapes;

namespace Graphics.Objects.ChartObjects
{
    public partial class GAbstractGraph : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        #region Grid Style

        /// <summary>
        /// Pie graphs have no grid lines, so they return at once. X axes show vertical lines from
        /// ShowVerticalLines and Y axes show horizontal lines from ShowHorizontalLines, each with a
        /// new gray stroke style built on every call.
        /// </summary>
        public void updateGridLinesVisibility()
        {
            if (this is GPieGraph)
                return;

            foreach (var axis in _chart.ActualAxes)
            {
                // Only DisplayAxis exposes ShowGridLines and GridLineStyle, so other axis kinds
                // are left unchanged.
                if (axis is DisplayAxis daxis)
                {
                    Style horizontalGridLineStyle = null;
                    Style verticalGridLineStyle = null;

                    if (daxis.Orientation == AxisOrientation.X)
                    {
                        verticalGridLineStyle = new Style(typeof(Line));
                        verticalGridLineStyle.Setters.Add(new Setter(Line.StrokeProperty, Brushes.Gray));
                        daxis.ShowGridLines = Config.ShowVerticalLines.Value;
                        // When the lines are hidden the style is cleared to null rather than
                        // keeping the gray one.
                        if (Config.ShowVerticalLines.Value)
                            daxis.GridLineStyle = verticalGridLineStyle;
                        else
                            daxis.GridLineStyle = null;
                    }

                    if (daxis.Orientation == AxisOrientation.Y)
                    {
                        horizontalGridLineStyle = new Style(typeof(Line));
                        horizontalGridLineStyle.Setters.Add(new Setter(Line.StrokeProperty, Brushes.Gray));
                        daxis.ShowGridLines = Config.ShowHorizontalLines.Value;
                        if (Config.ShowHorizontalLines.Value)
                            daxis.GridLineStyle = horizontalGridLineStyle;
                        else
                            daxis.GridLineStyle = null;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns false with nothing registered if the base call fails.
        /// </summary>
        public override bool SetNotificationChange()
        {
            if (!base.SetNotificationChange())
                return false;

            Config.SetNotificationChanges();

            Config.RegisterGetScreenTag(GetScreenTags);
            Config.RegisterScreenTagChangedEvent(Config_ScreenTagChangedEvent);

            // While the application is being validated, only the screen-tag callbacks above are
            // wired and no property handlers are added.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return true;

            Config.RegisterOnPropertyChanged(ProcessPropertyChanged);

            Title.RegisterOnPropertyChanged(ProcessPropertyChanged);
            TitleFormat.RegisterOnPropertyChanged(ProcessPropertyChanged);
            TitleHorizontalAlignment.RegisterOnPropertyChanged(ProcessPropertyChanged);
            LegendFormat.RegisterOnPropertyChanged(ProcessPropertyChanged);

            LegendSize.Height.RegisterOnPropertyChanged(ProcessPropertyChanged);
            LegendSize.Width.RegisterOnPropertyChanged(ProcessPropertyChanged);

            // Both legend dimensions share one validator, so neither can be set below zero.
            LegendSize.Width.RegisterOnAcceptValueDouble(ValidateLegendSize);
            LegendSize.Height.RegisterOnAcceptValueDouble(ValidateLegendSize);

            numberOfDecimals.RegisterOnPropertyChanged(ProcessPropertyChanged);

            // Property-changing handlers are added only when the graph is not already subscribed
            // and the program is not running as runtime.
            if (IsSubscribed)
                return true;

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                return true;

            Config.RegisterOnPropertyChanging(ProcessPropertyChanging);

            Title.RegisterOnPropertyChanging(ProcessPropertyChanging);
            TitleFormat.RegisterOnPropertyChanging(ProcessPropertyChanging);
            TitleHorizontalAlignment.RegisterOnPropertyChanging(ProcessPropertyChanging);
            LegendFormat.RegisterOnPropertyChanging(ProcessPropertyChanging);

            LegendSize.Height.RegisterOnPropertyChanging(ProcessPropertyChanging);
            LegendSize.Width.RegisterOnPropertyChanging(ProcessPropertyChanging);

            numberOfDecimals.RegisterOnPropertyChanging(ProcessPropertyChanging);

            return true;
        }

        /// <summary>
        /// A negative value such as -1 is rejected with the localized legend size message, while 0
        /// is accepted. A null newValue also passes, because comparing null with 0 yields false.
        /// </summary>
        private bool ValidateLegendSize(GValidatedPropEditDouble editor, ref double value, double? newValue, ref string errorMessage)
        {
            if (newValue < 0)
            {
                errorMessage = ConfigSuite.Internationalization.StringTable.LegendSize_Error;
                return false;
            }
            return true;

        }

        /// <summary>
        /// The graph keeps no compiled object of its own; reads and writes go straight to Config,
        /// so both always see the same value.
        /// </summary>
        [Browsable(false)]
        public override IDocumentLogic CompiledObject
        {
            get
            {
                return Config.CompiledObject;
            }
            set
            {
                Config.CompiledObject = value;
            }

        }

        [Browsable(false)]
        public bool UpdatingProperties { get { return isUpdating; } set { isUpdating = value; } }

        public void Config_ScreenTagChangedEvent()
        {
            // The subscription is turned off while UpdateSeries runs and turned back on after it,
            // so series are rebuilt while the graph is unsubscribed.
            Config.Subscribe(engine, false, this);
            UpdateSeries();
            Config.Subscribe(engine, true, this);
        }

        /// <summary>
        /// Empty hook; derived graphs override it to rebuild their series.
        /// </summary>
        public virtual void UpdateSeries()
        {
        }

        private Dictionary<string, string> GetScreenTags()
        {
            // Falls back to a new empty dictionary when the parent document, its screen tags or
            // their dictionary is null, so callers never receive null.
            if (ParentDocument != null && ParentDocument.ScreenTags != null && ParentDocument.ScreenTags.Dic != null)
                return ParentDocument.ScreenTags.Dic;
            else
                return new Dictionary<string, string>();
        }

        #region IEventHandler

        /// <summary>
        /// Default does nothing; derived graphs override it to react to tag events.
        /// </summary>
        public virtual void ProcessEvent(Kernel.Tag.IEvent ev)
        {
        }

        #endregion

        /// <summary>
        /// Sets the plain background first. The background brush's CreateGifBackground then plays
        /// its picture over the chart when it is an animated GIF.
        /// </summary>
        public virtual void UpdatePreview()
        {
            // The solid brush is set before the GIF step so the chart has a background even when
            // no animation is created.
            _chart.Background = Config.BackgroundColor.SelectedBrush;
            PropBrushToGPropBrush(Config.BackgroundColor).CreateGifBackground(_chart);
            createPlotAreaStyle(Config.PlotAreaColor.SelectedBrush);
            updateGridBorder(Config.ShowGridBorder.Value);
            updateLegend(null);
            updateTitleStyle();
            SetLegendItemStyle();
            updateRoundValues();
            // Grid lines come last, after the plot area and border styles are applied.
            updateGridLinesVisibility();
        }
    }
}
