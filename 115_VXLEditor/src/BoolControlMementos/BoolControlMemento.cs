/*
 * Undo step for a BoolControl found by position in an ArrayList of controls. Restore copies the
 * control's current BCExpression into a new memento, writes back the saved string, focuses the
 * control's combo box and returns the new memento so the step can be reversed.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Memento;
using Editors.Controls;


namespace BoolControlMementos
{
    class BoolControlMemento : MementoBases.ArrayListMementoBase
    {
        object oldValue;
        int index;

        /// <summary>
        /// Constructor of BoolControlMemento
        /// </summary>
        /// <param name="index"></param>
        /// <param name="oldValue"></param>
        public BoolControlMemento(int index, object oldValue)
        {
            this.index = index; this.oldValue = oldValue;
        }

        public override IMemento<ArrayList> Restore(ArrayList objs)
        {
            BoolControl Valor = (BoolControl)objs[index];
            BoolControlMemento memento = new BoolControlMemento(index, Valor.BCExpression);
            // oldValue must be a string or null; any other type makes this cast throw.
            Valor.BCExpression = (string)oldValue;
            Valor.FocusComboBox();
            return memento;
        }

    }
}
