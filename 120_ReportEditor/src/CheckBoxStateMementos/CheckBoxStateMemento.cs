/*
 * Undo/redo snapshot of the checked state of the check box found at controlIndex in the objects
 * list. Restore reads the current state into a new memento, sets the saved state while the owning
 * ReportView's Settings.InUndoRedo is true, and returns that memento.
 */
using System.Collections;
using System.Windows.Controls;
using HistoryModel;
using Memento;
using ReportEditor;

namespace CheckBoxStateMementos
{
    internal class CheckBoxStateMemento : FlagMemento
    {
        public CheckBoxStateMemento(int controlIndex, bool isChecked)
        {
            this.controlIndex = controlIndex;
            this.isChecked = isChecked;
        }

        public override IMemento<ArrayList> Restore(ArrayList objects)
        {
            bool? isChecked = ((CheckBox)objects[this.controlIndex]).IsChecked;
            // Value needs a checked or unchecked box, because a null IsChecked throws here.
            CheckBoxStateMemento result = new CheckBoxStateMemento(this.controlIndex, isChecked.Value);
            (((CheckBox)objects[this.controlIndex]).DataContext as ReportView).Settings.InUndoRedo = true;
            ((CheckBox)objects[this.controlIndex]).IsChecked = new bool?(this.isChecked);
            (((CheckBox)objects[this.controlIndex]).DataContext as ReportView).Settings.InUndoRedo = false;
            return result;
        }

        private bool isChecked;

        private int controlIndex;
    }
}
