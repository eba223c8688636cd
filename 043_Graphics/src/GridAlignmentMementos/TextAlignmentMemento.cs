/*
 * Undoes or redoes a change to the text alignment of a data grid's header or cells. Restore finds
 * the grid in the argument list, or through a named child of a grouping, and records the alignment
 * index now shown in a fresh memento. It then applies the stored index and returns that fresh
 * memento, so each restore yields its own inverse.
 */
using System;
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;

namespace GridAlignmentMementos
{
    class TextAlignmentMemento : GraphicsMemento
    {
        /// <summary>
        /// True targets HeaderTextAlignment and false targets CellTextAlignment, and every access
        /// in Restore makes the same choice.
        /// </summary>
        private bool headerData;

        private int graphicIndex;
        private int selectedValue;

        /// <summary>
        /// Held as object but always cast to string; null or empty means the grid sits directly at
        /// graphicIndex.
        /// </summary>
        private object childName;

        public TextAlignmentMemento(bool headerData, int graphicIndex, int selectedValue)
        {
            this.headerData = headerData;

            this.graphicIndex    = graphicIndex;
            this.selectedValue   = selectedValue;

            this.childName = null;
        }
        public TextAlignmentMemento(bool headerData, int graphicIndex, string childName, int selectedValue)
        {
            this.headerData = headerData;

            this.graphicIndex = graphicIndex;
            this.selectedValue = selectedValue;

            this.childName = childName;
        }
        public override Memento.IMemento<List<object>> Restore(List<object> args)
        {
            IGraphicObject graph = (IGraphicObject)args[graphicIndex];
            // The child lookup runs only when the object is a GGrouping and a name is set;
            // otherwise the name is ignored and the object itself is used.
            if (graph is GGrouping && !String.IsNullOrEmpty((string)childName)) graph = ((GGrouping)graph).FindChildByName((string)childName);
            int  selectedDataValue = (headerData? ((GDataGrid)graph).HeaderTextAlignment :
                                                  ((GDataGrid)graph).CellTextAlignment).SelectedIndex;

            // Built before the stored index is applied, so it captures the current one; e.g.
            // stored 2 and current 0 leave the grid at 2 and return a memento holding 0.
            Memento.IMemento<List<object>> memento = (String.IsNullOrEmpty((string)childName)? new TextAlignmentMemento(headerData,
                                                                                                                                     graphicIndex,                selectedDataValue) :
                                                                                               new TextAlignmentMemento(headerData,
                                                                                                                                     graphicIndex, (string)childName, selectedDataValue));

            (headerData? ((GDataGrid)graph).HeaderTextAlignment :
                         ((GDataGrid)graph).CellTextAlignment).InUndoRedo = true;
            (headerData? ((GDataGrid)graph).HeaderTextAlignment :
                         ((GDataGrid)graph).CellTextAlignment).SelectedIndex = selectedValue;
            (headerData? ((GDataGrid)graph).HeaderTextAlignment :
                         ((GDataGrid)graph).CellTextAlignment).InUndoRedo = false;

            return memento;
        }
    }
}
