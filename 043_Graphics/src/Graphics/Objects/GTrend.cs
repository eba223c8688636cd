/*
 * Defines a serializable trend display object whose persisted settings (trend definitions, three
 * brushes, decimal settings and visibility flags) are written through DataContract members.
 * CreateComponent builds the visual tree: a ScrollViewer wraps a Grid that hosts a
 * SuiteTrendObject configured from those settings and sized to the object's Size. The
 * ScrollViewer, Grid and trend control are created once and reused on later calls, but a new
 * converter is made on every call. LoadContainer and CleanContainer bind and unbind the Background
 * and PlotAreaBrush expressions to this instance.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Microsoft.Research.DynamicDataDisplay;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Kernel.Tag;

namespace Graphics.Objects
{
    [DataContract(Name = "GTrend", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GTrend")]
    public partial class GTrend :
        AbstractGObjectWithoutAction,
        IEventHandler,
        INumberOfDecimals
    {
        [DataMember(Name = "TrendDefinitions")]
        private GTrendDefinitions trendDefinitions = new GTrendDefinitions();

        /// <summary>
        /// IsRequired = false lets serialized data that lacks this element still deserialize.
        /// </summary>
        [DataMember(Name = "Background", IsRequired = false)]
        private GPropBrush backgroundBrush = new GPropBrush();

        [DataMember(Name = "PlotAreaBrush", IsRequired = false)]
        private GPropBrush plotAreaBrush = new GPropBrush();

        [DataMember(Name = "ToolbarBrush", IsRequired = false)]
        private GPropBrush toolbarBrush = new GPropBrush();

        [DataMember(Name = "NumberOfDecimals")]
        private GNumberOfDecimals numberOfDecimals = new GNumberOfDecimals() { UseDefault = true };

        [DataMember(Name = "TrendShownSettings")]
        private GTrendShownSettings trendShownSettings = new GTrendShownSettings();

        /// <summary>
        /// Transparent background and plot-area brushes let whatever sits behind the control show
        /// through, while the toolbar gets a fixed solid color.
        /// </summary>
        public GTrend()
        {
            trendDefinitions.SetDefaultValues();
            backgroundBrush.SelectedBrush = Brushes.Transparent;
            plotAreaBrush.SelectedBrush = Brushes.Transparent;
            toolbarBrush.SelectedBrush = new SolidColorBrush(Color.FromRgb(238, 245, 253));
        }

        [Browsable(false)]
        public override string NamePrefix
        {
            get { return StringTable.GTrend_NamePrefix; }
        }

        #region Statics

        private static GTrend
            defaultInstance;

        #endregion

        #region Members

        private Trend.SuiteTrendObject
            suiteTrend;
        private ScrollViewer
            scrollViewer;
        private Grid
            contentGrid;

        private bool isLoaded;
        private DateTime lastMouseActionTime;

        private ITagProperty initialDateTag;
        private ITagProperty endDateTag;

        private IEvent startEvent;
        private IEvent stopEvent;

        private DateTime? initialDate;
        private DateTime? endDate;

        /// <summary>
        /// Both are stamped with the time the instance is constructed, not the time it is loaded or
        /// shown.
        /// </summary>
        private DateTime lastEndDateChange = DateTime.Now;
        private DateTime endTime = DateTime.Now;
        private TimeSpan? duration;

        private CancellationTokenSource cancellationSource;
        private CancellationToken cancellationToken;

        #endregion

        #region Properties

        private Dictionary<IPena, Dictionary<string, string>>
            m_Dictionary = new Dictionary<IPena, Dictionary<string, string>>();
        private string
            label = "";
        private int
            interval = 2000;
        private GTrendConverter
            converter;
        private GBrushes
            brushes;

        #endregion

        /// <summary>
        /// Returns the ScrollViewer as the root element; the Grid and trend control are nested
        /// inside it.
        /// </summary>
        protected override FrameworkElement CreateComponent()
        {
            // Existing viewer and grid are kept so a repeated call does not replace the elements
            // already built.
            if (scrollViewer == null)
            {
                scrollViewer = new ScrollViewer();
            }

            if (contentGrid == null)
            {
                contentGrid = new Grid();
            }

            // The converter is replaced on every call, unlike the visual elements above.
            converter = new GTrendConverter(this);

            scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

            // The trend control and its settings are fixed when it is first built; later calls
            // reuse it without rereading TrendDefinitions or TrendShownSettings.
            if (suiteTrend == null)
            {
                List<string> list = null;
                // With LimitAdditionalPens the allowed-pen list is the cloned additional pens plus
                // each initial pen's tag with "@" removed, skipping duplicates; for example
                // additional ["A"] and initial tags "@A", "B" give ["A", "B"]. Otherwise the list
                // stays null.
                if (trendDefinitions != null && trendDefinitions.LimitAdditionalPens)
                {
                    list = trendDefinitions.CloneAdditionalPens();
                    foreach (Graphics.Objects.Trend.Pena item in trendDefinitions.InitialPens)
                    {
                        if (!list.Contains(item.Tag.Replace("@", "")))
                        {
                            list.Add(item.Tag.Replace("@", ""));
                        }
                    }
                }

                // Arguments are positional, so their order must match the SuiteTrendObject
                // constructor exactly; each visibility flag is read through .Value.
                suiteTrend = new Trend.SuiteTrendObject(list, TrendDefinitions.ShowPenArea, TrendDefinitions.StartPaused, TrendShownSettings.ShowPlay.Value, TrendShownSettings.ShowPause.Value,
                    TrendShownSettings.ShowAddPen.Value, TrendShownSettings.ShowSingleMultiScale.Value, TrendShownSettings.ShowAdjustScale.Value, TrendShownSettings.ShowPensDatagrid.Value,
                    TrendShownSettings.ShowZoomPositive.Value, TrendShownSettings.ShowZoomNegative.Value, TrendShownSettings.ShowCursorColor.Value, TrendShownSettings.ShowTag.Value, TrendShownSettings.ShowDescription.Value,
                    TrendShownSettings.ShowSample.Value, TrendShownSettings.ShowLineStyle.Value, TrendShownSettings.ShowThickness.Value, TrendShownSettings.ShowPenColor.Value, TrendShownSettings.ShowInterpolated.Value,
                    TrendShownSettings.ShowMin.Value, TrendShownSettings.ShowCursorValue.Value, TrendShownSettings.ShowMax.Value, TrendShownSettings.ShowReset.Value, TrendShownSettings.ShowMarker.Value,
                    TrendShownSettings.ShowShowLegend.Value, TrendShownSettings.ShowHide.Value, TrendShownSettings.ShowSPC.Value, TrendShownSettings.ShowRemove.Value, TrendShownSettings.ShowTagValue.Value);

                // Replaces the plotter's built-in context menu with the suite's own menu.
                suiteTrend.trendObject.Plotter.DefaultContextMenu = new SuiteDefaultContextMenu();
                suiteTrend.Width = Size._Width;
                suiteTrend.Height = Size._Height;
            }

            contentGrid.Children.Add(suiteTrend);

            // The grid takes the same size as the trend control, so the ScrollViewer shows scroll
            // bars only when its viewport is smaller than that size.
            contentGrid.Width = Size._Width;
            contentGrid.Height = Size._Height;
            scrollViewer.Content = contentGrid;

            // The background is set first and then CreateGifBackground is applied to the trend
            // control; the plot area's central grid gets the same treatment with PlotAreaBrush.
            if (suiteTrend != null && Background != null)
            {
                suiteTrend.Background = Background.SelectedBrush;
                Background.CreateGifBackground(suiteTrend);

                suiteTrend.trendObject.Plotter.CentralGrid.Background = PlotAreaBrush.SelectedBrush;
                PlotAreaBrush.CreateGifBackground(suiteTrend.trendObject.Plotter.CentralGrid);
            }

            return scrollViewer;
        }

        public override void LoadContainer()
        {
            // On a thread named "SaveHTMLThread" the method returns before the base load, so the
            // brush expressions are not bound to this container.
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            base.LoadContainer();

            // Binding the expressions to this instance lets the brush expressions evaluate against
            // this object.
            Background.Expression.Container = this;
            PlotAreaBrush.Expression.Container = this;
        }

        public override void CleanContainer()
        {
            // Mirrors LoadContainer: after the base cleanup the expressions are unbound by
            // clearing their container.
            base.CleanContainer();

            Background.Expression.Container = null;
            PlotAreaBrush.Expression.Container = null;
        }
    }
}
