/*
 * Creates report views by handing the document, cast to ReportDocument, to a new ReportDock, and
 * reports ReportView as its type.
 */
using ReportEditor.DockableWindows;
using System;
using Editors;

namespace ReportEditor.ViewFactories
{
    internal class ReportViewFactory : IViewFactory
    {
        public IView Create(ref IDocument document)
        {
            ReportDock dock = new ReportDock();
            return dock.CreateView(document as ReportDocument);
        }

        public Type ViewType
        {
            get { return typeof(ReportView); }
        }
    }
}
