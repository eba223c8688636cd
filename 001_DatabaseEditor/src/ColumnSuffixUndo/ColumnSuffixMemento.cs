/*
 * Stores an earlier ColumnSuffix for the DBDocument at position controlIndex in the states list,
 * so that a later Restore can write it back.
 */
using DatabaseEditor;
using System.Collections;
using Undo;
using Memento;

namespace ColumnSuffixUndo
{
    class ColumnSuffixMemento : UndoableChange
    {
        private int controlIndex;
        private object suffix;

        public ColumnSuffixMemento(int control, string value)
        {
            controlIndex = control;
            suffix = value;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBDocument doc = (DBDocument)states[controlIndex];
            // Built before the assignment below, because afterwards the old suffix would be lost.
            ColumnSuffixMemento memento = new ColumnSuffixMemento(controlIndex, doc.ColumnSuffix);
            doc.ColumnSuffix = (string)suffix;
            return memento;
        }
    }
}
