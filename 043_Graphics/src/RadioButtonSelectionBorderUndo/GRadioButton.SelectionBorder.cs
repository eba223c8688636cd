/*
 * Undoes and redoes the brush a radio button uses for its selection border. Restore locates the
 * button by list index and optional child name. It builds a reverse memento from a clone of the
 * current brush, then writes the saved brush into the live one.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace RadioButtonSelectionBorderUndo
{
    class RadioButtonSelectionBorderMemento : GraphicsMemento
    {
        /// <summary>
        /// Holds a GPropBrush that is passed to SetValue as an object, together with an empty
        /// second argument.
        /// </summary>
        private object fOldValue;
        private int fRadioButtonIndex;
        private object fObjectName;

        public RadioButtonSelectionBorderMemento(int idx, GPropBrush brush)
        {
            fOldValue = brush;

            // Save the index to the radio button
            fRadioButtonIndex = idx;
        }

        public RadioButtonSelectionBorderMemento(int idx, string fvn, GPropBrush brush)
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

            // The cast to GRadioButton throws if the resolved object is another type.
            GPropBrush gS = ((GRadioButton)rb).SelectionBorder; //To return the current value
            IMemento<List<object>> result;
            if (string.IsNullOrEmpty((string)fObjectName))
                result = new RadioButtonSelectionBorderMemento(fRadioButtonIndex, gS.Clone() as GPropBrush);
            else
                result = new RadioButtonSelectionBorderMemento(fRadioButtonIndex, (string)fObjectName, gS.Clone() as GPropBrush);
            // The flag is set before SetValue and cleared after it, so it is raised only during
            // the write.
            gS.InUndoRedo = true;
            gS.SetValue(fOldValue, "");
            gS.InUndoRedo = false;
            return result;
        }
    }
}
