/*
 * Restores a PhiTextBox's Valor text at a stored list position and focuses the box, returning a
 * memento of the text it replaced.
 */
using System.Collections;
using System.Windows;
using MementoBase;
using WPFHelpers.Controls;

namespace ValueTextMementos
{
    internal class ValueTextMemento: DocumentMementoBase
    {
        object savedValue;
        int controlIndex;

        public ValueTextMemento(int index, object value)
        {
            controlIndex = index;
            savedValue = value;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList items)
        {
            PhiTextBox textBox = (PhiTextBox)items[controlIndex];
            // Taken before the write below, so the returned memento holds the old text.
            ValueTextMemento redo = new ValueTextMemento(controlIndex, textBox.Valor);

            textBox.Valor = (string)savedValue;
            textBox.Focus();

            return redo;
        }
    }
}
