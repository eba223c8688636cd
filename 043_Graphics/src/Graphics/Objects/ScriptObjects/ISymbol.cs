namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a symbol.
    /// </summary>
    public interface ISymbol : IAbstractGObjectRotatable
    {
    }
}
