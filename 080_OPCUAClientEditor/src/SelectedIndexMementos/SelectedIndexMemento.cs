/*
 * Restores a ComboBox's selected index from a boxed value and focuses the box, returning a memento
 * of the index it replaced.
 */
using System.Collections;
using System.Windows.Controls;
using MementoBase;

namespace SelectedIndexMementos
{
    internal class SelectedIndexMemento: DocumentMementoBase
    {
        object savedSelectedIndex;
        int controlIndex;

        public SelectedIndexMemento(int index, object selectedIndex)
        {
            controlIndex = index;
            savedSelectedIndex = selectedIndex;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList items)
        {
            ComboBox comboBox = (ComboBox)items[controlIndex];
            SelectedIndexMemento redo = new SelectedIndexMemento(controlIndex, comboBox.SelectedIndex);

            // The unboxing cast needs savedSelectedIndex to be a boxed int; null or any other type
            // throws here.
            comboBox.SelectedIndex = (int)savedSelectedIndex;
            comboBox.Focus();

            return redo;
        }
    }
}
