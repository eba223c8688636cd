/*
 * Appends a saved row to both the list box's virtualized data source and the parallel item list in
 * the ArrayList's final slot. It returns a RemoveItemMemento for the saved position so that the
 * append can be reversed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using EventsEditor.Controls;
using EventsEditor.Mementos;
using Memento;
using Undo.RemoveItem;
using WPFHelpers.DataVirtualization;

namespace Undo.ReinsertItem
{
    internal class ReinsertItemMemento : EventsMemento
    {
        /// <summary>
        /// The row's wrapper is held as an object and cast back to EventsWrapper when it is
        /// restored.
        /// </summary>
        private object _source;
        private int _refNumber;
        private int _index;

        public ReinsertItemMemento(int refNumber, int index, EventsWrapper source)
        {
            _source = source;
            _refNumber = refNumber;
            _index = index;
           
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            VirtualizingCollection<EventsWrapper> dataSource = (target[_refNumber] as ListBox).ItemsSource as VirtualizingCollection<EventsWrapper>;
            IList<object> list = target[target.Count - 1] as IList<object>;

            // The inverse removes at _index, the position the row had when this memento was made.
            IMemento<ArrayList> m = new RemoveItemMemento(_refNumber, _index);

            // The row is appended at the end of the data source, and its saved index is passed to
            // the DataWrapper.
            dataSource.Add(new DataWrapper<EventsWrapper>(_index, (EventsWrapper)_source));
            // The item list gets the restored events wrapper itself, as it holds events wrappers,
            // keeping both collections in step.
            list.Add(_source);

            return m;
        }
    }
}
