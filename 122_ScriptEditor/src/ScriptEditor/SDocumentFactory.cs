/*
 * Supplies the editor framework with new SDocument instances and reports SDocument as the document
 * type.
 */
using Editors;
using System;

namespace ScriptEditor
{
    public class SDocumentFactory : IDocumentFactory
    {
        IDocument IDocumentFactory.Create()
        {
            return new SDocument();
        }

        public Type DocumentType
        {
            get { return typeof(SDocument); }
        }
    }
}
