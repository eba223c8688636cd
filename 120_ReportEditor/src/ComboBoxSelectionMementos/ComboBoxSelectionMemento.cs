/*
 * Undo/redo snapshot of the selected index of the combo box at controlIndex in the objects list.
 */
using System.Collections;
using System.Windows.Controls;
using HistoryModel;
using Memento;
using ReportEditor;

namespace ComboBoxSelectionMementos
{
    internal class ComboBoxSelectionMemento : FlagMemento
    {
        public ComboBoxSelectionMemento(int controlIndex, int selectedIndex)
        {
            this.controlIndex = controlIndex;
            this.selectedIndex = selectedIndex;
        }

        public override IMemento<ArrayList> Restore(ArrayList objects)
        {
            int selectedIndex = ((ComboBox)objects[this.controlIndex]).SelectedIndex;
            // For example, with a saved index of 3 and the combo showing 1, the combo moves to 3
            // and the returned memento holds 1, so restoring that memento moves it back.
            ComboBoxSelectionMemento result = new ComboBoxSelectionMemento(this.controlIndex, selectedIndex);
            (((ComboBox)objects[this.controlIndex]).DataContext as ReportView).Settings.InUndoRedo = true;
            ((ComboBox)objects[this.controlIndex]).SelectedIndex = this.selectedIndex;
            (((ComboBox)objects[this.controlIndex]).DataContext as ReportView).Settings.InUndoRedo = false;
            // The combo's DataContext has to be a ReportView, and its Settings.InUndoRedo is
            // raised only around the write above.
            return result;
        }

        private int controlIndex;

        private int selectedIndex;
    }
}
