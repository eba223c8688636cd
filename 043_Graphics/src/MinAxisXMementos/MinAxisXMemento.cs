/*
 * Undoes or redoes a change to a graph's minimum X-axis value. Restore takes the element at
 * IndexElement from the originator list, or a named child inside a grouping. It clones the current
 * MinAxisX into a new memento for the opposite direction, then replaces MinAxisX with the stored
 * GPropEditDouble between setting and clearing Config.InUndoRedo. Each call therefore yields the
 * memento needed to reverse it.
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

namespace MinAxisXMementos
{
    internal class MinAxisXMemento : GraphicsMemento
    {
        private int IndexElement;
        private object Value;
        private object ItemName;

        public MinAxisXMemento(int indexElement, GPropEditDouble bValue)
        {
            IndexElement = indexElement;
            Value = bValue;
        }

        public MinAxisXMemento(int indexElement, string itemName, GPropEditDouble bValue)
        {
            IndexElement = indexElement;
            Value = bValue;
            ItemName = itemName;
        }       

        public override IMemento<List<object>> Restore(List<object> originator)
        {
            // The entry at IndexElement must implement IGraphicObject, and the resolved element
            // must be a GAbstractGraph, or the casts throw InvalidCastException.
            IGraphicObject element = (IGraphicObject)originator[IndexElement];
            if (element is GGrouping && !String.IsNullOrEmpty((string)ItemName))
            {
                element = ((GGrouping)element).FindChildByName((string)ItemName);
            }
            // The snapshot is read before the replacement, so the inverse memento captures the old
            // minimum; the as-cast yields null if Clone returns a different type.
            GPropEditDouble cloneValue = ((GAbstractGraph)element).Config.MinAxisX.Clone() as GPropEditDouble;
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty((string)ItemName))
            {
                memento = new MinAxisXMemento(IndexElement, cloneValue);
            }
            else
            {
                memento = new MinAxisXMemento(IndexElement, (string)ItemName, cloneValue);

            }
            ((GAbstractGraph)element).Config.InUndoRedo = true;
            ((GAbstractGraph)element).Config.MinAxisX = (GPropEditDouble)Value;
            ((GAbstractGraph)element).Config.InUndoRedo = false;

            return memento;
        }
    }
}
