/*
 * Builds the OPCHDADock view for a document.
 */
using System;
using System.Windows;
using Editors;
using Kernel;
using OPCHDAClientEditor;
using OPCHDAClientEditor.DockableWindows;

namespace ViewFactories
{
	class OPCHDADockViewFactory : IViewFactory
	{
		#region IViewFactory Interface
		public IView Create(ref IDocument document)
		{
			// Create the new OPCHDADock window.
			OPCHDADock view = new OPCHDADock();
            // A document that is not an OPCHDADocument reaches CreateView as null.
            view.CreateView(document as OPCHDADocument);
			// Any dirty state from before or during view creation is cleared.
			document.IsDirty = false;
			return view;
		}
        public Type ViewType
        {
            get { return typeof(OPCHDADock); }
        }
        #endregion
    }
}
