/*
 * Keeps a document's server name for undo/redo. Restore reads the current name into a new memento,
 * writes the saved one with InUndoRedo raised, and returns the new memento.
 */
using System.Collections;
using MementoBase;
using OPCUAClientEditor;

namespace ServerNameMementos
{
    internal class ServerNameMemento: DocumentMementoBase
    {
        object savedServerName;
        int documentIndex;

        public ServerNameMemento(int index, string serverName)
        {
            documentIndex = index;
            // Stored as object and cast back to string on restore, so a null name comes back as
            // null.
            savedServerName = serverName;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList items)
        {
            OPCUADocument document = (OPCUADocument)items[documentIndex];
            ServerNameMemento redo = new ServerNameMemento(documentIndex, document.ServerName);

            document.InUndoRedo = true;

            document.ServerName = (string)savedServerName;

            document.InUndoRedo = false;
            return redo;
        }
    }
}
