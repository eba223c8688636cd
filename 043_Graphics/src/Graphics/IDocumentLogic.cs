using Kernel.Tag;

namespace Graphics
{
    /// <summary>
    /// Raised after a screen variable has changed; the argument is the screen variable name.
    /// </summary>
    public delegate void ScreenTagChangedHandler(string screenTagName);
    /// <summary>
    /// Raised before a screen variable changes, so handlers still see the old value.
    /// </summary>
    public delegate void ScreenTagChangingHandler(string screenTagName);

    /// <summary>
    /// Screen logic behind a document: it holds the screen variables and tells subscribers when
    /// they change.
    /// </summary>
    public interface IDocumentLogic
    {
        /// <summary>
        /// Write-only, so the logic can reach the document's named objects but callers cannot read
        /// the document back from here.
        /// </summary>
        Graphics.Objects.ScriptObjects.IGDocumentWrapper Document { set; }
        /// <summary>
        /// Binds a tag wrapper to a screen variable name; getScreenTag later returns what was bound
        /// here.
        /// </summary>
        void setScreenTag(string varName, ScriptTagWrapper tag);
        event ScreenTagChangedHandler ScreenTagChanged;
        event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// This method must returns registered variables configured in screen.
        /// </summary>
        /// <param name="varName">Registered variable name</param>
        ScriptTagWrapper getScreenTag(string varName);
        /// <summary>
        /// Takes an expression over screen variables rather than a bare name, and returns an
        /// untyped value that callers must cast.
        /// </summary>
        object getScreenTagValue(string screenTagExpr);
        /// <summary>
        /// Register a event to be called when a Tag of a given object changes
        /// </summary>
        /// <param name="handler">Delegate</param>
        void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler);
        /// <summary>
        /// Each Register call here should be paired with the matching Unregister call, or the logic
        /// keeps a reference to the handler.
        /// </summary>
        void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler);
        void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler);
        void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler);
    }
}
