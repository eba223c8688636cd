namespace Kernel.Helpers
{
    /// <summary>
    /// Chart styles available.
    /// </summary>
    public enum ChartTypes
    {
        Column,
        Pie,
        Area,
        Bar,
        Scatter,
        Line,
        ScatterArea,
        Bubble
    }
}
