/*
 * Base for undo steps over an ArrayList of editor objects, where each Restore returns another
 * memento.
 */
using Memento;
using System.Windows.Controls;
using System.Collections;
using EventsEditor.Controls;
using WPFHelpers.DataVirtualization;

namespace EventsEditor.Mementos
{
    public abstract class EventsMemento : IMemento<ArrayList>
    {
        public abstract IMemento<ArrayList> Restore(ArrayList target);
    }
}
