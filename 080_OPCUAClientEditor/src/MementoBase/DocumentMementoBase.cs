/*
 * Abstract base; subclasses override Restore to act on an ArrayList.
 */
using Memento;
using System.Collections;

namespace MementoBase
{
    internal abstract class DocumentMementoBase: IMemento<ArrayList>
    {
        public abstract IMemento<ArrayList> Restore(ArrayList items);
    }
}
