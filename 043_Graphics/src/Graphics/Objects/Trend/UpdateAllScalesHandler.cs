using Microsoft.Research.DynamicDataDisplay;

namespace Graphics.Objects.Trend
{
    /// <summary>
    /// Tells the pens of a trend that one pen's scale changed to [minScale, maxScale], so that a
    /// single-scale trend can give every pen the same range.
    /// </summary>
    public delegate void updateAllScalesHandler(IPena penChanged, double minScale, double maxScale);
}
