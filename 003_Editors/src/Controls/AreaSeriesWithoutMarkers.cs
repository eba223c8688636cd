/*
 * Area chart series that creates each data point as an EmptyDataPoint.
 */
using System.Windows.Controls.DataVisualization.Charting;

namespace Editors.Controls
{
    public class AreaSeriesWithoutMarkers : AreaSeries
    {
        protected override DataPoint CreateDataPoint() => new EmptyDataPoint();
    }
}
