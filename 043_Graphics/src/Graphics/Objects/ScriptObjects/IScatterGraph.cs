using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a scatter graph: the points of its series.
    /// </summary>
    public interface IScatterGraph : IGridChart
    {
        void InsertItem(int serieNumber, object x, object y);
        void InsertItems(int serieNumber, List<object> listX, List<object> listY);
        void ClearItems(int serieNumber);
        void ChangeLineType(int serieNumber, int type);
        void ChangeSerieThickness(int serieNumber, double thickness);
        void ChangeSeriesThickness(int serieNumber, double thickness);
        void ChangeSeriesThickness(double thickness);
    }
}
