namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a radio button.
    /// </summary>
    public interface IRadioButton : IAbstractGObjectRotatable
    {
        bool IsChecked { get; set; }
        string Text { get; set; }
        string FontColor { get; set; }
    }
}
