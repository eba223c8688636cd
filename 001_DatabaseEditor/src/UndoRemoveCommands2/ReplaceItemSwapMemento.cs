/*
 * Puts a saved item back into one ArrayList slot and returns a ReplaceItemMemento that holds the
 * displaced item, so the two classes alternate on each restore.
 */
using Memento;
using System.Collections;

namespace UndoRemoveCommands2
{
    internal class ReplaceItemSwapMemento : Undo.UndoableChange
    {
        private int index;
        private object obj;
        private string valueBefore;
        private string valueAfter;

        public ReplaceItemSwapMemento(int e, object o, string valueBefore, string valueAfter)
        {
            index = e;
            obj = o;
            this.valueBefore = valueBefore;
            this.valueAfter = valueAfter;
        }

        public override IMemento<ArrayList> Restore(ArrayList e)
        {
            // The slot's current occupant is read before the slot changes, and the labels are
            // swapped, so restoring the returned memento puts that occupant back.
            UndoReplaceCommands.ReplaceItemMemento antecedent = new UndoReplaceCommands.ReplaceItemMemento(index, e[index], valueAfter, valueBefore);

            e.RemoveAt(index);
            e.Insert(index, obj);

            return antecedent;
        }

        public object GetItem()
        {
            return obj;
        }

        public string GetSecondaryLabel()
        {
            return valueBefore;
        }
    }
}
