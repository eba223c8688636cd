/*
 * Undoes or redoes a change to a data grid's text wrapping selection. Restore captures the current
 * TextWrapping index in a new memento, applies the stored index while InUndoRedo is set, clears
 * the flag, and returns the new memento as the reverse step.
 */
using System;
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;

namespace GridTextWrappingMementos
{
    class TextWrappingMemento : GraphicsMemento
    {
        private int graphicIndex;
        private int selectedValue;

        private object childName;

        public TextWrappingMemento(int graphicIndex, int selectedValue)
        {
            this.graphicIndex    = graphicIndex;
            this.selectedValue   = selectedValue;

            this.childName = null;
        }
        public TextWrappingMemento(int graphicIndex, string childName, int selectedValue)
        {
            this.graphicIndex = graphicIndex;
            this.selectedValue = selectedValue;

            this.childName = childName;
        }
        public override Memento.IMemento<List<object>> Restore(List<object> args)
        {
            // graphicIndex must be a valid position in args holding an IGraphicObject, or the
            // indexer or the cast throws.
            IGraphicObject graph = (IGraphicObject)args[graphicIndex];
            if (graph is GGrouping && !String.IsNullOrEmpty((string)childName)) graph = ((GGrouping)graph).FindChildByName((string)childName);
            // Read before the assignment below; e.g. stored 1 over current 0 sets 1 and returns a
            // memento holding 0.
            int  selectedDataValue = ((GDataGrid)graph).TextWrapping.SelectedIndex;

            Memento.IMemento<List<object>> memento = (String.IsNullOrEmpty((string)childName)? new TextWrappingMemento(graphicIndex,                selectedDataValue) :
                                                                                               new TextWrappingMemento(graphicIndex, (string)childName, selectedDataValue));

            ((GDataGrid)graph).TextWrapping.InUndoRedo = true;
            ((GDataGrid)graph).TextWrapping.SelectedIndex = selectedValue;
            ((GDataGrid)graph).TextWrapping.InUndoRedo = false;

            return memento;
        }
    }
}
