using System.Windows.Controls.DataVisualization.Charting;

namespace Editors.Controls
{
    public class LineSeriesWithoutMarker : LineSeries
    {
        /// <summary>
        /// Each point is an EmptyDataPoint, so the line draws without point markers.
        /// </summary>
        protected override DataPoint CreateDataPoint() => new EmptyDataPoint();
    }
}
