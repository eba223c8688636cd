namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a hosted .NET control.
    /// </summary>
    public interface INetControl : IAbstractGObject
    {
    }
}
