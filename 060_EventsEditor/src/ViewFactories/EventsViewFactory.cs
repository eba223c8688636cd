/*
 * Each Create call builds a new EventsDock, gives it the document, and returns the dock as the
 * view.
 */
using System;
using Editors;
using EventsEditor;
using EventsEditor.DockableWindows;

namespace ViewFactories
{
    internal class EventsViewFactory : IViewFactory
    {
        public IView Create(ref IDocument document)
        {
            EventsDock itemDockWindow = new EventsDock();
            // The as cast yields null when the document is not an EventsDocument.
            itemDockWindow.CreateView(document as EventsDocument);
            return itemDockWindow;
        }

        public Type ViewType { get { return typeof(EventsView); } }
    }
}
