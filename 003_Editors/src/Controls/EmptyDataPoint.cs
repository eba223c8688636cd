using System.Windows.Controls.DataVisualization.Charting;

namespace Editors.Controls
{
    /// <summary>
    /// A data point with no template of its own, so nothing is drawn at the point: series that
    /// create these show their line or area without markers.
    /// </summary>
    public class EmptyDataPoint : DataPoint
    {
    }
}
