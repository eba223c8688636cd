namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a group box.
    /// </summary>
    public interface IGroupbox : IAbstractGObject
    {
        string Text { get; set; }
        string FontColor { get; set; }
    }
}
