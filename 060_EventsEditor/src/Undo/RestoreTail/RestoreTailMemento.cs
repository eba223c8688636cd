/*
 * Appends a stored group of rows onto the list box's virtualized data source and the parallel item
 * list in the ArrayList's final slot. It then returns a RemoveTailMemento that cuts them off
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using EventsEditor.Controls;
using EventsEditor.Mementos;
using Memento;
using Undo.RemoveTail;
using WPFHelpers.DataVirtualization;

namespace Undo.RestoreTail
{
    internal class RestoreTailMemento : EventsMemento
    {
        private Dictionary<int, EventsWrapper> _dataGroup;
        private int _refNumber;

        public RestoreTailMemento(int refNumber, Dictionary<int, EventsWrapper> dataGroup)
        {
            _refNumber = refNumber;
            _dataGroup = dataGroup;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            VirtualizingCollection<EventsWrapper> dataSource = (target[_refNumber] as ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>;
            IList<object> list = target[target.Count - 1] as IList<object>;

            // Walks the dictionary in reverse enumeration order. For a group that
            // RemoveTailMemento stored as keys 4 then 3, the rows go back as 3 then 4, each
            // wrapped with its old index.
            for (int i = _dataGroup.Count - 1; i >= 0; i--)
            {
                KeyValuePair<int, EventsWrapper> entry = _dataGroup.ElementAt(i);
                dataSource.Add(new DataWrapper<EventsWrapper>(entry.Key, entry.Value));
                list.Add(entry.Value);
            }

            // In that example the last key is 3, so the inverse cuts from position 3 onward. An
            // empty group passes the current count instead, from which nothing is cut.
            return new RemoveTailMemento(_refNumber, _dataGroup.Count > 0 ? _dataGroup.Last().Key : dataSource.Count);
        }
    }
}
