/*
 * Undoes and redoes the value expression a radio button carries when selected. Restore swaps that
 * string with the stored one and returns a memento holding the string it replaced.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics;

namespace RadioButtonValueUndo
{
    class RadioButtonValueMemento : GraphicsMemento
    {
        private object fOldValue;
        private int fRadioButtonIndex;
        /// <summary>
        /// Stays null for the two-argument constructor, so Restore uses the list entry itself.
        /// </summary>
        private object fObjectName;

        public RadioButtonValueMemento(int idx, string value)
        {
            fOldValue = value;

            // Save the index to the radio button
            fRadioButtonIndex = idx;
        }

        public RadioButtonValueMemento(int idx, string fvn, string value)
        {
            fOldValue = value;

            // Save the index to the radio button
            fRadioButtonIndex = idx;

            fObjectName = fvn;
        }

        public override IMemento<List<object>> Restore(List<object> bag)
        {
            IGraphicObject gO = (IGraphicObject)bag[fRadioButtonIndex];
            // The child lookup runs only for a GGrouping with a non-empty name; the result is then
            // cast to GRadioButton.
            if (gO is GGrouping grouping && !string.IsNullOrEmpty((string)fObjectName))
            {
                gO = grouping.FindChildByName((string)fObjectName);
            }

            GExpr g = ((GRadioButton)gO).ValueIfSelected; //To return the current value
            IMemento<List<object>> rer;
            if (string.IsNullOrEmpty((string)fObjectName))
                rer = new RadioButtonValueMemento(fRadioButtonIndex, g.Expression);
            else
                rer = new RadioButtonValueMemento(fRadioButtonIndex, (string)fObjectName, g.Expression);
            ((GRadioButton)gO).ValueIfSelected.InUndoRedo = true;
            ((GRadioButton)gO).ValueIfSelected.Expression = (string)fOldValue;
            ((GRadioButton)gO).ValueIfSelected.InUndoRedo = false;
            return rer;
        }
    }
}
