/*
 * Keeps a document's security mode and policy strings together, so one undo/redo step restores
 * both. Restore snapshots the current pair before writing the saved pair.
 */
using System.Collections;
using MementoBase;
using OPCUAClientEditor;

namespace SecurityMementos
{
    internal class SecurityMemento: DocumentMementoBase
    {
        object savedSecurityMode;
        object savedSecurityPolicy;
        int documentIndex;

        public SecurityMemento(int index, string securityMode, string securityPolicy)
        {
            documentIndex = index;
            savedSecurityMode = securityMode;
            savedSecurityPolicy = securityPolicy;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList items)
        {
            OPCUADocument document = (OPCUADocument)items[documentIndex];
            SecurityMemento redo = new SecurityMemento(documentIndex, document.SecurityMode, document.SecurityPolicy);

            // Both setters run while InUndoRedo is true, and the flag is cleared again before the
            // redo memento is returned.
            document.InUndoRedo = true;

            document.SecurityMode = (string)savedSecurityMode;
            document.SecurityPolicy = (string)savedSecurityPolicy;

            document.InUndoRedo = false;
            return redo;
        }
    }
}
