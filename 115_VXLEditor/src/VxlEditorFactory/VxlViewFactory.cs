/*
 * Creates the VXLDock view for a document. A document that is not a VXLDocument reaches CreateView
 * as null, and ViewType reports VXLDock.
 */
using System;
using System.Windows;
using Editors;
using VXLEditor;

namespace VxlEditorFactory
{
    class VxlViewFactory : Editors.IViewFactory
    {
        public IView Create(ref IDocument e)
        {
            VXLEditor.DockableWindows.VXLDock VXLViev = new VXLEditor.DockableWindows.VXLDock();
            return VXLViev.CreateView(e as VXLEditor.VXLDocument);
        }

        public System.Type ViewType
        {
            get { return typeof(VXLEditor.DockableWindows.VXLDock); }
        }
    }
}
