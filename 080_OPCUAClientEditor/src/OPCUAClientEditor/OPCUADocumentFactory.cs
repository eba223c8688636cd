/*
 * Creates new OPCUADocument instances for the editor's IDocumentFactory interface and reports
 * OPCUADocument as the produced type.
 */
using System;
using System.Windows.Forms;
using Editors;

namespace OPCUAClientEditor
{
    public class OPCUADocumentFactory : IDocumentFactory
    {
        public IDocument Create()
        {
            // Each call returns a separate new document.
            return new OPCUADocument();
        }

        public Type DocumentType
        {
            get
            {
                return typeof(OPCUADocument);
            }
        }
    }
}
