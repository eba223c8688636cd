/*
 * Puts a saved checked state back on the checkbox at a fixed index of a control list and returns a
 * memento of the state it replaced, so each restore can itself be reversed.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using HistoryEditor.Mementos;
using Memento;

namespace CheckBoxHistory
{
    internal class CheckBoxStateMemento : HistoryMemento
    {
        private readonly bool isChecked;
        
        private readonly int controlIndex;

        public CheckBoxStateMemento(int index, bool state)
        {
            isChecked = state;
            controlIndex = index;
        }

        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            CheckBox checkBox = (CheckBox)controls[controlIndex];
            // Captured before the assignment below; otherwise the returned memento would hold the
            // restored value instead of the replaced one.
            CheckBoxStateMemento memento = new(controlIndex, checkBox.IsChecked.Value);
            checkBox.IsChecked = isChecked;
            return memento;
        }
    }
}
