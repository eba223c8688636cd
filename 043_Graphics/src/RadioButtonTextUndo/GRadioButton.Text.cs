/*
 * Undoes and redoes a radio button's text expression. Restore reads the current text and builds a
 * memento holding it for the same index and name. It then assigns the saved string, so replaying
 * the returned memento puts the text back.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics;

namespace RadioButtonTextUndo
{
    class RadioButtonTextMemento : GraphicsMemento
    {
        private object fOldValue;
        private int fRadioButtonIndex;
        private object fObjectName;

        /// <summary>
        /// Used for a button stored directly in the list.
        /// </summary>
        public RadioButtonTextMemento(int idx, string value)
        {
            fOldValue = value;

            // Save the index to the radio button
            fRadioButtonIndex = idx;
        }

        /// <summary>
        /// Used for a button inside a GGrouping at idx, found by the name fvn.
        /// </summary>
        public RadioButtonTextMemento(int idx, string fvn, string value)
        {
            fOldValue = value;

            // Save the index to the radio button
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

            // InUndoRedo is set before the new memento is built and cleared only after the
            // assignment.
            GExpr current = ((GRadioButton)gO).Text; //To return the current value
            ((GRadioButton)gO).Text.InUndoRedo = true;

            IMemento<List<object>> result;
            if (string.IsNullOrEmpty((string)fObjectName))
                result = new RadioButtonTextMemento(fRadioButtonIndex, current.Expression);
            else
                result = new RadioButtonTextMemento(fRadioButtonIndex, (string)fObjectName, current.Expression);
            ((GRadioButton)gO).Text.Expression = (string)fOldValue;
            ((GRadioButton)gO).Text.InUndoRedo = false;
            return result;
        }
    }
}
