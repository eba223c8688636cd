/*
 * Creates HistoryDocument instances through IDocumentFactory and reports HistoryDocument as the
 * type it produces.
 */
using Editors;
using System;

namespace HistoryEditor
{
    public class HistoryDocumentFactory : IDocumentFactory
    {
        public IDocument Create()
        {
            // Each call builds a new instance; the factory keeps none.
            return new HistoryDocument();
        }

        public Type DocumentType
        {
            get
            {
                return typeof(HistoryDocument);
            }
        }
    }
}
