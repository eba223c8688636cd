namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a polyline.
    /// </summary>
    public interface IPolyLine : IAbstractGObjectRotatable
    {
    }
}
