using System;
using Editors;
using ConfigSuite.Internationalization;

namespace SymbolLibraryEditor
{
    /// <summary>
    /// A document factory class used by the SymbolLibraryEditor.
    /// </summary>
    public class SymbolLibraryDocumentFactory : IDocumentFactory
    {
        /// <summary>
        /// Creates an instance of the document.
        /// </summary>
        /// <returns>Newly created document.</returns>
        public IDocument Create()
        {
            // Each call returns a fresh, unopened document; CreateDocument sets its Editor and
            // path afterwards.
            return new SymbolLibraryDocument();
        }

        /// <summary>
        /// Returns the type of the document.
        /// </summary>
        /// <returns>Returns the document type.</returns>
        public Type DocumentType => typeof(SymbolLibraryDocument);
    }
}
