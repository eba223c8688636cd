/*
 * Builds a DriverDock from the document cast to DriverDocument; IsDirty is cleared only after
 * CreateView, undoing any dirty flag raised while the view was built.
 */
using DriverEditor;
using DriverEditor.DockableWindows;
using Editors;
using Kernel;
using System;

namespace ViewFactories
{
    class DriverViewFactory : IViewFactory
    {
        #region Public properties

        public Type ViewType => typeof(DriverDock);

        #endregion

        #region Public methods

        public IView Create(ref IDocument document)
        {      
            var dock = new DriverDock();
            dock.CreateView(document as DriverDocument);

            document.IsDirty = false;
            return dock;
        }

        #endregion
    }
}
