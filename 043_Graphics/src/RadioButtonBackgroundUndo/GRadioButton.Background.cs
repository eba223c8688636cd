/*
 * Undoes and redoes a radio button's background brush. The memento stores a brush, a list index
 * and an optional child name. Restore snapshots the current brush, writes the stored one into the
 * live brush and returns the snapshot as the reverse step.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace RadioButtonBackgroundUndo
{
    class RadioButtonBackgroundMemento : GraphicsMemento
    {
        private object fOldValue;
        private int fRadioButtonIndex;
        private object fObjectName;

        public RadioButtonBackgroundMemento(int idx, GPropBrush brush)
        {
            fOldValue = brush;

            // Save the index to the radio button
            fRadioButtonIndex = idx;
        }

        public RadioButtonBackgroundMemento(int idx, string fvn, GPropBrush brush)
        {
            fOldValue = brush;

            // Save the index to the radio button
            fRadioButtonIndex = idx;

            fObjectName = fvn;
        }

        /// <summary>
        /// objmentolist must hold at least fRadioButtonIndex + 1 entries, or the List indexer
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public override IMemento<List<object>> Restore(List<object> objmentolist)
        {
            // Return the radio button
            IGraphicObject rb = (IGraphicObject)objmentolist[fRadioButtonIndex];
            if (rb is GGrouping grouping && !string.IsNullOrEmpty((string)fObjectName))
            {
                rb = grouping.FindChildByName((string)fObjectName);
            }

            GPropBrush gS = ((GRadioButton)rb).Background; //To return the current value
            IMemento<List<object>> rrbb;
            // A clone is stored rather than gS because gS is the live brush that SetValue changes
            // just below.
            if (string.IsNullOrEmpty((string)fObjectName))
                rrbb = new RadioButtonBackgroundMemento(fRadioButtonIndex, gS.Clone() as GPropBrush);
            else
                rrbb = new RadioButtonBackgroundMemento(fRadioButtonIndex, (string)fObjectName, gS.Clone() as GPropBrush);
            // InUndoRedo is raised only around SetValue and lowered right after it.
            gS.InUndoRedo = true;
            gS.SetValue(fOldValue, "");
            gS.InUndoRedo = false;
            return rrbb;
        }
    }
}
