/*
 * Abstract base for mementos that restore state into an ArrayList.
 */
using Memento;
using System.Collections;

namespace TagsGroupEditor.Mementos
{
    public abstract class TagsGroupMemento : IMemento<ArrayList>
    {
        public abstract IMemento<ArrayList> Restore(ArrayList target);
    }
}
