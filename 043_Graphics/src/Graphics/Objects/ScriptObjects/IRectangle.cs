namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a rectangle.
    /// </summary>
    public interface IRectangle : IAbstractGObjectRotatable
    {
    }
}
