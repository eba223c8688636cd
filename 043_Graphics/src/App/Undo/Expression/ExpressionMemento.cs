/*
 * Undoes a change to one object's expression text. Restore takes the object from the state list by
 * index, or a named child of a grouping, and finds its Expression property of type GExpr by
 * reflection. It swaps in the saved text and returns a memento holding the text it replaced.
 */
using Graphics;
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;
using System.Reflection;
using ServiceCommonTypes;

namespace App.Undo.Expression
{
    internal class ExpressionMemento : GraphicsMemento
    {
        private readonly int Index;
        private readonly object OldText;
        private readonly object nameOfItem;

        public ExpressionMemento(int index, string old, string name = null)
        {
            Index = index;
            OldText = old;
            this.nameOfItem = name;
        }

        public override IMemento<List<object>> Restore(List<object> state)
        {
            IGraphicObject go = (IGraphicObject)state[Index];

            if (go is GGrouping && !string.IsNullOrEmpty((string)nameOfItem))
                go = ((GGrouping)go).FindChildByName((string)this.nameOfItem);

            // A null from the list or from the child lookup ends the restore with no change and no
            // memento.
            if (go == null) return null;

            var fi = go.GetType().GetProperty("Expression", typeof(GExpr));
            GExpr expr;
            if (fi != null &&
                (expr = fi.GetValue(go) as GExpr) != null)
            {
                expr.InUndoRedo = true;

                ExpressionMemento r = new ExpressionMemento(Index, expr.Expression, (string)this.nameOfItem);

                expr.Expression = (string)OldText;

                expr.InUndoRedo = false;

                return r;
            }

            return null;
        }
    }
}
