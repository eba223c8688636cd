namespace Graphics
{
    /// <summary>
    /// The completion state of the script editor: the editor's text as last seen and the offset
    /// where the completed word starts.
    /// </summary>
    public partial class ScriptObject
    {
        private string currentText = "";
        private int completionOffset;

        /// <summary>The editor's text as last seen (also the text a completion put in).</summary>
        private string xei9TvRTEY { get => currentText; set => currentText = value; }

        /// <summary>The shared editor (none is registered: GetInstance returns null).</summary>
        private static ScriptObject instance;
    }
}
