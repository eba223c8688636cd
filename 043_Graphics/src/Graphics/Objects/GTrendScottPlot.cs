/*
 * Defines a trend graphic object that stores its trend definitions, toolbar and column visibility
 * settings, decimal format and two brushes through data-contract serialization, and builds a
 * ScottPlot-based trend control when asked for one. The constructor fills in defaults: default
 * trend definitions and decimals, plus transparent background and plot-area brushes.
 * CreateComponent builds the control once and caches it. It passes an optional list of allowed
 * pens and a long series of visibility flags, then pauses the control if the definitions ask for
 * that. LoadContainer and CleanContainer set and clear this object as the container of both brush
 * expressions, alongside the base class work.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using ConfigSuite.Internationalization;
using ConfigSuite.AttributeHelper;
using Kernel.Tag;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    [AttributeDisplayName("DisplayName_GTrend"), System.Runtime.Serialization.DataContract(Namespace = "Graphics.Objects", Name = "GTrendScottPlot")]
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// The setter stores the new reference without SetChanging or SetChanged, so replacing the
        /// whole definitions object raises no change notification here.
        /// </summary>
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Config_TrendConfiguration")]
        [ConfigSuite.AttributeHelper.OrderCategory(1), ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_TrendDefinitions"), ConfigSuite.AttributeHelper.AttributeDescription("Description_TrendDefinitions"), ConfigSuite.AttributeHelper.AttributeCategory("Category_Configuration")]
        public GTrendDefinitions TrendDefinitions
        {
            get { return trendDefinitions; }
            set
            {
                trendDefinitions = value;
            }
        }

        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Config_TrendCustomizeArea")]
        [AttributeDescription("Description_TrendShownSettings"), AttributeDisplayName("DisplayName_TrendShownSettings"), OrderCategory(2), AttributeCategory("Category_Configuration")]
        public GTrendShownSettings TrendShownSettings
        {
            get { return trendShownSettings; }
            set
            {
                trendShownSettings = value;
            }
        }

        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_BackgroundColor")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_BackgroundColor")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_Background")]
        [System.ComponentModel.Browsable(false)]
        public GPropBrush Background
        {
            get { return backgroundBrush; }
            // The assignment sits between SetChanging and SetChanged. The changing key is
            // "TRBackground" and the changed key is "Background", so anything listening must
            // expect both names.
            set
            {
                SetChanging("TRBackground");
                backgroundBrush = value;
                SetChanged("Background");
            }
        }

        [System.ComponentModel.Browsable(false)]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_PlotAreaBrush")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_PlotAreaBrush")]
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Brushes_PlotArea")]
        public GPropBrush PlotAreaBrush
        {
            get { return plotAreaBrush; }
            set
            {
                // Same bracketing as Background, with "TRPlotAreaBrush" before the assignment and
                // "PlotAreaBrush" after it.
                SetChanging("TRPlotAreaBrush");
                plotAreaBrush = value;
                SetChanged("PlotAreaBrush");
            }
        }

        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Brushes")]
        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_GBrushes")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_GBrushes")]
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Brushes")]
        [ConfigSuite.AttributeHelper.OrderCategory(ConfigSuite.AttributeHelper.CategoryIndex.Brushes)]
        public GBrushes _Brushes
        {
            get
            {
                // After disposal this returns null and does not create a GBrushes wrapper around a
                // disposed object.
                if (disposed) return null;
                // The wrapper is created lazily on first read, bound to this object, and reused on
                // every later read.
                if (brushes == null)
                    brushes = new GBrushes(this);
                return brushes;
            }
        }

        /// <summary>
        /// The DataMember attributes sit on fields, so the data contract serializer writes these
        /// fields directly and bypasses the property setters during deserialization.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "TrendDefinitions")]
        private GTrendDefinitions trendDefinitions;
        [System.Runtime.Serialization.DataMember(Name = "TrendShownSettings")]
        private GTrendShownSettings trendShownSettings;
        [System.Runtime.Serialization.DataMember(Name = "NumberOfDecimals")]
        private GNumberOfDecimals numberOfDecimals;
        [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
        [ConfigSuite.AttributeHelper.AttributeCategory("Category_Configuration")]
        [ConfigSuite.AttributeHelper.OrderCategory(5), ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_NumberOfDecimals"), ConfigSuite.AttributeHelper.AttributeDescription("Description_NumberOfDecimals")]
        public GNumberOfDecimals NumberOfDecimals
        {
            get { return numberOfDecimals; }
            set
            {
                numberOfDecimals = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override string NamePrefix
        {
            get { return StringTable.GTrend_NamePrefix; }
        }

        /// <summary>
        /// The data contract serializer does not run constructors, so these defaults apply only to
        /// objects created in code. A deserialized object gets its values from the stream instead.
        /// </summary>
        public GTrendScottPlot()
        {
            TrendDefinitions = new GTrendDefinitions();
            numberOfDecimals = new GNumberOfDecimals();
            trendShownSettings = new GTrendShownSettings();
            // Marks the decimal count as "use default", so a new trend starts without a custom
            // number of decimals.
            numberOfDecimals.UseDefault = true;
            lastStartChange = DateTime.Now;
            lastEndChange = DateTime.Now;
            // This must come after the assignment above, because it fills the definitions object
            // that was just created.
            this.TrendDefinitions.SetDefaultValues();
            backgroundBrush = new GPropBrush();
            backgroundBrush.SelectedBrush = System.Windows.Media.Brushes.Transparent;
            plotAreaBrush = new GPropBrush();
            plotAreaBrush.SelectedBrush = System.Windows.Media.Brushes.Transparent;
            // The plot-area brush picker hides its image option. The background brush keeps it.
            plotAreaBrush.ShowImage = System.Windows.Visibility.Collapsed;
        }

        private Graphics.Objects.Trend.TrendScottPlotObject trendObject;

        /// <summary>
        /// With IsRequired false, a stream without this member leaves the field null. That is why
        /// LoadContainer and CleanContainer check the brushes for null.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Background", IsRequired = false)]
        private GPropBrush backgroundBrush;

        private ITagProperty initialDateTag;
        private ITagProperty endDateTag;
        private IEvent firstTagEvent;
        private IEvent endDateEvent;
        private DateTime lastStartChange;
        private DateTime lastEndChange;
        private DateTime initialDateValue;
        private DateTime endDateValue;
        [System.Runtime.Serialization.DataMember(Name = "PlotAreaBrush", IsRequired = false)]
        private GPropBrush plotAreaBrush;
        private GBrushes brushes;
        private static GTrendScottPlot cachedInstance;

        /// <remarks>
        /// Esta función de fábrica crea el control del grafico.
        /// </remarks>
        protected override FrameworkElement CreateComponent()
        {
            // The control is built only on the first call. Later calls return the cached instance,
            // so settings changed afterwards are not re-applied by this method.
            if (this.trendObject == null)
            {
                List<string> addingPens = null;
                // addingPens stays null unless LimitAdditionalPens is set. When it is set, the
                // list is a copy of the additional pens plus each initial pen's tag with "@"
                // removed, and no entry is added twice. For example, additional ["T1"] with
                // initial pens "@T1" and "@T2" gives ["T1", "T2"].
                if (TrendDefinitions != null && TrendDefinitions.LimitAdditionalPens)
                {
                    addingPens = TrendDefinitions.CloneAdditionalPens();
                    foreach (Graphics.Objects.Trend.Pena pen in TrendDefinitions.InitialPens)
                    {
                        if (!addingPens.Contains(pen.Tag.Replace("@", "")))
                        {
                            addingPens.Add(pen.Tag.Replace("@", ""));
                        }
                    }
                }

                trendObject = new Trend.TrendScottPlotObject(addingPens);

                // The flags are positional, so their order must match the parameter order of
                // CustomizeTrend exactly. A swap would silently show or hide the wrong button or
                // column. The first flag is false when TrendDefinitions is null.
                trendObject.CustomizeTrend(TrendDefinitions != null && TrendDefinitions.ShowPenArea,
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

                // Pausing happens after customization, so a trend configured to start paused
                // begins with live updates stopped.
                if (TrendDefinitions.StartPaused)
                {
                    trendObject.Pause();
                }
            }
            return trendObject;
        }

        /// <summary>
        /// Establece el contenedor automáticamente
        /// </summary>
        public override void LoadContainer()
        {
            // On a thread named "SaveHTMLThread" the method returns at once. Neither the base
            // container nor the brush expressions get a container there.
            if (Thread.CurrentThread.Name == "SaveHTMLThread") return;
            base.LoadContainer();
            // Each brush expression gets this object as its container so it can resolve against
            // this trend. Each brush is checked for null because deserialized objects may lack it.
            if (plotAreaBrush != null) plotAreaBrush.Expression.Container = this;
            if (backgroundBrush != null) backgroundBrush.Expression.Container = this;
        }

        public override void CleanContainer()
        {
            // This undoes LoadContainer: the base work runs first, then both brush expressions are
            // detached. Unlike LoadContainer, it has no thread-name check.
            base.CleanContainer();
            if (plotAreaBrush != null) plotAreaBrush.Expression.Container = null;
            if (backgroundBrush != null) backgroundBrush.Expression.Container = null;
        }
    }
}
