// Stand-in for ScottPlot.WPF (the WPF control of ScottPlot; outside library, not served by NuGet
// here): only the members this product calls, built on the served ScottPlot 5 core. Plot is a real
// ScottPlot.Plot; the control shows it as a PNG rendered by the core.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ScottPlot.Interactivity;

namespace ScottPlot.WPF
{
    public abstract class WpfPlotBase : System.Windows.Controls.Control, IPlotControl
    {
        protected WpfPlotBase()
        {
            Multiplot = new Multiplot(new Plot());
            Plot.PlotControl = this;
            UserInputProcessor = new UserInputProcessor(this);
            Menu = new WpfPlotMenu(this);
            SizeChanged += (s, e) => Refresh();
        }

        public Plot Plot => Multiplot.Subplots.GetPlot(0);

        public IMultiplot Multiplot { get; set; }

        public UserInputProcessor UserInputProcessor { get; }

        /// <summary>The user input of the control, turned on and off as a whole.</summary>
        public UserInputProcessor Interaction => UserInputProcessor;

        public WpfPlotMenu Menu { get; set; }

        IPlotMenu IPlotControl.Menu
        {
            get { return Menu; }
            set { Menu = (WpfPlotMenu)value; }
        }

        public SkiaSharp.GRContext GRContext => null;

        public float DisplayScale { get; set; } = 1;

        public float DetectDisplayScale() => DisplayScale;

        public void Refresh() => InvalidateVisual();

        public void Reset() => Reset(new Plot());

        public void Reset(Plot plot)
        {
            Plot old = Plot;
            Multiplot = new Multiplot(plot);
            plot.PlotControl = this;
            old?.Dispose();
        }

        public void ShowContextMenu(Pixel position)
        {
            if (ContextMenu != null)
                ContextMenu.IsOpen = true;
        }

        public void SetCursor(Cursor cursor)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            int width = (int)ActualWidth;
            int height = (int)ActualHeight;
            if (width <= 0 || height <= 0)
                return;
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(Plot.GetImageBytes(width, height, ImageFormat.Png));
            image.EndInit();
            drawingContext.DrawImage(image, new Rect(0, 0, width, height));
        }
    }

    public class WpfPlot : WpfPlotBase
    {
    }

    /// <summary>The right-click menu of a plot control.</summary>
    public class WpfPlotMenu : IPlotMenu
    {
        private readonly WpfPlotBase _plotControl;

        public WpfPlotMenu(WpfPlotBase plotControl)
        {
            _plotControl = plotControl;
        }

        public List<ContextMenuItem> ContextMenuItems { get; set; } = new List<ContextMenuItem>();

        public void Reset() => Clear();

        public void Clear() => ContextMenuItems.Clear();

        public void Add(string Label, Action<Plot> action)
        {
            ContextMenuItems.Add(new ContextMenuItem { Label = Label, OnInvoke = action });
        }

        /// <summary>Adds an item whose action receives the plot control.</summary>
        public void Add(string Label, Action<IPlotControl> action)
        {
            Add(Label, (Plot plot) => action(_plotControl));
        }

        public void AddSeparator()
        {
            ContextMenuItems.Add(new ContextMenuItem { IsSeparator = true });
        }

        public void ShowContextMenu(Pixel pixel)
        {
            var menu = new ContextMenu();
            foreach (ContextMenuItem item in ContextMenuItems)
            {
                if (item.IsSeparator)
                {
                    menu.Items.Add(new Separator());
                    continue;
                }
                var menuItem = new MenuItem { Header = item.Label };
                Action<Plot> invoke = item.OnInvoke;
                menuItem.Click += (s, e) => invoke(_plotControl.Plot);
                menu.Items.Add(menuItem);
            }
            _plotControl.ContextMenu = menu;
            menu.IsOpen = true;
        }

        /// <summary>Asks for a file name and saves the plot there at its shown size.</summary>
        public void OpenSaveImageDialog(IPlotControl plotControl)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = "Plot.png",
                Filter = "PNG Files (*.png)|*.png|JPEG Files (*.jpg, *.jpeg)|*.jpg;*.jpeg|BMP Files (*.bmp)|*.bmp|WebP Files (*.webp)|*.webp|SVG Files (*.svg)|*.svg|All files (*.*)|*.*"
            };
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FileName))
                return;
            PixelRect rect = plotControl.Plot.RenderManager.LastRender.FigureRect;
            int width = Math.Max(1, (int)rect.Width);
            int height = Math.Max(1, (int)rect.Height);
            plotControl.Plot.Save(dialog.FileName, width, height, ImageFormats.FromFilename(dialog.FileName), 85);
        }
    }
}
