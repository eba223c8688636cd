/*
 * Undoes an insertion by dropping the last row from both the list box's virtualized data source
 * and the parallel item list kept in the ArrayList's final slot, and returns a memento that
 * appends the row again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using EventsEditor.Controls;
using EventsEditor.Mementos;
using Memento;
using Undo.ReinsertItem;
using WPFHelpers.DataVirtualization;

namespace Undo.InsertItem
{
    internal class InsertItemMemento : EventsMemento
    {
        private int _refNumber;

        public InsertItemMemento(int refNumber)
        {
            _refNumber = refNumber;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            VirtualizingCollection<EventsWrapper> dataSource = (target[_refNumber] as ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>;
            IList<object> list = target[target.Count - 1] as IList<object>;

            // With 4 rows the index is 3, and the reinsert memento keeps 3 and that row's wrapper.
            int index = dataSource.Count - 1;
            ReinsertItemMemento m = new ReinsertItemMemento(_refNumber, index, dataSource[index].Data);

            // The item list is trimmed first, at the data source's current last position, because
            // both collections must lose the same row.
            list.RemoveAt(dataSource.Count - 1);
            dataSource.RemoveAt(dataSource.Count - 1);

            return m;
        }
    }
}
