/*
 * Cuts every row from _index to the end out of the item list and the list box's data source. Each
 * removed wrapper is kept under its former index, and a RestoreTailMemento is returned to append
 * the group again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using EventsEditor.Controls;
using EventsEditor.Mementos;
using Memento;
using Undo.RestoreTail;
using WPFHelpers.DataVirtualization;

namespace Undo.RemoveTail
{
    class RemoveTailMemento : EventsMemento
    {
        private int _refNumber;
        private int _index;

        public RemoveTailMemento(int refNumber, int index)
        {
            _index = index;
            _refNumber = refNumber;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            VirtualizingCollection<EventsWrapper> dataSource = (target[_refNumber] as ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>;
            IList<object> list = target[target.Count - 1] as IList<object>;

            Dictionary<int, EventsWrapper> dataGroup = new Dictionary<int, EventsWrapper>();

            // Works from the end: with 5 items and an _index of 3, it stores and removes indices 4
            // and then 3, stopping at count 3. An _index at or past the count removes nothing and
            // leaves the group empty.
            while (list.Count - 1 >= _index)
            {
                dataGroup.Add(list.Count - 1, (EventsWrapper)list[list.Count - 1]);
                list.RemoveAt(list.Count - 1);
                // The data source loses its last row alongside the item list, so the two stay the
                // same length.
                dataSource.RemoveAt(dataSource.Count - 1);
            }

            return new RestoreTailMemento(_refNumber, dataGroup);
        }
    }
}
