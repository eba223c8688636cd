/*
 * Stores an earlier VarName for the DBDocument at an index in the states list. Restore writes it
 * back and returns a memento of the replaced name, so repeated restores switch between undo and
 * redo.
 */
using DatabaseEditor;
using System.Collections;
using Undo;
using Memento;

namespace VarNameUndo
{
    class VarNameMemento : UndoableChange
    {
        private int controlIndex;
        private object varName;

        public VarNameMemento(int control, string value)
        {
            controlIndex = control;
            varName = value;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBDocument doc = (DBDocument)states[controlIndex];
            VarNameMemento memento = new VarNameMemento(controlIndex, doc.VarName);
            doc.VarName = (string)varName;
            return memento;
        }
    }
}
