/*
 * Undoes or redoes a change to a graph's legend brush. Restore resolves the target graph from the
 * originator list by index, or by child name when the entry is a grouping. It snapshots the
 * current LegendColor by cloning it into a fresh memento, then assigns the stored brush with
 * Config.InUndoRedo raised around the assignment. Returning that fresh memento lets undo and redo
 * alternate between the two brushes.
 */
using Editors;
using Editors.PropertyObjects;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Memento;
using System;
using System.Collections.Generic;

namespace LegendMementos
{
    internal class LegendColorMemento : GraphicsMemento
    {
        private int IndexElement;
        private object Value;
        private object ItemName;

        public LegendColorMemento(int indexElement, PropBrush color)
        {
            IndexElement = indexElement;
            Value = color;
        }

        public LegendColorMemento(int indexElement, string itemName, PropBrush color)
        {
            IndexElement = indexElement;
            Value = color;
            ItemName = itemName;
        }

        public override IMemento<List<object>> Restore(List<object> originator)
        {
            IGraphicObject element = (IGraphicObject)originator[IndexElement];
            if (element is GGrouping && !String.IsNullOrEmpty((string)ItemName))
            {
                element = ((GGrouping)element).FindChildByName((string)ItemName);
            }
            // PropBrush must be a reference type for the as-cast. The clone therefore keeps the
            // inverse memento independent of the instance assigned next.
            PropBrush cloneValue = ((GAbstractGraph)element).Config.LegendColor.Clone() as PropBrush;
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty((string)ItemName))
            {
                memento = new LegendColorMemento(IndexElement, cloneValue);
            }
            else
            {
                memento = new LegendColorMemento(IndexElement, (string)ItemName, cloneValue);

            }
            ((GAbstractGraph)element).Config.InUndoRedo = true;
            ((GAbstractGraph)element).Config.LegendColor = (PropBrush)Value;
            ((GAbstractGraph)element).Config.InUndoRedo = false;
            
            // The stored brush object itself became Config.LegendColor above, so this memento and
            // the Config now share that instance; the returned one holds a separate copy of the
            // previous brush.
            return memento;
        }
    }
}
