namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a chart with a grid.
    /// </summary>
    public interface IGridChart : IChart
    {
        bool ShowVerticalLines { get; set; }
        bool ShowHorizontalLines { get; set; }
    }
}
