/*
 * Holds an earlier selection, as text, for the ComboBox at a position in the states list. Restore
 * reselects it, focuses the box and returns a memento of the selection it replaced.
 */
using DatabaseEditor.Objects;
using System.Collections;
using Undo;
using System.Windows.Controls;
using Memento;

namespace ComboBoxUndo
{
    class ComboBoxSelectionMemento : UndoableChange
    {
        private object selectedItem;
        private int controlIndex;

        public ComboBoxSelectionMemento(int control, string text)
        {
            controlIndex = control;
            selectedItem = text;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            ComboBox box = (ComboBox)states[controlIndex];
            // A missing selection is stored as an empty string.
            ComboBoxSelectionMemento memento = new ComboBoxSelectionMemento(controlIndex, (box.SelectedItem ?? "").ToString());
            box.SelectedItem = selectedItem;
            // An empty stored value clears the selection instead of looking for an empty item.
            if (string.IsNullOrEmpty((string)selectedItem))
                box.SelectedItem = null;
            box.Focus();
            return memento;
        }
    }
}
