/*
 * Remembers an earlier Valor of the PhiTextBox at an index in the states list. Restore writes it
 * back and returns a memento of the value it replaced.
 */
using DatabaseEditor.Properties;
using DatabaseEditor.Objects;
using System.Collections;
using Undo;
using Memento;
using WPFHelpers.Controls;

namespace TextBoxUndo
{
    class TextBoxValueMemento : UndoableChange
    {
        private object value;
        private int controlIndex;

        public TextBoxValueMemento(int control, object value)
        {
            controlIndex = control;
            this.value = value;
        }

        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            PhiTextBox box = (PhiTextBox)states[controlIndex];
            TextBoxValueMemento memento = new TextBoxValueMemento(controlIndex, box.Valor);
            // The stored value must be a string or null, or this cast throws.
            box.Valor = (string)value;
            return memento;
        }
    }
}
