/*
 * Builds and styles a WPF toolkit Chart for a serializable graph object whose settings live in
 * property-holder fields. The constructor creates the holders and applies defaults.
 * CreateComponent supplies the Chart. LoadComponentData then pushes brushes, plot area, legend and
 * title style into it and hooks its Loaded event. OnChartLoaded refreshes the language-dependent
 * text and then either defers layout work to the dispatcher at runtime or updates rounding, grid
 * lines and preview directly. updateTitleStyle rebuilds the title Style from the title font, color
 * and alignment holders.
 */
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Kernel.Engine;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.Serialization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media;
using Kernel.Helpers;
using XamlAnimatedGif;
using System.Threading;

namespace Graphics.Objects.ChartObjects
{
    [DataContract(Name = "GAbstractGraph", Namespace = "Graphics.Objects.ChartObjects")]
    public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        #region ---------------- /// Declarations /// ----------------------------------------

        //Constructor
        public GAbstractGraph()
        {
            // Every holder is created before SetDefaults is called, and defaultsApplied is set
            // only after SetDefaults returns.
            titleEditor = new GPropEdit();
            titleExpression = new GExpr();
            titleFont = new GFont();
            titleAlignment = new GPropCombo();
            legendFont = new GFont();
            legendSize = new GSizeLegend();
            chartConfig = new GPropChartConfig();
            numberOfDecimals = new GNumberOfDecimals();
            numberOfDecimals.UseDefault = true;

            SetDefaults();
            defaultsApplied = true;

            // HasLanguage is set after SetDefaults, so it keeps this value whatever the defaults
            // did.
            titleExpression.HasLanguage = true;
        }

        //Members
        [DataMember(Name = "Title", IsRequired = false)]
        GPropEdit titleEditor;
        [DataMember(Name = "TitleExpression")]
        private GExpr titleExpression;
        [DataMember(Name = "TitleFormat")]
        GFont titleFont;
        [DataMember(Name = "TitleHorizontalAlignment")]
        GPropCombo titleAlignment;
        [DataMember(Name = "LegendFormat")]
        GFont legendFont;
        [DataMember(Name = "LegendSize")]
        GSizeLegend legendSize;
        [DataMember(Name = "Config")]
        GPropChartConfig chartConfig;
        [DataMember(Name = "NumberOfDecimals")]
        GNumberOfDecimals numberOfDecimals;
        protected Chart _chart;
        bool defaultsApplied;
        bool isUpdating;
        bool isGifAnimated;
        BrushAnimator backgroundAnimator = null;
        private static GAbstractGraph currentGraph;
        protected const string RELOAD_CHART_MUTEX = "ReloadChartMutex_";

        #endregion

        #region ---------------- /// Propirties /// -----------------------------------------

        protected Kernel.Engine.IEngine engine;

        #endregion

        #region ---------------- /// Metodos /// ---------------------------------------------

        protected void UpdateTitle()
        {
            // When the expression is marked as language, its Expr is looked up through
            // LanguageHelper. Otherwise the text comes from Title.Expression, not from
            // titleExpression.
            _chart.Title = titleExpression.IsLanguage ? LanguageHelper.GetLanguageValue(titleExpression.Expr) : Title.Expression;
        }
        protected override FrameworkElement CreateComponent()
        {
            // A disposed graph yields no element.
            if (disposed)
            {
                return null;
            }

            // changes by default ShowChartType = Collapsed
            chartConfig.ShowChartType = System.Windows.Visibility.Collapsed;

            // An existing Chart is reused, so repeated calls return the same instance.
            if (_chart == null)
            {
                _chart = new Chart();
            }

            return _chart;
        }
        protected override void LoadComponentData()
        {
            // Nothing is loaded when the viability check fails.
            if (!base.CheckViability())
            {
                return;
            }

            // Brushes are refreshed before the base load and before the background and plot area
            // brushes are read below.
            updateBrushes(true);
            base.LoadComponentData();

            Config.BackgroundColor.UpdateImageSource();
            Config.PlotAreaColor.UpdateImageSource();

            Title.IsCommonPropertyEqual = true;

            // The plain brush is assigned first; the GIF handling below then works on the same
            // chart.
            _chart.Background = Config.BackgroundColor.SelectedBrush;

            #region --- background property GIF subscription

            // Handles a background picture that may be an animated GIF (the brush's own picture
            // and dynamic settings).
            PropBrushToGPropBrush(Config.BackgroundColor).CreateGifBackground(_chart);

            #endregion

            // These steps restyle parts of the chart that already exist, so they come after the
            // base load and the background.
            createPlotAreaStyle(Config.PlotAreaColor.SelectedBrush);
            updateGridBorder(Config.ShowGridBorder.Value);
            updateLegend(null);
            updateTitleStyle();
            updateRoundValues();
            updateGridLinesVisibility();

            SetNotificationChange();
            _chart.Loaded += new RoutedEventHandler(OnChartLoaded);
        }

        private void OnChartLoaded(object sender, RoutedEventArgs e)
        {
            UpdateLanguageChanged();

            // Pie graphs stop after the language refresh; they get no rounding, grid line or
            // preview update here.
            if (this is GPieGraph)
            {
                return;
            }

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                // At runtime WaitForChartLayout is queued on the chart's dispatcher rather than
                // called here, so it runs after this handler returns; the calling thread then
                // sleeps 100 ms.
                _chart.Dispatcher.BeginInvoke(new Action(WaitForChartLayout));
                Thread.Sleep(100);
                return;
            }

            // Outside runtime, rounding and grid lines are reapplied once the chart is loaded, and
            // the preview is refreshed after a 100 ms pause.
            updateRoundValues();
            updateGridLinesVisibility();
            Thread.Sleep(100);
            UpdatePreview();
        }

        public override void LoadContainer()
        {
            // On a thread named SaveHTMLThread, neither the base container load nor the title
            // expression's container link takes place.
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
            {
                return;
            }

            base.LoadContainer();
            titleExpression.Container = this;
        }
        public override void CleanContainer()
        {
            base.CleanContainer();
            // Detaches the title expression after the base cleanup, mirroring LoadContainer.
            titleExpression.Container = null;
        }
        /// <summary>
        /// Empty hook that subclasses can override to style their series.
        /// </summary>
        public virtual void updateSeriesStyle()
        {
        }
        public void updateTitleStyle()
        {
            Style axisStyle = new Style();
            HorizontalAlignment horizontalAlignment = new HorizontalAlignment();

            // Index 1 maps to Left and 2 to Right. Index 0 and any other value, for example 5 or
            // -1, fall through to Center.
            switch (titleAlignment.SelectedIndex)
            {
                case 1: // Left
                    horizontalAlignment = HorizontalAlignment.Left; break;
                default:
                case 0: // Center
                    horizontalAlignment = HorizontalAlignment.Center; break;
                case 2: // Right
                    horizontalAlignment = HorizontalAlignment.Right; break;
            }

            axisStyle.Setters.Add(new Setter(Control.FontFamilyProperty, new FontFamily(titleFont.Family.ToString())));

            // A size of zero or less does not fall back to a default size; it collapses the title
            // to 0 by 0 instead.
            if (titleFont.Size > 0)
            {
                axisStyle.Setters.Add(new Setter(Control.FontSizeProperty, titleFont.Size));
            }
            else
            {
                axisStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, 0d));
                axisStyle.Setters.Add(new Setter(FrameworkElement.HeightProperty, 0d));
            }

            // Italic and Bold are nullable; null counts as off.
            if (titleFont.Italic != null && titleFont.Italic.Value)
            {
                axisStyle.Setters.Add(new Setter(Control.FontStyleProperty, FontStyles.Italic));
            }

            if (titleFont.Bold != null && titleFont.Bold.Value)
            {
                axisStyle.Setters.Add(new Setter(Control.FontWeightProperty, FontWeights.Bold));
            }

            axisStyle.Setters.Add(new Setter(Control.ForegroundProperty, chartConfig.TitleColor.SelectedBrush));

            axisStyle.Setters.Add(new Setter(FrameworkElement.HorizontalAlignmentProperty, horizontalAlignment));

            // The whole TitleStyle is replaced on each call, so no setter from an earlier style
            // carries over.
            _chart.TitleStyle = axisStyle;
        }

        #endregion
    }
}
