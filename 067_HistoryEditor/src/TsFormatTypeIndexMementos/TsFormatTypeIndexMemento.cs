/*
 * Swaps a TsFormatTypeIndex value on a HistoryItem, found either directly in the shared list or as
 * a row of a DataGrid in it. Restore saves the current value in a new memento before writing the
 * stored one, so the returned memento undoes that restore.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using HistoryEditor;
using HistoryEditor.Mementos;
using Memento;

namespace TsFormatTypeIndexMementos
{
    class TsFormatTypeIndexMemento : HistoryMemento
    {
        private readonly int _tsFormatTypeIndex;
        private readonly int _index;
        private readonly int _itemIndex;
        
        public TsFormatTypeIndexMemento(int index, int tsFormatTypeIndex)
        {
            _tsFormatTypeIndex = tsFormatTypeIndex;
            _index = index;
            // -1 means the list entry itself is the HistoryItem, not a DataGrid.
            _itemIndex = -1;
        }

        public TsFormatTypeIndexMemento(int index, int itemIndex, int tsFormatTypeIndex)
        {
            _tsFormatTypeIndex = tsFormatTypeIndex;
            _index = index;
            _itemIndex = itemIndex;
        }

        public override IMemento<ArrayList> Restore(ArrayList listOfThings)
        {
            var historyItem = listOfThings[_index] as HistoryItem;
            // Select the data from the data grid at the item index.
            if (_itemIndex >= 0)
            {
                historyItem = ((listOfThings[_index] as DataGrid).ItemsSource as IList<HistoryItem>)[_itemIndex];
            }

            // Read before overwriting: if the stored value is 2 and the item holds 5, the item
            // becomes 2 and the returned memento holds 5 at the same positions.
            var memento = new TsFormatTypeIndexMemento(_index, _itemIndex, historyItem.TsFormatTypeIndex);
            historyItem.TsFormatTypeIndex = _tsFormatTypeIndex;
            return memento;
        }
    }
}
