namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a line: its two end points.
    /// </summary>
    public interface ILine : IAbstractGObjectRotatable
    {
        double X1 { get; set; }
        double Y1 { get; set; }
        double X2 { get; set; }
        double Y2 { get; set; }
    }
}
