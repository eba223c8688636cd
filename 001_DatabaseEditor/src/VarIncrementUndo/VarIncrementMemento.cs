/*
 * Keeps an earlier VarIncrement flag for the DBDocument at an index in the states list. Restore
 * sets the flag back and returns a memento of the flag it replaced, so the change can be redone.
 */
using DatabaseEditor;
using System.Collections;
using Undo;
using Memento;

namespace VarIncrementUndo
{
    class VarIncrementMemento : UndoableChange
    {
        private int controlIndex;
        private bool varIncrement;

        public VarIncrementMemento(int control, bool value)
        {
            controlIndex = control;
            varIncrement = value;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBDocument doc = (DBDocument)states[controlIndex];
            VarIncrementMemento memento = new VarIncrementMemento(controlIndex, doc.VarIncrement);
            doc.VarIncrement = varIncrement;
            return memento;
        }
    }
}
