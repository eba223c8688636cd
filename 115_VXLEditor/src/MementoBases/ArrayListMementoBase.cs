/*
 * Abstract base giving the control mementos one Restore contract over an ArrayList.
 */
using System.Collections;
using Memento;

namespace MementoBases
{
    abstract class ArrayListMementoBase : IMemento<ArrayList> { public abstract IMemento<ArrayList> Restore(ArrayList objs); }
}
