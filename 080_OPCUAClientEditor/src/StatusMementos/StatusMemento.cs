/*
 * Saves a document's Status, StatusRead and StatusWrite strings as one undo/redo step. Restore
 * captures the current three before writing the saved three, so the returned memento undoes the
 * restore.
 */
using System.Collections;
using MementoBase;
using OPCUAClientEditor;

namespace StatusMementos
{
    internal class StatusMemento: DocumentMementoBase
    {
        object savedStatus;
        object savedStatusRead;
        object savedStatusWrite;
        int documentIndex;

        public StatusMemento(int index, string status, string statusRead, string statusWrite)
        {
            documentIndex = index;
            savedStatus = status;
            savedStatusRead = statusRead;
            savedStatusWrite = statusWrite;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList items)
        {
            OPCUADocument document = (OPCUADocument)items[documentIndex];
            StatusMemento redo = new StatusMemento(documentIndex, document.Status, document.StatusRead, document.StatusWrite);

            document.InUndoRedo = true;

            // The three setters run in this order while InUndoRedo is true, and the flag is reset
            // before returning.
            document.Status = (string)savedStatus;
            document.StatusRead = (string)savedStatusRead;
            document.StatusWrite = (string)savedStatusWrite;

            document.InUndoRedo = false;
            return redo;
        }
    }
}
