/*
 * Saves a document's port number by list index. Restore writes it back and returns a memento of
 * the port it replaced.
 */
using System.Collections;
using MementoBase;
using OPCUAClientEditor;

namespace PortMementos
{
    internal class PortMemento: DocumentMementoBase
    {
        int savedPort;
        int documentIndex;

        public PortMemento(int index, int port)
        {
            documentIndex = index;
            savedPort = port;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList items)
        {
            OPCUADocument document = (OPCUADocument)items[documentIndex];
            // Example: saved 100, current 200. This memento holds 200, the port is set to 100, and
            // restoring the returned memento sets 200 again.
            PortMemento redo = new PortMemento(documentIndex, document.Port);

            document.InUndoRedo = true;

            document.Port = savedPort;

            document.InUndoRedo = false;

            return redo;
        }
    }
}
