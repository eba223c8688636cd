/*
 * Stores an earlier ColumnPrefix for the DBDocument at position controlIndex in the states list,
 * so that a later Restore can write it back.
 */
using DatabaseEditor;
using System.Collections;
using Undo;
using Memento;

namespace ColumnPrefixUndo
{
    class ColumnPrefixMemento : UndoableChange
    {
        private int controlIndex;
        private object prefix;

        public ColumnPrefixMemento(int control, string value)
        {
            controlIndex = control;
            prefix = value;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBDocument doc = (DBDocument)states[controlIndex];
            // Captures the current prefix first, so the returned memento reverses this restore.
            ColumnPrefixMemento memento = new ColumnPrefixMemento(controlIndex, doc.ColumnPrefix);
            doc.ColumnPrefix = (string)prefix;
            return memento;
        }
    }
}
