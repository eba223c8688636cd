using System;
using Editors;

namespace Graphics
{
    /// <summary>
    /// Creates the graphics editor's documents: screens, or user object templates when asked.
    /// </summary>
    public class GDocumentFactory : IDocumentFactory
    {
        IDocument IDocumentFactory.Create() { return Create(false); }

        public GDocument Create(bool isUserObject) { return new GDocument(isUserObject); }

        public Type DocumentType { get { return typeof(GDocument); } }
    }
}
