/*
 * Creates a new HistoryDocument on each Create call and reports HistoryDocument as the type it
 * makes.
 */
using Editors;
using System;

namespace HistoryEditor
{
    public class HistoryDocumentFactory : IDocumentFactory
    {
        public IDocument Create()
        {
            return new HistoryDocument();
        }

        public Type DocumentType
        {
            // Must stay in step with the concrete type that Create returns.
            get { return typeof(HistoryDocument); }
        }
    }
}
