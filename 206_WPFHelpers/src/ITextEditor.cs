namespace WPFHelpers
{
    /// <summary>
    /// A window or control with a code editor that the completion list (MyCompletionData) is
    /// working for.
    /// </summary>
    public interface ITextEditor
    {
    }
}
