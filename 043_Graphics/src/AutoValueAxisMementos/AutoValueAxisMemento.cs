/*
 * Undoes or redoes a change to a graph's AutoValueAxis setting. Restore finds the target graph in
 * the originator list by index, or a named child inside a grouping. It clones the graph's current
 * GPropBool into a new memento of the same kind, then writes the stored value while
 * Config.InUndoRedo is raised. The returned memento is the inverse step, so calling Restore on it
 * switches the setting back.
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

namespace AutoValueAxisMementos
{
    //GPropertyBool
    internal class AutoValueAxisMemento : GraphicsMemento
    {
        private int IndexElement;
        private object Value;
        private object ItemName;

        public AutoValueAxisMemento(int indexElement, GPropBool bValue)
        {
            IndexElement = indexElement;
            Value = bValue;
        }

        public AutoValueAxisMemento(int indexElement, string itemName, GPropBool bValue)
        {
            IndexElement = indexElement;
            Value = bValue;
            ItemName = itemName;
        }

        public override IMemento<List<object>> Restore(List<object> originator)
        {
            IGraphicObject element = (IGraphicObject)originator[IndexElement];
            // ItemName stays null when the two-argument constructor was used, so the lookup
            // descends into a child only for a grouping that was given a name.
            if (element is GGrouping && !String.IsNullOrEmpty((string)ItemName))
            {
                element = ((GGrouping)element).FindChildByName((string)ItemName);
            }
            // The clone is taken before the write below, so the returned memento keeps the value
            // being replaced rather than the new one.
            GPropBool cloneValue = ((GAbstractGraph)element).Config.AutoValueAxis.Clone() as GPropBool;
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty((string)ItemName))
            {
                memento = new AutoValueAxisMemento(IndexElement, cloneValue);
            }
            else
            {
                memento = new AutoValueAxisMemento(IndexElement, (string)ItemName, cloneValue);

            }
            ((GAbstractGraph)element).Config.InUndoRedo = true;
            ((GAbstractGraph)element).Config.AutoValueAxis = (GPropBool)Value;
            ((GAbstractGraph)element).Config.InUndoRedo = false;

            return memento;
        }
    }
}
