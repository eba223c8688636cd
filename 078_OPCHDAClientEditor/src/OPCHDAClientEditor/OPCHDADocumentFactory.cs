/*
 * Builds a new, empty OPCHDADocument on each Create call and reports OPCHDADocument as the
 * document type it produces.
 */
using System;

namespace OPCHDAClientEditor
{
    public class OPCHDADocumentFactory : Editors.IDocumentFactory
    {
        #region IDocumentFactory Members

        public Editors.IDocument Create()
        {
            return new OPCHDADocument();            
        }

        public Type DocumentType
        {
            get { return typeof(OPCHDADocument); }
        }

        #endregion
    }
}
