// Stand-in for DynamicDataDisplay (Microsoft.Research.DynamicDataDisplay, the fork with the
// TrendObject types; outside library, not served by NuGet here): the plotter, viewport, graphs,
// markers and menu this product calls. The plotter keeps its elements and time window for real; it
// draws the pens as plain polylines.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using Microsoft.Research.DynamicDataDisplay.Navigation;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>A pen of a trend: a tag whose values are drawn over time.</summary>
    public interface IPena
    {
        string Tag { get; set; }
        string OriginalTag { get; }
        string Description { get; }
        double Thickness { get; }
        SolidColorBrush PenColor { get; }
        DashStyle LineStyle { get; }
        double? CursorValue { get; set; }
        bool Initialized { get; set; }
        ObservableTimeWindowedDatePointDataSource Source { get; }
        bool SPC_Min { get; }
        bool SPC_Max { get; }
        bool SPC_Average { get; }
        bool SPC_StandardDeviation { get; }
        int Spc_StandardDeviationSigma { get; }
        int Spc_StandardDeviationSigmaIndex { get; }

        IPena CreateSpcPen(string type, double thickness, int indexLineStyle, ChartPlotter plotter, TimeSpan initialDuration, DateTime endDate);
    }

    public interface IPlotterElement
    {
        Plotter Plotter { get; }

        void OnPlotterAttached(Plotter plotter);

        void OnPlotterDetaching(Plotter plotter);
    }

    public class Plotter : ContentControl
    {
        public Plotter()
        {
            CentralGrid = new Grid { ClipToBounds = true };
            Content = CentralGrid;
            Children.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (IPlotterElement element in e.NewItems)
                    {
                        element.OnPlotterAttached(this);
                        if (element is UIElement visual && visual != MouseNavigation && !CentralGrid.Children.Contains(visual))
                            CentralGrid.Children.Add(visual);
                    }
                if (e.OldItems != null)
                    foreach (IPlotterElement element in e.OldItems)
                    {
                        element.OnPlotterDetaching(this);
                        if (element is UIElement visual)
                            CentralGrid.Children.Remove(visual);
                    }
            };
        }

        public ObservableCollection<IPlotterElement> Children { get; } = new ObservableCollection<IPlotterElement>();

        /// <summary>The area the graphs are drawn in.</summary>
        public Grid CentralGrid { get; }

        public MouseNavigation MouseNavigation { get; protected set; }

        public bool IsSubscribed { get; set; }

        /// <summary>True while the plotter is being loaded on purpose by its owner.</summary>
        public bool IsLoadedIntensionally { get; set; }
    }

    public class Plotter2D : Plotter
    {
        public Plotter2D()
        {
            Viewport = new Viewport2D(this);
            MouseNavigation = new MouseNavigation();
            CentralGrid.Children.Add(MouseNavigation);
        }

        public Viewport2D Viewport { get; }

        /// <summary>The value axis at the left of the plot area.</summary>
        public FrameworkElement VerticalAxis { get; } = new Border { Width = 40, HorizontalAlignment = HorizontalAlignment.Left };

        /// <summary>Moves the time window so that it ends now.</summary>
        public void FitTimeToView()
        {
            Viewport.EndDate = DateTime.Now;
            Viewport.UpdateMultipleScales();
        }

        /// <summary>Shows the whole time window again.</summary>
        public void FitToView()
        {
            Viewport.Duration = Viewport.InitialDuration;
            FitTimeToView();
        }

        /// <summary>Moves the time window so that it ends at the given date.</summary>
        public void SetSpecificDateToView(DateTime endDate)
        {
            Viewport.EndDate = endDate;
            Viewport.UpdateMultipleScales();
        }
    }

    public class ChartPlotter : Plotter2D
    {
        public ChartPlotter()
        {
            DefaultContextMenu = new DefaultContextMenu();
        }

        private DefaultContextMenu defaultContextMenu;

        /// <summary>The right-click menu; a new one takes the old one's place among the children.</summary>
        public DefaultContextMenu DefaultContextMenu
        {
            get => defaultContextMenu;
            set
            {
                if (defaultContextMenu != null)
                    Children.Remove(defaultContextMenu);
                defaultContextMenu = value;
                if (value != null)
                    Children.Add(value);
            }
        }
    }

    /// <summary>The time window and scales shown by a plotter.</summary>
    public class Viewport2D
    {
        private readonly Plotter2D _plotter;

        public Viewport2D(Plotter2D plotter)
        {
            _plotter = plotter;
        }

        public TimeSpan InitialDuration { get; set; } = TimeSpan.FromMinutes(1);

        public TimeSpan Duration { get; set; } = TimeSpan.FromMinutes(1);

        public DateTime EndDate { get; set; } = DateTime.Now;

        public DateTime InitialDate => EndDate - Duration;

        public bool IsPaused { get; set; }

        public bool ShowMultipleScales { get; set; }

        public bool AxisChanged { get; set; }

        public bool IsChangingScale { get; set; }

        /// <summary>Redraws every graph with its own scale.</summary>
        public void UpdateMultipleScales()
        {
            foreach (LineGraph graph in _plotter.Children.OfType<LineGraph>())
                graph.Refresh();
        }
    }

    /// <summary>The element that takes the mouse over the plot area.</summary>
    public class MouseNavigation : Canvas, IPlotterElement
    {
        public MouseNavigation()
        {
            Background = Brushes.Transparent;
        }

        public Plotter Plotter { get; private set; }

        public void OnPlotterAttached(Plotter plotter) => Plotter = plotter;

        public void OnPlotterDetaching(Plotter plotter) => Plotter = null;

        public void HandleMouseMove(MouseEventArgs e)
        {
        }
    }

    /// <summary>A pen's line: the points of its data source joined in time order.</summary>
    public class LineGraph : Canvas, IPlotterElement
    {
        private readonly Polyline _line = new Polyline { StrokeThickness = 1 };
        private IPointDataSource _dataSource;

        public LineGraph()
        {
            Children.Add(_line);
            SizeChanged += (s, e) => Refresh();
        }

        public LineGraph(IPointDataSource dataSource) : this()
        {
            DataSource = dataSource;
        }

        public Plotter Plotter { get; private set; }

        public IPointDataSource DataSource
        {
            get { return _dataSource; }
            set
            {
                if (_dataSource is ObservableTimeWindowedDatePointDataSource oldSource)
                    oldSource.Collection.CollectionChanged -= OnDataChanged;
                _dataSource = value;
                if (_dataSource is ObservableTimeWindowedDatePointDataSource newSource)
                    newSource.Collection.CollectionChanged += OnDataChanged;
                Refresh();
            }
        }

        public Brush Stroke
        {
            get { return _line.Stroke; }
            set { _line.Stroke = value; }
        }

        public double StrokeThickness
        {
            get { return _line.StrokeThickness; }
            set { _line.StrokeThickness = value; }
        }

        public DoubleCollection StrokeDashArray
        {
            get { return _line.StrokeDashArray; }
            set { _line.StrokeDashArray = value; }
        }

        public string Description { get; set; }

        /// <summary>The value shown at the bottom of the line's scale (null: the lowest point).</summary>
        public double? Minimum { get; set; }

        /// <summary>The value shown at the top of the line's scale (null: the highest point).</summary>
        public double? Maximum { get; set; }

        public void OnPlotterAttached(Plotter plotter) => Plotter = plotter;

        public void OnPlotterDetaching(Plotter plotter) => Plotter = null;

        private void OnDataChanged(object sender, EventArgs e)
        {
            if (Dispatcher.CheckAccess())
                Refresh();
            else
                Dispatcher.BeginInvoke(Refresh);
        }

        /// <summary>Scales the points to the element: X over the time window, Y over the values.</summary>
        public void Refresh()
        {
            _line.Points.Clear();
            if (_dataSource == null || ActualWidth <= 0 || ActualHeight <= 0)
                return;
            var points = _dataSource.GetPoints().ToList();
            if (points.Count == 0)
                return;
            Viewport2D viewport = (Plotter as Plotter2D)?.Viewport;
            double minX = viewport != null ? viewport.InitialDate.ToOADate() : points.Min(p => p.X);
            double maxX = viewport != null ? viewport.EndDate.ToOADate() : points.Max(p => p.X);
            double minY = Minimum ?? points.Min(p => p.Y);
            double maxY = Maximum ?? points.Max(p => p.Y);
            double spanX = maxX > minX ? maxX - minX : 1;
            double spanY = maxY > minY ? maxY - minY : 1;
            foreach (Point point in points)
                _line.Points.Add(new Point((point.X - minX) / spanX * ActualWidth, ActualHeight - (point.Y - minY) / spanY * ActualHeight));
        }
    }

    /// <summary>The minimum and maximum a pen's scale is held to.</summary>
    public class ScaleRestriction : IDisposable
    {
        public double? Minimum { get; private set; }

        public double? Maximum { get; private set; }

        public void SetMinAndMaxScale(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public void Reset()
        {
            Minimum = null;
            Maximum = null;
        }

        public void Dispose() => Reset();
    }

    public static class ColorHelper
    {
        public static int ToArgb(Color color)
        {
            return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.PointMarkers
{
    /// <summary>The mark drawn at each point of a line.</summary>
    public abstract class PointMarker
    {
        public Brush Fill { get; set; }

        public double Size { get; set; }
    }

    public class CirclePointMarker : PointMarker
    {
    }

    public class TrianglePointMarker : PointMarker
    {
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Navigation
{
    /// <summary>The right-click menu of a plotter.</summary>
    public class DefaultContextMenu : IPlotterElement
    {
        public Plotter Plotter { get; private set; }

        /// <summary>False keeps the menu from being filled when it opens.</summary>
        public bool CanPopulate { get; set; } = true;

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = plotter;
            plotter.ContextMenuOpening += OnContextMenuOpening;
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            plotter.ContextMenuOpening -= OnContextMenuOpening;
            Plotter = null;
        }

        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (CanPopulate && Plotter != null)
                Plotter.ContextMenu = PopulateContextMenu(Plotter);
        }

        /// <summary>The menu for a plotter (empty here: the product adds its own items).</summary>
        public virtual ContextMenu LoadContextMenu(Plotter target)
        {
            return new ContextMenu();
        }

        protected virtual ContextMenu PopulateContextMenu(Plotter target)
        {
            return LoadContextMenu(target);
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Internationalization
{
    /// <summary>The texts of the trend's buttons and menus.</summary>
    public static class StringTable
    {
        public static string Trend_Menu_AddPen => "Add Pen";
        public static string Trend_Menu_AutoScale => "Autoscale";
        public static string Trend_Menu_MultipleScales => "Show Multiple Scales";
        public static string Trend_Menu_Pause => "Pause";
        public static string Trend_Menu_Play => "Play";
        public static string Trend_Menu_SingleScale => "Show Single Scale";
        public static string Trend_Show_DataGrid_Pens => "Show Pens Datagrid";
        public static string Trend_ZoomIn => "Zoom In";
        public static string Trend_ZoomOut => "Zoom Out";
    }
}
