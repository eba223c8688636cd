/*
 * Builds script editor views for the document framework: Create hands the document, cast to
 * SDocument, to a new ScriptDock that makes the view, and ViewType reports SView as the view class
 * produced.
 */
using System;
using Editors;
using ScriptEditor;
using ScriptEditor.DockableWindows;

namespace DocumentViews
{
    class DocumentViewFactory : IViewFactory
    {
        #region IViewFactory Members

        public IView Create(ref IDocument e)
        {
            ScriptDock ws = new ScriptDock();
            return ws.CreateView(e as SDocument);            
        }

        /// <summary>
        /// Replays a highlight stored before loading, and only when the sender is an IView whose
        /// LateHighlight is not null.
        /// </summary>
        void OnViewLoaded(object e, EventArgs m)
        {
            IView o = e as IView;
            if (o != null)
                if (o.LateHighlight != null)
                    o.Highlight(o.LateHighlight);
        }

        public Type ViewType
        {
            get
            {
                return typeof(ScriptEditor.SView);
            }
        }

        #endregion
        
    }
}
