namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of an ellipse.
    /// </summary>
    public interface IEllipse : IAbstractGObjectRotatable
    {
    }
}
