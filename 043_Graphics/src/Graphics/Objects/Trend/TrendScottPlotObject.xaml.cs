/*
 * Hosts a ScottPlot chart (the XAML element Trend) inside a WPF user control for plotting pens
 * over time. The constructor sets the bottom axis to date-time ticks and re-runs FormatDateTicks
 * before every render. In runtime mode it also wires the mouse handlers, a half-second play timer
 * and a custom context menu; otherwise it disables the plot. Subscribe attaches or detaches an
 * engine and builds or clears the pens to match. LoadInfos and CustomizeTrend choose which areas,
 * toolbar buttons and pen-grid columns are shown, and UpdateBrushes copies WPF brushes onto the
 * plot backgrounds and redraws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

using Kernel.Engine;
using ScottPlot;
using ScottPlot.Plottables;
using ConfigSuite.RuntimeConfiguration;

using Color = ScottPlot.Color;
using DateTime = System.DateTime;
using TextBox = System.Windows.Controls.TextBox;
using Timer = System.Threading.Timer;


namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        #region Field
        

        private ObservableCollection<Pena> pens = new ObservableCollection<Pena>();
        private Timer refreshTimer;
        private bool IsLive;
        private IEngine engine;
        private bool IsOverlayMode;
        private List<string> additionalPens = new List<string>();

        private DateTime startDate;
        private DateTime endDate;
        private DispatcherTimer playTimer;
        private TextBox startDateTextBox;
        private TextBox EndDateTextBox;
        private double BottomLimit;
        private double TopLimit;
        public int SpcLineIndex;
        private AxisLine axScottPlot;
    
        private VerticalLine cursorLine = null;
        private bool IsCursorVisible = false;
        private bool isDragging;
        private ScottPlot.IAxis xAxis = null;
        private bool isAutoScaling;

        private IComparer<PropertyInfo> propertyComparer;
        private List<PropertyInfo> colorProperties;
        private Dictionary<string, string> colorNamesByArgb;

        private TimeSpan duration;
        private DateTime cursorTimestamp;
        private string selectedImageName;
        private string backgroundImageName;
        private string durationText;


        private TextBox tbThickness;

        private PropertyChangedEventHandler propertyChangedHandler;
        public bool disposed;
        #endregion

        /// <summary>
        /// Passes an empty list, so additionalPens is never null when this constructor is used.
        /// </summary>
        public TrendScottPlotObject() : this(new List<string>())
        {
        }

        private WPFHelpers.Converters.ExponentialToDoubleConverter exponentialConverter = new WPFHelpers.Converters.ExponentialToDoubleConverter();
        public Dictionary<Pena, List<Pena>> DicPenasSpc = new Dictionary<Pena, List<Pena>>();
        public double SpcThickness = 1d;
        private string dataUnit = "";
        private int decimalPlaces = 2;
        private bool isFirstUpdate = true;
        private int cursorColorIndex = -1;
        private Color cursorColor = ScottPlot.Colors.Black;
        private bool isLegendVisible = true;
        private DateTime CommittedStartDate = DateTime.Now;
        private DateTime CommittedEndDate = DateTime.Now;
        private Visibility areaVisibility = Visibility.Collapsed;
        private bool isPlotEnabled = true;
        private List<CheckBox> checkBoxes = new List<CheckBox>();
        private List<TextBox> textBoxes = new List<TextBox>();

        public TrendScottPlotObject(List<string> additionalPens)
        {
            // Trend and the other named XAML elements are only assigned by this call, so every
            // statement below depends on it running first.
            InitializeComponent();

            this.additionalPens = additionalPens;
            Trend.Plot.Axes.DateTimeTicksBottom();
            // Ticks are reformatted on each RenderStarting event rather than once, so the labels
            // follow every pan or zoom of the time axis.
            Trend.Plot.RenderManager.RenderStarting += FormatDateTicks;

            // Outside runtime no mouse handlers, play timer or menu are created, so playTimer
            // stays null and the plot only renders.
            if (Program.IsRuntime)
            {
                Trend.MouseDown += OnPlotMouseDown;
                Trend.MouseUp += OnPlotMouseUp;
                Trend.MouseMove += OnPlotMouseMove;
                Trend.PreviewMouseWheel += OnPlotMouseWheel;

                playTimer = new DispatcherTimer();
                playTimer.Tick += new EventHandler(OnTimerTick);
                // The timer is created with a 500 ms interval but is not started here; OnTimerTick
                // runs only after something calls Start on it.
                playTimer.Interval = TimeSpan.FromMilliseconds(500);

                BuildContextMenu();
            }
            else
            {
                Trend.IsEnabled = false;
            }
        }

        private void BuildContextMenu()
        {
            // Clearing first removes ScottPlot's default menu entries, so only the six entries
            // below appear, in this order.
            Trend.Menu.Clear();
            Trend.Menu.Add(ConfigSuite.Internationalization.StringTable.TrendScottPlot_ContextMenu_FitToNow, OnPlotActionPrimary);
            Trend.Menu.Add(ConfigSuite.Internationalization.StringTable.TrendScottPlot_ContextMenu_FitScaleToView, OnPlotActionSecondary);
            Trend.Menu.Add(ConfigSuite.Internationalization.StringTable.TrendScottPlot_ContextMenu_SaveScreenshot, OnSaveImageRequested);
            // The copy entry is an inline lambda that puts an image of the current plot on the
            // clipboard, with no separate handler method.
            Trend.Menu.Add(ConfigSuite.Internationalization.StringTable.TrendScottPlot_ContextMenu_CopyScreenshot, c => c.Plot.Copy.ImageToClipboard());
            Trend.Menu.Add(ConfigSuite.Internationalization.StringTable.TrendScottPlot_ContextMenu_SetCursorHere, ApplyPlotSettings);
            Trend.Menu.Add(ConfigSuite.Internationalization.StringTable.TrendScottPlot_ContextMenu_RemoveCursor, OnRemoveCursorRequested);
        }


        /// <summary>
        /// The engine is stored before InitMinMaxPen runs, so that method can use it. On
        /// deactivation the field is set to null before RemoveAllPens runs.
        /// </summary>
        public void Subscribe(IEngine e, bool activate)
        {
            engine = activate ? e : null;
            if (activate)
            {
                InitMinMaxPen();
            }
            else
            {
                RemoveAllPens();
            }
        }

        /// <summary>
        /// Only stores the flags; isMultiScale goes into IsOverlayMode and the other three are
        /// passed to their visibility properties.
        /// </summary>
        public void LoadInfos(bool isMultiScale, bool showToolbar, bool showTimestampArea, bool showPenArea)
        {
            IsOverlayMode = isMultiScale;
            ShowToolbar = showToolbar;
            ShowTimestampArea = showTimestampArea;
            ShowPenArea = showPenArea;
        }

        public void UpdateBrushes(Brush brushBackground, SolidColorBrush sbcPlotArea)
        {
            if (brushBackground != null)
            {
                // The as casts let one Brush be tested for both kinds; a gradient or other brush
                // leaves the figure background color unchanged.
                var brushGradientBackground = brushBackground as SolidColorBrush;
                if (brushGradientBackground != null)
                    Trend.Plot.FigureBackground.Color = new Color(brushGradientBackground.Color.R, brushGradientBackground.Color.G, brushGradientBackground.Color.B, brushGradientBackground.Color.A);

                var brushImage = brushBackground as ImageBrush;
                if (brushImage != null && brushImage.ImageSource != null)
                {
                    // Only the file name is kept from the image source and looked up in the local
                    // or remote images folder, so a source ending in bg.png resolves to
                    // ImagesPath/bg.png on a local client.
                    var imageSource = System.IO.Path.GetFileName(brushImage.ImageSource.ToString());
                    string imagePath;
                    if (!ConfigSuite.RuntimeConfiguration.Program.IsRemoteViewer)
                        imagePath = System.IO.Path.Combine(Kernel.Helpers.Paths.ImagesPath, imageSource);
                    else
                        imagePath = System.IO.Path.Combine(Kernel.Helpers.Paths.RemoteImagesPath, imageSource);

                    // A missing file is skipped silently and the data background keeps whatever
                    // image it already had.
                    if (System.IO.File.Exists(imagePath))
                        Trend.Plot.DataBackground.Image = new ScottPlot.Image(imagePath);
                }
                    
            }

            // The plot-area color is applied separately from the figure background, so either
            // argument may be null without affecting the other.
            if(sbcPlotArea != null)
            {
                Trend.Plot.DataBackground.Color = new Color(sbcPlotArea.Color.R, sbcPlotArea.Color.G, sbcPlotArea.Color.B, sbcPlotArea.Color.A);
            }

            // Refresh runs once, after all background changes, whichever of the brushes were null.
            Trend.Refresh();
        }

        public void CustomizeTrend(bool showPenArea, bool showPlay, bool showPause, bool showAddPen, bool showSingleMultiScale, 
            bool showAdjustScale, bool showPensDatagrid, bool showZoomPositive, bool showZoomNegative, bool showCursorColor, bool showTag, 
            bool showDescription, bool showSample, bool showLineStyle, bool showThickness, bool showPenColor, bool showInterpolated, 
            bool showMin, bool showCursorValue, bool showMax, bool showReset, bool showMarker, bool showShowLegend, bool showHide, bool showSPC, bool showRemove, bool showTagValue)
        {
            // The flags are split in two: the toolbar buttons and cursor color go to
            // UpdateToolbarVisibility, while showPenArea and every pen-grid column flag go to
            // ApplyColumnVisibility.
            UpdateToolbarVisibility(showPlay, showPause, showAddPen, showSingleMultiScale, showAdjustScale, showPensDatagrid, showZoomPositive, showZoomNegative, showCursorColor);
            ApplyColumnVisibility(showPenArea, showTag, showDescription, showSample, showLineStyle, showThickness, showPenColor, showInterpolated, showMin, showCursorValue, showMax, showReset, showMarker, showShowLegend, showHide, showSPC, showRemove, showTagValue);
        }
    }
}
