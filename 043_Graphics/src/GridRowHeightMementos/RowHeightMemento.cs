/*
 * Undoes or redoes a change to the row height of a data grid's header or cells. Restore resolves
 * the grid from the argument list, optionally through a named child of a grouping, and stores the
 * present height in a new memento. It then writes the saved height and returns that memento, so
 * the next restore reverses this one.
 */
using System;
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;

namespace GridRowHeightMementos
{
    class RowHeightMemento : GraphicsMemento
    {
        /// <summary>
        /// True selects HeaderHeight and false selects CellHeight, for both the read and the write
        /// in Restore.
        /// </summary>
        private bool headerData;

        private int graphicIndex;
        private object childName;

        /// <summary>
        /// The height Restore writes back; a double taken as given, with no range check here.
        /// </summary>
        private double prevValue;

        public RowHeightMemento(bool headerData, int graphicIndex, double value)
        {
            this.headerData = headerData;

            this.graphicIndex        = graphicIndex;
            this.prevValue           = value;

            this.childName           = null;
        }
        public RowHeightMemento(bool headerData, int graphicIndex, string childName, double value)
        {
            this.headerData = headerData;

            this.graphicIndex        = graphicIndex;
            this.prevValue           = value;

            this.childName           = childName;
        }
        public override Memento.IMemento<List<object>> Restore(List<object> args)
        {
            IGraphicObject graph = (IGraphicObject)args[graphicIndex];
            // The name is used only when the object at graphicIndex is a GGrouping.
            if (graph is GGrouping && !String.IsNullOrEmpty((string)childName)) graph = ((GGrouping)graph).FindChildByName((string)childName);
            // Read before the write below; e.g. with 30 saved and 24 shown, the grid becomes 30
            // and the returned memento holds 24.
            double currValue = (headerData? ((GDataGrid)graph).HeaderHeight : ((GDataGrid)graph).CellHeight).Value;

            Memento.IMemento<List<object>> memento = (String.IsNullOrEmpty((string)childName)? new RowHeightMemento(headerData,
                                                                                                                                     graphicIndex,                currValue) :
                                                                                               new RowHeightMemento(headerData,
                                                                                                                                     graphicIndex, (string)childName, currValue));
            (headerData? ((GDataGrid)graph).HeaderHeight : ((GDataGrid)graph).CellHeight).InUndoRedo = true;
            (headerData? ((GDataGrid)graph).HeaderHeight : ((GDataGrid)graph).CellHeight).Value = prevValue;
            (headerData? ((GDataGrid)graph).HeaderHeight : ((GDataGrid)graph).CellHeight).InUndoRedo = false;

            return memento;
        }
    }
}
