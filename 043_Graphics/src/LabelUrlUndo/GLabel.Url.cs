/*
 * Undoes and redoes a label's URL expression in the same way as the label expression memento.
 * Restore resolves the label from the list index and optional child name, then exchanges the URL
 * string with the saved one.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics;
using Graphics.Objects;

namespace LabelUrlUndo
{
    class LabelUrlMemento : GraphicsMemento
    {
        private object fOldValue;
        private int fRadioButtonIndex;
        private object fObjectName;

        public LabelUrlMemento(int idx, string value)
        {
            fOldValue = value;

            // Save the index to the label
            fRadioButtonIndex = idx;
        }

        public LabelUrlMemento(int idx, string fvn, string value)
        {
            fOldValue = value;

            // Save the index to the label
            fRadioButtonIndex = idx;

            fObjectName = fvn;
        }

        public override IMemento<List<object>> Restore(List<object> bag)
        {
            IGraphicObject gO = (IGraphicObject)bag[fRadioButtonIndex];
            // A name is only used when the list entry is a GGrouping; otherwise the entry itself
            // is cast to GLabel, which throws if it is another type.
            if (gO is GGrouping grouping && !string.IsNullOrEmpty((string)fObjectName))
            {
                gO = grouping.FindChildByName((string)fObjectName);
            }

            GExpr gS = ((GLabel)gO).Url; //To return the current value
            ((GLabel)gO).Url.InUndoRedo = true;

            IMemento<List<object>> rerb;
            // The new memento keeps the same index and name, so it targets the same label when
            // replayed.
            if (string.IsNullOrEmpty((string)fObjectName))
                rerb = new LabelUrlMemento(fRadioButtonIndex, gS.Expression);
            else
                rerb = new LabelUrlMemento(fRadioButtonIndex, (string)fObjectName, gS.Expression);

            ((GLabel)gO).Url.Expression = (string)fOldValue;
            ((GLabel)gO).Url.InUndoRedo = false;
            return rerb;
        }
    }
}
