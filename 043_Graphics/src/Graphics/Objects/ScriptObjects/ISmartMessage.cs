namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a smart message.
    /// </summary>
    public interface ISmartMessage : IAbstractGObjectRotatable
    {
    }
}
