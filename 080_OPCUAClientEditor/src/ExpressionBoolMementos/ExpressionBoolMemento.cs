/*
 * Restores a BoolControl's expression text at a stored list position and moves focus to its combo
 * box, returning a memento that holds the expression it replaced.
 */
using System.Collections;
using System.Windows;
using Editors.Controls;
using MementoBase;

namespace ExpressionBoolMementos
{
    internal class ExpressionBoolMemento: DocumentMementoBase
    {
        object savedExpression;
        int controlIndex;

        public ExpressionBoolMemento(int index, object expression)
        {
            controlIndex = index;
            savedExpression = expression;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList items)
        {
            BoolControl boolControl = (BoolControl)items[controlIndex];
            // Built from the current expression before the write, so it carries the value being
            // overwritten.
            ExpressionMementos.ExpressionMemento redo = new ExpressionMementos.ExpressionMemento(controlIndex, boolControl.BCExpression);

            boolControl.BCExpression = (string)savedExpression;
            boolControl.FocusComboBox();

            return redo;
        }
    }
}
