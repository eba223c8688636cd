/*
 * Restores a PhiTextBox's Valor from an ArrayList of controls. Restore records the current Valor
 * in a fresh memento before overwriting it, focuses the box and returns that memento for the
 * reverse step.
 */
using System.Collections;
using Memento;
using WPFHelpers.Controls;


namespace PhiTextBoxValueMementos
{
    class PhiTextBoxValueMemento : MementoBases.ArrayListMementoBase
    {
        object oldValue;
        int index;

        /// <summary>
        /// Constructor of PhiTextBoxValueMemento
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        public PhiTextBoxValueMemento(int index, object oldValue)
        {
            this.index = index; this.oldValue = oldValue;
        }

        public override IMemento<ArrayList> Restore(ArrayList objs)
        {
            PhiTextBox Valor = (PhiTextBox)objs[index];
            PhiTextBoxValueMemento memento = new PhiTextBoxValueMemento(index, Valor.Valor);
            // Unlike the text memento, this one casts the stored value, so it must be a string or
            // null.
            Valor.Valor = (string)oldValue;
            Valor.Focus();
            return memento;
        }

    }
}
