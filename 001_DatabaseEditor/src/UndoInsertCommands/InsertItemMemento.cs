/*
 * Puts a saved item back into an ArrayList at its saved index, and returns a removal memento built
 * from that same index and item.
 */
using System.Collections;
using ConfigSuite;
using Memento;

namespace  UndoInsertCommands
{
    class InsertItemMemento : Undo.UndoableChange
    {
        private int index;
        private object obj;

        public InsertItemMemento(int e, object o)
        {
            index = e;
            obj = o;
        }

		public override Memento.IMemento<ArrayList> Restore(ArrayList e)
		{
            UndoRemoveCommands.ListItemRemovalMemento antecedent = new UndoRemoveCommands.ListItemRemovalMemento(index, obj);

            // Insert shifts later items up by one, so index must lie between 0 and e.Count or
            // ArrayList throws.
            e.Insert(index, obj);

            return antecedent;
        }

        public object GetItem()
        {
            return obj;
        }
    }
}
