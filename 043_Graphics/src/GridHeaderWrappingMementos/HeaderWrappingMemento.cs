/*
 * Undoes or redoes a change to a data grid's header wrapping selection. Restore reads the current
 * HeaderWrapping index into a new memento, sets the stored index with InUndoRedo raised around the
 * assignment, and returns the new memento as the inverse step.
 */
using System;
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;

namespace GridHeaderWrappingMementos
{
    class HeaderWrappingMemento : GraphicsMemento
    {
        private int graphicIndex;
        private int selectedValue;

        /// <summary>
        /// Null or empty keeps the grid at graphicIndex; a name is looked up only when that object
        /// is a GGrouping.
        /// </summary>
        private object childName;

        public HeaderWrappingMemento(int graphicIndex, int selectedValue)
        {
            this.graphicIndex    = graphicIndex;
            this.selectedValue   = selectedValue;

            this.childName = null;
        }
        public HeaderWrappingMemento(int graphicIndex, string childName, int selectedValue)
        {
            this.graphicIndex = graphicIndex;
            this.selectedValue = selectedValue;

            this.childName = childName;
        }
        public override Memento.IMemento<List<object>> Restore(List<object> args)
        {
            IGraphicObject graph = (IGraphicObject)args[graphicIndex];
            if (graph is GGrouping && !String.IsNullOrEmpty((string)childName)) graph = ((GGrouping)graph).FindChildByName((string)childName);
            int  selectedDataValue = ((GDataGrid)graph).HeaderWrapping.SelectedIndex;

            // The constructor choice depends only on whether a name is set, so the inverse memento
            // targets the same grid in the same way.
            Memento.IMemento<List<object>> memento = (String.IsNullOrEmpty((string)childName)? new HeaderWrappingMemento(graphicIndex,                selectedDataValue) :
                                                                                               new HeaderWrappingMemento(graphicIndex, (string)childName, selectedDataValue));

            ((GDataGrid)graph).HeaderWrapping.InUndoRedo = true;
            ((GDataGrid)graph).HeaderWrapping.SelectedIndex = selectedValue;
            ((GDataGrid)graph).HeaderWrapping.InUndoRedo = false;

            return memento;
        }
    }
}
