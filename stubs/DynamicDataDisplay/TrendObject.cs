// Stand-in for DynamicDataDisplay (Microsoft.Research.DynamicDataDisplay, the fork with the
// TrendObject types; outside library, not served by NuGet here): the trend control this product
// calls. It keeps its pens, their SPC pens, the time window and the point interval for real, and
// moves the window with the clock while playing; its look is a plain plotter with one line per pen
// (no toolbar, pen grid or legend).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Microsoft.Research.DynamicDataDisplay.TrendObject
{
    public enum TrendPenType
    {
        Lines,
        Points
    }

    public enum LineStyles
    {
        NoChange = -1,
        Solid,
        Dash,
        DashDot,
        DashDotDot,
        Dot
    }

    public enum LineMarkers
    {
        None = -1,
        Circle,
        Triangle
    }

    public delegate void RemovePenHandler(IPena pena);

    public delegate void GetHistoryHandler(DateTime startDate, DateTime endDate);

    public class AbstractTrendObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        private static readonly DashStyle[] DashStylesByIndex = { DashStyles.Solid, DashStyles.Dash, DashStyles.DashDot, DashStyles.DashDotDot, DashStyles.Dot };

        private readonly Dictionary<IPena, LineGraph> _graphs = new Dictionary<IPena, LineGraph>();
        private readonly DispatcherTimer _clock = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private DispatcherTimer _initialFitTimer;
        private RemovePenHandler _removePen;
        private GetHistoryHandler _getHistory;
        private TimeSpan _duration = TimeSpan.FromMinutes(1);
        private DateTime _endDate = DateTime.Now;
        private bool _isPaused;

        public AbstractTrendObject()
        {
            Plotter = new ChartPlotter();
            Content = Plotter;
            _clock.Tick += (s, e) =>
            {
                if (!IsPaused)
                    MoveWindow(DateTime.Now);
            };
        }

        public event RoutedEventHandler StartPenaThread;

        public event RoutedEventHandler AddPenaClick;

        public event PropertyChangedEventHandler PropertyChanged;

        public ChartPlotter Plotter { get; }

        public ObservableCollection<IPena> Penas { get; } = new ObservableCollection<IPena>();

        /// <summary>The SPC pens (min, max, average, deviation lines) of each pen.</summary>
        public Dictionary<IPena, List<IPena>> DicPenasSpc { get; } = new Dictionary<IPena, List<IPena>>();

        public TimeSpan Duration
        {
            get { return _duration; }
            set
            {
                _duration = value;
                Plotter.Viewport.Duration = value;
                OnPropertyChanged(nameof(Duration));
            }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                Plotter.Viewport.EndDate = value;
                OnPropertyChanged(nameof(EndDate));
            }
        }

        public DateTime InitialDate
        {
            get { return EndDate - Duration; }
            set { EndDate = value + Duration; }
        }

        /// <summary>Milliseconds between two points of a pen.</summary>
        public long Interval { get; set; } = 1000;

        /// <summary>Points per pixel the interval is worked out for.</summary>
        public double Multiplier { get; set; } = 1;

        public TimeSpan g_userDefDuration { get; set; }

        public DateTime LastHistoryEndDate { get; set; }

        public int NumberOfDecimals { get; set; } = 2;

        public bool IsPaused
        {
            get { return _isPaused; }
            private set
            {
                _isPaused = value;
                Plotter.Viewport.IsPaused = value;
                OnPropertyChanged(nameof(IsPaused));
            }
        }

        public bool IsSubscribed { get; set; }

        public bool ShowMultipleScales
        {
            get { return Plotter.Viewport.ShowMultipleScales; }
            set { Plotter.Viewport.ShowMultipleScales = value; }
        }

        public bool ShowPenArea { get; set; }
        public bool ShowTimestampArea { get; set; }
        public bool ShowToolbar { get; set; }
        public int TrendGridPosition { get; set; }
        public int PenAreaGridPosition { get; set; }
        public int ToolbarGridPosition { get; set; }
        public int TimestampAreaGridPosition { get; set; }
        public Brush ToolbarBrush { get; set; } = Brushes.Transparent;
        public Brush CursorColor { get; set; } = Brushes.Black;
        public string TagInitialDate { get; set; }
        public string TagEndDate { get; set; }
        public double SpcThickness { get; set; } = 1;
        public int SpcLineInxexStyle { get; set; } = 1;
        public bool AddingInicialPens { get; set; }
        public bool HasInitScales { get; set; }
        public bool WaitingTagChanges { get; set; }
        public bool needUpdatePens { get; set; }

        public bool IsHitTest
        {
            get { return IsHitTestVisible; }
            set { IsHitTestVisible = value; }
        }

        /// <summary>False while a pen is merging history in.</summary>
        public bool CanHandleMouseAction => Penas.All(p => p.Source == null || p.Source.CanHandleMouseAction);

        /// <summary>History may be asked for while the trend is subscribed.</summary>
        public bool CanUpdateHistory => IsSubscribed;

        /// <summary>The stand-in has no pen grid, so no min or max field is ever focused.</summary>
        public static bool IsMinMaxFocused(bool isMin, IPena pena) => false;

        public void Initialize(bool startPaused)
        {
            IsPaused = startPaused;
        }

        public void CustomizeTrend(bool showPenaArea, bool showPlay, bool showPause, bool showAddPen, bool showSingleMultiScale, bool showAdjustScale, bool showPensDatagrid, bool showZoomPositive, bool showZoomNegative, bool showCursorColor, bool showTag, bool showDescription, bool showSample, bool showLineStyle, bool showThickness, bool showPenColor, bool showInterpolated, bool showMin, bool showCursorValue, bool showMax, bool showReset, bool showMarker, bool showShowLegend, bool showHide, bool showSPC, bool showRemove, bool showTagValue)
        {
            ShowPenArea = showPenaArea;
        }

        /// <summary>Turns the pen grid on or off (the stand-in shows no pen grid).</summary>
        public void GridPenas_Enable(bool enable)
        {
        }

        public void LoadContextMenu() => Plotter.ContextMenu = Plotter.DefaultContextMenu.LoadContextMenu(Plotter);

        public void RemoveContextMenu() => Plotter.ContextMenu = null;

        public void ReScaleObjects(double fontDifference, double heightModifier, double widthModifier)
        {
            FontSize = Math.Max(1, FontSize + fontDifference);
        }

        /// <summary>Works out the point interval so that a pen has Multiplier points per pixel.</summary>
        public void CalculateInterval(double? width)
        {
            double pixels = width ?? ActualWidth;
            if (double.IsNaN(pixels) || pixels < 1)
                pixels = 1;
            Interval = Math.Max(1, (long)(Duration.TotalMilliseconds / (pixels * Math.Max(Multiplier, 0.001))));
        }

        /// <summary>How far (ms) past the window's start (true) or end (false) points are still kept.</summary>
        public double getOffsetToRemovePoints(bool atStart) => atStart ? -Interval : Interval;

        public void InitializeDates(DateTime initialDate)
        {
            InitialDate = initialDate;
            _getHistory?.Invoke(InitialDate, EndDate);
        }

        public void Subscribe(bool subscribe, bool isCaching, DateTime initialDate, bool startCursor, bool loadHistory, bool refreshScales)
        {
            IsSubscribed = subscribe;
            Plotter.IsSubscribed = subscribe;
            if (!subscribe)
            {
                _clock.Stop();
                return;
            }
            InitialDate = initialDate;
            if (loadHistory)
                _getHistory?.Invoke(InitialDate, EndDate);
            _clock.Start();
        }

        public void Play()
        {
            IsPaused = false;
            MoveWindow(DateTime.Now);
        }

        public void Pause() => IsPaused = true;

        public void Reset()
        {
            Duration = g_userDefDuration > TimeSpan.Zero ? g_userDefDuration : Duration;
            MoveWindow(DateTime.Now);
        }

        /// <summary>Gives every pen its scale back.</summary>
        public void ResetPens()
        {
            foreach (LineGraph graph in _graphs.Values)
            {
                graph.Minimum = null;
                graph.Maximum = null;
            }
            Plotter.Viewport.UpdateMultipleScales();
        }

        public void InitInitialFitTimer()
        {
            DisposeInitialFitTimer();
            _initialFitTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
            _initialFitTimer.Tick += (s, e) =>
            {
                DisposeInitialFitTimer();
                HasInitScales = true;
                Plotter.Viewport.UpdateMultipleScales();
            };
            _initialFitTimer.Start();
        }

        public void DisposeInitialFitTimer()
        {
            if (_initialFitTimer == null)
                return;
            _initialFitTimer.Stop();
            _initialFitTimer = null;
        }

        public void AddPena(IPena pena, bool activate)
        {
            if (!Penas.Contains(pena))
                Penas.Add(pena);
            if (!_graphs.ContainsKey(pena))
            {
                var graph = new LineGraph(pena.Source) { Stroke = pena.PenColor, StrokeThickness = pena.Thickness, Description = pena.Description };
                _graphs[pena] = graph;
                Plotter.Children.Add(graph);
            }
            pena.Initialized = true;
            if (activate)
                StartPenaThread?.Invoke(pena, new RoutedEventArgs());
        }

        /// <summary>Removes a pen, its SPC pens and their lines.</summary>
        public void RemovePen(IPena pena)
        {
            if (pena == null)
                return;
            if (DicPenasSpc.TryGetValue(pena, out List<IPena> spcPens))
            {
                DicPenasSpc.Remove(pena);
                foreach (IPena spcPen in spcPens)
                    RemovePen(spcPen);
            }
            RemoveSourceFromLineGraph(pena);
            if (_graphs.TryGetValue(pena, out LineGraph graph))
            {
                Plotter.Children.Remove(graph);
                _graphs.Remove(pena);
            }
            Penas.Remove(pena);
            _removePen?.Invoke(pena);
        }

        public void UpdateDicPenasSpc(IPena pena, IPena spcPen)
        {
            if (!DicPenasSpc.TryGetValue(pena, out List<IPena> spcPens))
                DicPenasSpc[pena] = spcPens = new List<IPena>();
            if (!spcPens.Contains(spcPen))
                spcPens.Add(spcPen);
        }

        /// <summary>The SPC pen of a pen with the given tag (the pen's tag and a suffix such as "_Min").</summary>
        public IPena GetSpcPen(IPena pena, string spcTag)
        {
            return DicPenasSpc.TryGetValue(pena, out List<IPena> spcPens) ? spcPens.FirstOrDefault(p => p.Tag == spcTag) : null;
        }

        /// <summary>Shows or hides one SPC line (Min, Max, Average, StandardDeviationPositive ...) of a pen.</summary>
        public void SetUnsetSpcPen(IPena pena, bool show, string spcName)
        {
            IPena spcPen = GetSpcPen(pena, pena.Tag + "_" + spcName);
            if (spcPen != null)
                HidePen(spcPen, !show);
        }

        /// <summary>Takes a pen's line off its data source and hands the line back.</summary>
        public LineGraph RemoveSourceFromLineGraph(IPena pena)
        {
            if (!_graphs.TryGetValue(pena, out LineGraph graph))
                return null;
            graph.DataSource = null;
            return graph;
        }

        /// <summary>Puts a pen's data source back on a line.</summary>
        public void AddSourceToLineGraph(LineGraph graph, IPena pena)
        {
            if (graph == null)
                return;
            graph.DataSource = pena.Source;
            _graphs[pena] = graph;
        }

        public void UpdatePenColors(int? index)
        {
            foreach (IPena pena in index.HasValue && index.Value >= 0 && index.Value < Penas.Count ? new[] { Penas[index.Value] } : Penas.ToArray())
                if (_graphs.TryGetValue(pena, out LineGraph graph))
                    graph.Stroke = pena.PenColor;
        }

        public void HidePen(IPena pena, bool hide) => WithGraph(pena, g => g.Visibility = hide ? Visibility.Collapsed : Visibility.Visible);

        public void Description(IPena pena, string description) => WithGraph(pena, g => g.Description = description);

        public void Thickness(IPena pena, double thickness) => WithGraph(pena, g => g.StrokeThickness = thickness);

        public void LineStyle(IPena pena, int lineStyle) => WithGraph(pena, g => g.StrokeDashArray = DashStylesByIndex[lineStyle >= 0 && lineStyle < DashStylesByIndex.Length ? lineStyle : 0].Dashes);

        public void Min(IPena pena, double min) => WithGraph(pena, g => g.Minimum = min);

        public void Max(IPena pena, double max) => WithGraph(pena, g => g.Maximum = max);

        /// <summary>The lines are always drawn straight between the points.</summary>
        public void Interpolated(IPena pena, bool interpolated)
        {
        }

        /// <summary>No point markers are drawn.</summary>
        public void Marker(IPena pena, int marker)
        {
        }

        /// <summary>No legend is drawn.</summary>
        public void ShowLegend(IPena pena, bool showLegend)
        {
        }

        /// <summary>Sets a pen's line colour from a colour text; false if the text is not a colour.</summary>
        public bool PenColor(IPena pena, string color)
        {
            try
            {
                var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
                WithGraph(pena, g => g.Stroke = brush);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void RegisterOnRemovePen(RemovePenHandler handler)
        {
            _removePen -= handler;
            _removePen += handler;
        }

        public void UnregisterOnRemovePen(RemovePenHandler handler) => _removePen -= handler;

        public void RegisterGetHistoryEvent(GetHistoryHandler handler)
        {
            _getHistory -= handler;
            _getHistory += handler;
        }

        public void UnregisterGetHistoryEvent(GetHistoryHandler handler) => _getHistory -= handler;

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            PropertyChanged -= handler;
            PropertyChanged += handler;
        }

        /// <summary>Whether the pens' scale changes are passed to every scale (the stand-in keeps one scale per line).</summary>
        public void RegisterUpdateAllScalesEvent(bool register)
        {
        }

        public void Dispose()
        {
            _clock.Stop();
            DisposeInitialFitTimer();
            foreach (IPena pena in Penas.ToList())
                RemovePen(pena);
            _removePen = null;
            _getHistory = null;
        }

        private void WithGraph(IPena pena, Action<LineGraph> action)
        {
            if (pena != null && _graphs.TryGetValue(pena, out LineGraph graph))
                action(graph);
        }

        private void MoveWindow(DateTime endDate)
        {
            EndDate = endDate;
            Plotter.Viewport.UpdateMultipleScales();
        }

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
