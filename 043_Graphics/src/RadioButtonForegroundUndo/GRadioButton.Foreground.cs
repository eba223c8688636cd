/*
 * Undoes and redoes a radio button's foreground brush. Restore resolves the button from the list
 * index, or from a named child of a GGrouping there. It copies the current brush into a reverse
 * memento, then overwrites the live brush with the saved value.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace RadioButtonForegroundUndo
{
    class RadioButtonForegroundMemento : GraphicsMemento
    {
        private object fOldValue;
        private int fRadioButtonIndex;
        /// <summary>
        /// Only the three-argument constructor sets this; an empty name is treated the same as
        /// null.
        /// </summary>
        private object fObjectName;

        public RadioButtonForegroundMemento(int idx, GPropBrush brush)
        {
            fOldValue = brush;

            // Save the index to the radio button
            fRadioButtonIndex = idx;
        }

        public RadioButtonForegroundMemento(int idx, string fvn, GPropBrush brush)
        {
            fOldValue = brush;

            // Save the index to the radio button
            fRadioButtonIndex = idx;

            fObjectName = fvn;
        }

        public override IMemento<List<object>> Restore(List<object> objmentolist)
        {
            // Return the radio button
            IGraphicObject rb = (IGraphicObject)objmentolist[fRadioButtonIndex];
            if (rb is GGrouping grouping && !string.IsNullOrEmpty((string)fObjectName))
            {
                rb = grouping.FindChildByName((string)fObjectName);
            }

            GPropBrush gSh = ((GRadioButton)rb).Foreground; //To return the current value
            IMemento<List<object>> rer;
            // Both branches clone the brush before SetValue, so the reverse memento holds the
            // pre-restore state. Example: blue saved and red current leaves the button blue, and
            // the returned memento holds red.
            if (string.IsNullOrEmpty((string)fObjectName))
                rer = new RadioButtonForegroundMemento(fRadioButtonIndex, gSh.Clone() as GPropBrush);
            else
                rer = new RadioButtonForegroundMemento(fRadioButtonIndex, (string)fObjectName, gSh.Clone() as GPropBrush);
            gSh.InUndoRedo = true;
            gSh.SetValue(fOldValue, "");
            gSh.InUndoRedo = false;
            return rer;
        }
    }
}
