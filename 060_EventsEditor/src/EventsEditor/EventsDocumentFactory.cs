/*
 * Builds EventsDocument instances for the editor framework's document factory interface.
 */
using System;

namespace EventsEditor
{
    public class EventsDocumentFactory : Editors.IDocumentFactory
    {
        public Editors.IDocument Create()
        {
            // A fresh instance on each call.
            return new EventsDocument();
        }

        public Type DocumentType => typeof(EventsDocument);
    }
}
