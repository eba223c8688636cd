namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a label.
    /// </summary>
    public interface ILabel : IAbstractGObjectRotatable
    {
        string Text { get; set; }
        string FontColor { get; set; }
    }
}
