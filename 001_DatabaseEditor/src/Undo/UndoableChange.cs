/*
 * Abstract base that makes each undo memento restore into an ArrayList of states.
 */
using Memento;
using System.Collections;

namespace Undo
{
    abstract class UndoableChange : IMemento<ArrayList>
    {
        public abstract IMemento<ArrayList> Restore(ArrayList states);
    }
}
