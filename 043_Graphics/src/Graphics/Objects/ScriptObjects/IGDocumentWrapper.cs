namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a document.
    /// </summary>
    public interface IGDocumentWrapper
    {
        /// <summary>
        /// Get a named object
        /// </summary>
        /// <param name="sName">Object name to search for</param>
        /// <returns>Object (null if not found)</returns>
        IAbstractGObject getScriptGraphicObjectByName(string sName);
        /// <summary>
        /// Window that holds the document.
        /// </summary>
        IGWindow getWindow();
    }
}
