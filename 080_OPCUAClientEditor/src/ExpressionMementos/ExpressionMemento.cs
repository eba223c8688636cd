/*
 * Keeps a BoolControl's expression for undo/redo. Restore swaps the saved text into the control at
 * controlIndex and returns a memento of the same type holding the previous text.
 */
using System.Collections;
using System.Windows;
using Editors.Controls;
using MementoBase;

namespace ExpressionMementos
{
    internal class ExpressionMemento: DocumentMementoBase
    {
        object savedExpression;
        int controlIndex;

        public ExpressionMemento(int index, object expression)
        {
            controlIndex = index;
            savedExpression = expression;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList items)
        {
            BoolControl boolControl = (BoolControl)items[controlIndex];
            ExpressionMemento redo = new ExpressionMemento(controlIndex, boolControl.BCExpression);

            // A null saved expression casts to a null string without error.
            boolControl.BCExpression = (string)savedExpression;
            boolControl.FocusComboBox();

            return redo;
        }
    }
}
