namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject
    {
        /// <summary>
        /// A pen's series rebuilt by UpdatePlot is put back on the axes of the series it replaced:
        /// the time axis and the pen's own vertical axis (ScottPlotSource.YAxis, set by
        /// AddScottPlotSignalXY in overlay mode) or else the main left axis.
        /// </summary>
        private void UpdateSignalXY(Pena pen)
        {
            var signal = pen?.ScottPlotSource?.SignalXY;
            if (signal == null)
                return;

            signal.Axes.XAxis = Trend.Plot.Axes.Bottom;
            signal.Axes.YAxis = pen.ScottPlotSource.YAxis != null ? pen.ScottPlotSource.YAxis : Trend.Plot.Axes.Left;
        }
    }
}
