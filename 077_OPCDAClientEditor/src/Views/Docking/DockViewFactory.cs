/*
 * Builds views for OPC DA documents through a new OPCDock, reporting OPCDADocument as the document
 * type it handles.
 */
using Editors;
using OPCDAClientEditor;
using OPCDAClientEditor.DockableWindows;
using System;

namespace Views.Docking
{
    class DockViewFactory : IViewFactory
    {
        public IView Create(ref IDocument doc)
        {
            return new OPCDock().CreateView(doc as OPCDADocument);
        }

        public Type ViewType { get { return typeof(OPCDADocument); } }
    }
}
