using System.Collections.Generic;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;

namespace Graphics
{
    /// <summary>
    /// The document as the screen's logic sees it (IGDocumentWrapper): its objects by name and the
    /// window that shows it.
    /// </summary>
    public partial class GDocument
    {
        /// <summary>
        /// The window (runtime view, or the tab that holds it) that shows the document; null
        /// while the document is not open at run time.
        /// </summary>
        public IGWindow Window
        {
            get => hostWindow;
            set => hostWindow = value;
        }

        /// <summary>
        /// The script view of the named object (grouping children included), or null when the
        /// document holds no object of that name.
        /// </summary>
        public IAbstractGObject getScriptGraphicObjectByName(string sName)
        {
            if (sName == null || objectsByName == null)
                return null;
            IGraphicObject graphic;
            return objectsByName.TryGetValue(sName, out graphic) ? graphic.getScriptWrapperObject() : null;
        }

        /// <summary>
        /// The window as scripts see it: a runtime view is handed out through its script wrapper,
        /// any other window as it is.
        /// </summary>
        public IGWindow getWindow()
        {
            if (Window is GRuntimeView view)
                return new ScriptGWindow(view);
            return Window;
        }
    }
}
