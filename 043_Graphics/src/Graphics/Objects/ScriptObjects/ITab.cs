namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a tab control: its pages by index.
    /// </summary>
    public interface ITab : IAbstractGObject
    {
        string FontColor { get; set; }
        void SetVisibility(int index, bool visible);
        void SetIsEnabled(int index, bool enabled);
        void ChangeSelectedIndex(int index);
        bool IsTabVisible(int index);
    }
}
