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

        /// <summary>The shared editor (none is registered: GetInstance returns null).</summary>
        private static ScriptObject instance;
    }
}
