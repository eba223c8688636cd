/*
 * Removes the row at _index from both the virtualized data source of the list box at _refNumber
 * and the parallel item list in the ArrayList's final slot. It returns a ReinsertItemMemento that
 * carries the removed wrapper.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using EventsEditor.Controls;
using EventsEditor.Mementos;
using Memento;
using Undo.ReinsertItem;
using WPFHelpers.DataVirtualization;

namespace Undo.RemoveItem
{
    class RemoveItemMemento : EventsMemento
    {
        int _refNumber;
        int _index;

        public RemoveItemMemento(int refNumber, int index)
        {
            _refNumber = refNumber;
            _index = index;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            VirtualizingCollection<EventsWrapper> dataSource = (target[_refNumber] as ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>;
            IList<object> list = target[target.Count - 1] as IList<object>;

            // The row is read before removal, because afterwards _index points at the next row or
            // past the end.
            EventsWrapper item = dataSource[_index].Data;
            ReinsertItemMemento m = new ReinsertItemMemento(_refNumber, _index, item);

            dataSource.RemoveAt(_index);
            list.RemoveAt(_index);

            return m;
        }
    }
}
