/*
 * Undoes or redoes a change to a graph's background brush. Restore locates the graph by its index
 * in the originator list, or by child name inside a grouping. It records a clone of the current
 * brush in an inverse memento, then applies the stored brush while Config.InUndoRedo is set.
 * Unlike whole-object replacement, only SelectedBrush is copied onto the existing PropBrush, so
 * the Config keeps its own brush instance.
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

namespace ChartBackgroundMementos
{
    internal class BackgroundColorMemento : GraphicsMemento
    {
        private int IndexElement;
        private object Value;
        private object ItemName;

        public BackgroundColorMemento(int indexElement, PropBrush color)
        {
            IndexElement = indexElement;
            Value = color;
        }

        public BackgroundColorMemento(int indexElement, string itemName, PropBrush color)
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
            // Cloning matters because the later write changes SelectedBrush on this live object in
            // place; without the copy, the inverse memento would see the new brush instead of the
            // old one.
            PropBrush cloneValue = ((GAbstractGraph)element).Config.BackgroundColor.Clone() as PropBrush;
            IMemento<List<object>> memento;
            // An empty or missing name picks the index-only constructor, so a redo built from this
            // memento resolves the same element the same way.
            if (String.IsNullOrEmpty((string)ItemName))
            {                
                memento = new BackgroundColorMemento(IndexElement, cloneValue);
            }
            else
            {
                memento = new BackgroundColorMemento(IndexElement, (string)ItemName, cloneValue);

            }
            ((GAbstractGraph)element).Config.InUndoRedo = true;
            ((GAbstractGraph)element).Config.BackgroundColor.SelectedBrush = ((PropBrush)Value).SelectedBrush;
            ((GAbstractGraph)element).Config.InUndoRedo = false;
            
            return memento;
        }
    }
}
