namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a menu.
    /// </summary>
    public interface IMenu : IAbstractGObject
    {
        string FontColor { get; set; }
    }
}
