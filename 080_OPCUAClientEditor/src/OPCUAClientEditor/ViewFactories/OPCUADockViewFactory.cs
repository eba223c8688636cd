using System;
using Editors;
using OPCUAClientEditor.DockableWindows;

namespace OPCUAClientEditor.ViewFactories
{
    /// <summary>
    /// Builds the dockable view (OPCUADock) of an OPC UA client document; ViewType tells the
    /// docking layer which document type this factory serves.
    /// </summary>
    class OPCUADockViewFactory : IViewFactory
    {
        public IView Create(ref IDocument document)
        {
            // The 'as' cast yields null when the document is not an OPCUADocument.
            return new OPCUADock().CreateView(document as OPCUADocument);
        }

        public Type ViewType => typeof(OPCUADocument);
    }
}
