using System.Collections;
using HistoryEditor.Mementos;
using Memento;

namespace ComboSelectionMementos
{
    /// <summary>
    /// Swaps a ComboBox SelectedIndex; -1 is a valid stored value and clears the selection when
    /// restored.
    /// </summary>
    class ComboSelectionMemento : HistoryMemento
    {
        private int _resultCopyColumnIndex;
        private int _index;
        
        public ComboSelectionMemento(int index, int resultCopyColumnIndex)
        {
            _resultCopyColumnIndex = resultCopyColumnIndex;
            _index = index;
        }

        public override IMemento<ArrayList> Restore(ArrayList listOfThings)
        {
            // Create a memento for this UI element and this event.
            var element = ((System.Windows.Controls.ComboBox)((System.Windows.UIElement)listOfThings[_index]));
            // Reading SelectedIndex before setting it lets the returned step reselect the item
            // that was shown before the restore.
            var memento = new ComboSelectionMemento(_index, element.SelectedIndex);
            // Now restore this UI element to the event before the change.
            element.SelectedIndex = _resultCopyColumnIndex;
            // Return this memento so it can be stored in the history list.
            return memento;
        }
    }
}
