/*
 * Keeps an earlier SupportMS flag for the DBDocument at an index in the states list. Restore sets
 * the flag back and returns a memento holding the flag it overwrote, ready for redo.
 */
namespace SupportMSUndo
{
    using DatabaseEditor;
    using System.Collections;
    using Memento;
    using Undo;

    class SupportMSMemento : UndoableChange
    {
        private int controlIndex;
        private bool supportMS;
        public SupportMSMemento(int control, bool value)
        {
            controlIndex = control;
            supportMS = value;
        }
        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            DBDocument doc = (DBDocument)states[controlIndex];
            SupportMSMemento memento = new SupportMSMemento(controlIndex, doc.SupportMS);
            doc.SupportMS = supportMS;
            return memento;
        }
    }
}
