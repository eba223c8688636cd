/*
 * Keeps a document's target string, found by its list index, for undo/redo. Restore swaps the
 * saved target in and returns a memento holding the one it displaced.
 */
using System.Collections;
using MementoBase;
using OPCUAClientEditor;

namespace TargetMementos
{
    internal class TargetMemento: DocumentMementoBase
    {
        object savedTarget;
        int documentIndex;

        public TargetMemento(int index, string target)
        {
            documentIndex = index;
            savedTarget = target;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList items)
        {
            // Throws if the item at documentIndex is not an OPCUADocument.
            OPCUADocument document = (OPCUADocument)items[documentIndex];
            TargetMemento redo = new TargetMemento(documentIndex, document.Target);

            document.InUndoRedo = true;

            document.Target = (string)savedTarget;

            document.InUndoRedo = false;

            return redo;
        }
    }
}
