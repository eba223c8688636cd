using System;
using Editors;
using SymbolLibraryEditor.DockableWindows;

namespace SymbolLibraryEditor
{
    /// <summary>
    /// A view factory class used by the SymbolLibraryEditor..
    /// </summary>
    public class SymbolLibraryViewFactory : IViewFactory
    {
        /// <summary>
        /// Creates a dockable window instance of the view.
        /// </summary>
        /// <returns>Newly created view for the document.</returns>
        public IView Create(ref IDocument doc)
        {
            // The dock is what the framework receives as the view, matching ViewType; the view
            // sits inside it.
            SymbolLibraryDock window = new SymbolLibraryDock();
            // A document of another type reaches the view as null.
            SymbolLibraryView view = new SymbolLibraryView(doc as SymbolLibraryDocument);
            window.SetContent(view);
            return window;
        }

        /// <summary>
        /// Returns the type of the view.
        /// </summary>
        /// <returns>Returns the view type.</returns>
        public Type ViewType => typeof(SymbolLibraryDock);
    }
}
