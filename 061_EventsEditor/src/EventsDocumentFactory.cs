/*
 * Creates a fresh EventsDocument on every Create call and reports EventsDocument as its document
 * type.
 */
using System;
using Editors;

namespace EventsEditor
{
    public class EventsDocumentFactory : IDocumentFactory
    {
        public IDocument Create()
        {
            return new EventsDocument();
        }

        public Type DocumentType => typeof(EventsDocument);
    }
}
