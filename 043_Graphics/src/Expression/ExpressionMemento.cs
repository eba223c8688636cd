/*
 * Undo/redo record for the expression text of a button, found by list position and an optional
 * child name inside a grouping. Restore swaps the stored text with the current one and returns a
 * memento carrying the replaced text.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace Expression
{
    class ExpressionMemento : GraphicsMemento
    {
        int idx;

        object isBool;

        string propertyName;

        public ExpressionMemento(int index, string b)
        {
            idx = index;
            isBool = b;
        }

        public ExpressionMemento(int index, string name, string b)
        {
            idx = index;
            propertyName = name;
            isBool = b;
        }

        public override IMemento<List<object>> Restore(List<object> memento)
        {
            IGraphicObject aux = (IGraphicObject)memento[idx];

            if (aux is GGrouping && !string.IsNullOrEmpty(propertyName))
            {
                aux = ((GGrouping)aux).FindChildByName(propertyName);
            }

            // actual is the live expression object; its old text goes into the returned memento
            // before it is overwritten below.
            GExpr actual = ((GButton)aux).Expression;

            IMemento<List<object>> ret;

            if (string.IsNullOrEmpty(propertyName))
            {
                ret = new ExpressionMemento(idx, actual.Expression);
            }
            else
            {
                ret = new ExpressionMemento(idx, propertyName, actual.Expression);
            }

            // InUndoRedo is raised only around the assignment and lowered again before returning.
            actual.InUndoRedo = true;

            actual.Expression = (string)isBool;

            actual.InUndoRedo = false;

            return ret;
        }
    }
}
