using System;
using Editors;

namespace ZentaDex.DockableWindows
{
    /// <summary>
    /// Opens a system library document in a ZentaDexDock, as FunctionLibraryViewFactory does for
    /// user function libraries.
    /// </summary>
    internal class ZentaDexViewFactory : IViewFactory
    {
        public IView Create(ref IDocument document)
        {
            ZentaDexDock view = new ZentaDexDock();
            view.CreateView(document as ZentaDexDocument);
            return view;
        }

        public Type ViewType
        {
            get { return typeof(ZentaDexDock); }
        }
    }
}
