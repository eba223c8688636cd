// Stand-in for the ScottPlot 5.0 control helpers the product calls (ScottPlot.Control.StandardActions,
// LockedAxes; gone from the served ScottPlot 5.1 core) and for the plot's Copy helper of the WPF
// control: only the members called, built on the served core.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ScottPlot.Control
{
    /// <summary>Which axes a mouse action leaves unchanged.</summary>
    public readonly struct LockedAxes
    {
        public LockedAxes(bool x, bool y)
        {
            X = x;
            Y = y;
        }

        public bool X { get; }

        public bool Y { get; }
    }

    /// <summary>The mouse actions of a plot control.</summary>
    public static class StandardActions
    {
        private const double ZoomStep = 0.15;

        /// <summary>Zooms in around the pixel, on the axes not locked.</summary>
        public static void ZoomIn(IPlotControl control, Pixel pixel, LockedAxes locked)
        {
            double frac = 1 + ZoomStep;
            control.Plot.Axes.Zoom(pixel, locked.X ? 1 : frac, locked.Y ? 1 : frac);
            control.Refresh();
        }

        /// <summary>Zooms out around the pixel, on the axes not locked.</summary>
        public static void ZoomOut(IPlotControl control, Pixel pixel, LockedAxes locked)
        {
            double frac = 1 / (1 + ZoomStep);
            control.Plot.Axes.Zoom(pixel, locked.X ? 1 : frac, locked.Y ? 1 : frac);
            control.Refresh();
        }
    }
}

namespace ScottPlot
{
    /// <summary>Copies a plot as an image.</summary>
    public class PlotCopy
    {
        private readonly Plot _plot;

        public PlotCopy(Plot plot)
        {
            _plot = plot;
        }

        /// <summary>Puts the plot, at the size it was last shown, on the clipboard as an image.</summary>
        public void ImageToClipboard()
        {
            PixelRect rect = _plot.RenderManager.LastRender.FigureRect;
            int width = Math.Max(1, (int)rect.Width);
            int height = Math.Max(1, (int)rect.Height);
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(_plot.GetImageBytes(width, height, ImageFormat.Png));
            image.EndInit();
            Clipboard.SetImage(image);
        }
    }

    public static class PlotCopyExtensions
    {
        extension(Plot plot)
        {
            /// <summary>The copy helper of the plot.</summary>
            public PlotCopy Copy => new PlotCopy(plot);
        }
    }
}
