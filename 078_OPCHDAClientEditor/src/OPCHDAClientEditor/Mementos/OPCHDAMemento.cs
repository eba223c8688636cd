/*
 * Base for these mementos: each Restore shown applies its change and returns the inverse step.
 */
using System.Collections;

namespace OPCHDAClientEditor.Mementos
{
    public abstract class OPCHDAMemento : Memento.IMemento<ArrayList>
    {
        protected OPCHDAMemento()
        {
        }

        public abstract Memento.IMemento<ArrayList> Restore(ArrayList target);
    }
}
