/*
 * Creates new TunDocument instances through the IDocumentFactory interface and reports TunDocument
 * as the type it produces.
 */
using System;
using Editors;

namespace TunnelingEditor
{
    public class TunDocumentFactory : IDocumentFactory
    {

        IDocument IDocumentFactory.Create()
        {
            return new TunDocument();
        }
    
        public Type DocumentType
        {
            get { return typeof(TunDocument); }
        }
    }
}
