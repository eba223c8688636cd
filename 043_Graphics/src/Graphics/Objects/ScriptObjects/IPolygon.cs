namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a polygon.
    /// </summary>
    public interface IPolygon : IAbstractGObjectRotatable
    {
    }
}
