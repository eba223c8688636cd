/*
 * Builds views for tag documents. Create hands the document to a new TDock, which produces the
 * view, and ViewType reports TView as the view type produced.
 */
using Editors;
using ConfigSuite;
using TagsEditor;

namespace EditorFactories
{
    class ViewFactory:IViewFactory 
    {
        #region IViewFactory Members

        public IView Create(ref IDocument document)
        {
            TagsEditor.DockableWindow.TDock dock = new TagsEditor.DockableWindow.TDock();

            // The cast throws InvalidCastException when the document is not a TDocument.
            return dock.CreateView((TDocument)document);
        }

        public System.Type ViewType
        {
            get
            {
                return typeof(TView);
            }
        }

        #endregion
    }
}
