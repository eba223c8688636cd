/*
 * Undo step for a PhiTextBox in an ArrayList of controls. Restore keeps the box's current Valor in
 * a new memento, writes back the stored value as text, focuses the box and returns the new memento
 * so the step can be reversed.
 */
using System.Collections;
using System.Windows.Controls;
using Memento;
using WPFHelpers.Controls;


namespace PhiTextBoxTextMementos
{
    class PhiTextBoxTextMemento : MementoBases.ArrayListMementoBase
    {
        object oldValue;
        int index;

        /// <summary>
        /// Constructor of PhiTextBoxTextMemento
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        public PhiTextBoxTextMemento(int index, object oldValue)
        {
            this.index = index; this.oldValue = oldValue;
        }

        public override IMemento<ArrayList> Restore(ArrayList objs)
        {
            PhiTextBox Valor = (PhiTextBox)objs[index];
            PhiTextBoxTextMemento memento = new PhiTextBoxTextMemento(index, Valor.Valor);
            // The stored object is turned into text with ToString, so a null oldValue throws here.
            Valor.Valor = oldValue.ToString();
            Valor.Focus();
            return memento;
        }

    }
}
