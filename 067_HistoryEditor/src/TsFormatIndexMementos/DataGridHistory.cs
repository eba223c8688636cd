using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using HistoryEditor;
using HistoryEditor.Mementos;
using Memento;

namespace TsFormatIndexMementos
{
    /// <summary>
    /// Same swap as the type-index step, but for TsFormatIndex.
    /// </summary>
    class TsFormatIndexMemento : HistoryMemento
    {
        private readonly int _tsFormatIndex;
        private readonly int _index;
        private readonly int _itemIndex;
        
        public TsFormatIndexMemento(int index, int tsFormatIndex)
        {
            _tsFormatIndex = tsFormatIndex;
            _index = index;
            _itemIndex = -1;
        }

        public TsFormatIndexMemento(int index, int itemIndex, int tsFormatIndex)
        {
            _tsFormatIndex = tsFormatIndex;
            _index = index;
            _itemIndex = itemIndex;
        }
        
        public override IMemento<ArrayList> Restore(ArrayList listOfThings)
        {
            var historyItem = listOfThings[_index] as HistoryItem;
            // Select the data from the data grid at the item index.
            if (_itemIndex >= 0)
            {
                // Index -1 skips this, so the entry at _index must itself be a HistoryItem or the
                // later property access throws on null.
                historyItem = ((listOfThings[_index] as DataGrid).ItemsSource as IList<HistoryItem>)[_itemIndex];
            }

            // Read the live value first; the returned step keeps _index and _itemIndex so it
            // targets the same item.
            var memento = new TsFormatIndexMemento(_index, _itemIndex, historyItem.TsFormatIndex);
            historyItem.TsFormatIndex = _tsFormatIndex;
            return memento;
        }
    }
}

namespace HistoryTypeMementos
{
    /// <summary>
    /// Swaps HistoryType; here the grid row index is named _historyIndex but plays the same role as
    /// _itemIndex elsewhere.
    /// </summary>
    class HistoryTypeMemento : HistoryMemento
    {
        private int _historyType;
        private int _index;
        private int _historyIndex;
        
        public HistoryTypeMemento(int index, int historyType)
        {
            _historyType = historyType;
            _index = index;
            _historyIndex = -1;
        }

        public HistoryTypeMemento(int index, int historyIndex, int historyType)
        {
            _historyType = historyType;
            _index = index;
            _historyIndex = historyIndex;
        }
        
        public override IMemento<ArrayList> Restore(ArrayList listOfThings)
        {
            var historyItem = listOfThings[_index] as HistoryItem;
            // Select the data from the data grid at the item index.
            if (_historyIndex >= 0)
            {
                historyItem = ((listOfThings[_index] as DataGrid).ItemsSource as IList<HistoryItem>)[_historyIndex];
            }

            // Passing _historyIndex through keeps a -1 step at -1, so the reverse step also
            // addresses the entry directly.
            var memento = new HistoryTypeMemento(_index, _historyIndex, historyItem.HistoryType);
            historyItem.HistoryType = _historyType;
            return memento;
        }
    }
}

namespace DatabaseConnectionMementos
{
    /// <summary>
    /// Swaps the DatabaseConnection string; the field is typed object but only strings are ever
    /// stored through the constructors.
    /// </summary>
    class DatabaseConnectionMemento : HistoryMemento
    {
        private readonly object _historyType;
        private readonly int _index;
        private readonly int _itemIndex;

        public DatabaseConnectionMemento(int index, string historyType)
        {
            _historyType = historyType;
            _index = index;
            _itemIndex = -1;
        }

        public DatabaseConnectionMemento(int index, int itemIndex, string historyType)
        {
            _historyType = historyType;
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
            // Create a memento for this UI element and this event.
            var memento = new DatabaseConnectionMemento(_index, _itemIndex, historyItem.DatabaseConnection);

            // Now restore this UI element to the event before the change.
            historyItem.DatabaseConnection = (string)_historyType;

            // Return this memento so it can be stored in the history list.
            return memento;
        }
    }
}

namespace SaveTsFormattedMementos
{
    /// <summary>
    /// Swaps the SaveTsFormatted flag; despite its name, _historyType holds that bool.
    /// </summary>
    class SaveTsFormattedMemento : HistoryMemento
    {
        private bool _historyType;
        private readonly int _index;
        private readonly int _itemIndex;
        
        public SaveTsFormattedMemento(int index, bool saveTsFormatted)
        {
            _historyType = saveTsFormatted;
            _index = index;
            _itemIndex = -1;
        }

        public SaveTsFormattedMemento(int index, int itemIndex, bool saveTsFormatted)
        {
            _index = index;
            _itemIndex = itemIndex;
            _historyType = saveTsFormatted;
        }

        public override IMemento<ArrayList> Restore(ArrayList listOfThings)
        {
            var historyItem = listOfThings[_index] as HistoryItem;
            // Select the data from the data grid at the item index.
            if (_itemIndex >= 0)
            {
                historyItem = ((listOfThings[_index] as DataGrid).ItemsSource as IList<HistoryItem>)[_itemIndex];
            }
            // Create a memento for this UI element and this event.
            var memento = new SaveTsFormattedMemento(_index, _itemIndex, historyItem.SaveTsFormatted);

            // Now restore this UI element to the event before the change.
            historyItem.SaveTsFormatted = _historyType;

            // Return this memento so it can be stored in the history list.
            return memento;
        }
    }
}
