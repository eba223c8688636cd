/*
 * Undoes and redoes a label's expression text. Restore finds the label by list index, and by child
 * name inside a GGrouping. It swaps in the stored string and returns a new memento holding the
 * replaced one, so each undo yields its redo.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics;
using Graphics.Objects;

namespace LabelExpressionUndo
{
    class LabelExpressionMemento : GraphicsMemento
    {
        private object fOldValue;
        private int fRadioButtonIndex;
        /// <summary>
        /// Null when built with the two-argument constructor, which leaves the list entry itself as
        /// the target.
        /// </summary>
        private object fObjectName;

        public LabelExpressionMemento(int idx, string value)
        {
            fOldValue = value;

            // Save the index to the label
            fRadioButtonIndex = idx;
        }

        public LabelExpressionMemento(int idx, string fvn, string value)
        {
            fOldValue = value;

            // Save the index to the label
            fRadioButtonIndex = idx;

            fObjectName = fvn;
        }

        public override IMemento<List<object>> Restore(List<object> bag)
        {
            IGraphicObject gO = (IGraphicObject)bag[fRadioButtonIndex];
            if (gO is GGrouping grouping && !string.IsNullOrEmpty((string)fObjectName))
            {
                gO = grouping.FindChildByName((string)fObjectName);
            }

            GExpr current = ((GLabel)gO).Expression; //To return the current value
            ((GLabel)gO).Expression.InUndoRedo = true;

            IMemento<List<object>> rer;
            // Example: the label holds "x+1" and this memento holds "x"; after Restore the label
            // holds "x" and the returned memento holds "x+1".
            if (string.IsNullOrEmpty((string)fObjectName))
                rer = new LabelExpressionMemento(fRadioButtonIndex, current.Expression);
            else
                rer = new LabelExpressionMemento(fRadioButtonIndex, (string)fObjectName, current.Expression);
            ((GLabel)gO).Expression.Expression = (string)fOldValue;
            ((GLabel)gO).Expression.InUndoRedo = false;
            return rer;
        }
    }
}
