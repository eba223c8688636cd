/*
 * Undo/redo snapshot of the SelectedIndex of the combo box at controlIndex in the objects list.
 * Restore swaps the saved index with the current one: it stores the current index in a new
 * memento, sets the saved index and returns the new memento.
 */
using System.Collections;
using System.Windows.Controls;
using HistoryModel;
using Memento;
using ReportEditor;

namespace ComboBoxIndexMementos
{
    internal class ComboBoxIndexMemento : FlagMemento
    {
        public ComboBoxIndexMemento(int controlIndex, int selectedIndex)
        {
            this.controlIndex = controlIndex;
            this.selectedIndex = selectedIndex;
        }

        public override IMemento<ArrayList> Restore(ArrayList objects)
        {
            int selectedIndex = ((ComboBox)objects[this.controlIndex]).SelectedIndex;
            // The combo's DataContext must be a ReportView, whose Settings.InUndoRedo stays true
            // only while the index is written.
            ComboBoxIndexMemento result = new ComboBoxIndexMemento(this.controlIndex, selectedIndex);
            (((ComboBox)objects[this.controlIndex]).DataContext as ReportView).Settings.InUndoRedo = true;
            ((ComboBox)objects[this.controlIndex]).SelectedIndex = this.selectedIndex;
            (((ComboBox)objects[this.controlIndex]).DataContext as ReportView).Settings.InUndoRedo = false;
            return result;
        }

        private int controlIndex;

        private int selectedIndex;
    }
}
