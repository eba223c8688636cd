namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a text box.
    /// </summary>
    public interface ITextBox : IAbstractGObjectRotatable
    {
        string Text { get; set; }
        bool LimitStatus { get; }
        string FontColor { get; set; }
        void ResetPasswordBox();
        void GetFocus();
        void SelectAll();
    }
}
