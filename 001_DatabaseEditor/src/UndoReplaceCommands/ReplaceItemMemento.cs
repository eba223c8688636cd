/*
 * Restoring puts the saved item back into its slot and returns a ReplaceItemSwapMemento for the
 * displaced item, with the two labels reversed.
 */
using Memento;
using System.Collections;

namespace UndoReplaceCommands
{
    internal class ReplaceItemMemento : Undo.UndoableChange
    {
        private int index;
        private object obj;
        private string valueBefore;
        private string valueAfter;

        public ReplaceItemMemento(int e, object o, string valueBefore, string valueAfter)
        {
            index = e;
            obj = o;
            this.valueBefore = valueBefore;
            this.valueAfter = valueAfter;
        }

        public override IMemento<ArrayList> Restore(ArrayList e)
        {
            // With index 2, item A, labels x then y, and list[2] = B, this yields a swap memento
            // (2, B, y, x) and sets list[2] = A; restoring that memento brings B back.
            UndoRemoveCommands2.ReplaceItemSwapMemento antecedent = new UndoRemoveCommands2.ReplaceItemSwapMemento(index, e[index], valueAfter, valueBefore);

            e.RemoveAt(index);
            e.Insert(index, obj);

            return antecedent;
        }

        public object GetItem()
        {
            return obj;
        }

        public string GetPrimaryLabel()
        {
            return valueBefore;
        }
    }
}
