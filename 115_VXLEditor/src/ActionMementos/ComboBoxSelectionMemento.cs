/*
 * Undo step for a combo box kept in an ArrayList of controls. Restore saves the box's current
 * SelectedIndex in a new memento, puts back the stored index, focuses the box and returns the new
 * memento, so applying it reverses the change.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Memento;
using WPFHelpers.Controls;


namespace ActionMementos
{
    class ComboBoxSelectionMemento : MementoBases.ArrayListMementoBase
    {
        object oldValue;
        int index;

        /// <summary>
        /// Constructor of ComboBoxSelectionMemento
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        public ComboBoxSelectionMemento(int index, object oldValue)
        {
            this.index = index; this.oldValue = oldValue;
        }

        public override IMemento<ArrayList> Restore(ArrayList objs)
        {
            ComboBox Valor = (ComboBox)objs[index];
            ComboBoxSelectionMemento memento = new ComboBoxSelectionMemento(index, Valor.SelectedIndex);
            // The stored value is unboxed as int, so it must be a boxed int; any other value makes
            // the cast throw.
            Valor.SelectedIndex = (int)oldValue;
            Valor.Focus();
            return memento;
        }

    }
}
