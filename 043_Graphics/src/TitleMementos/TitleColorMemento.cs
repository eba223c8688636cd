/*
 * Undoes or redoes a change to a graph's title brush. Restore locates the graph by IndexElement in
 * the originator list, or by name inside a grouping. It stores a clone of the current TitleColor
 * in an inverse memento, then assigns the stored brush directly while Config.InUndoRedo is raised.
 * Because the whole PropBrush is replaced, the Config ends up holding this memento's own instance.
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

namespace TitleMementos
{
    internal class TitleColorMemento : GraphicsMemento
    {
        private int IndexElement;
        private object Value;
        private object ItemName;

        public TitleColorMemento(int indexElement, PropBrush color)
        {
            IndexElement = indexElement;
            Value = color;
        }

        public TitleColorMemento(int indexElement, string itemName, PropBrush color)
        {
            IndexElement = indexElement;
            Value = color;
            ItemName = itemName;
        }

        public override IMemento<List<object>> Restore(List<object> originator)
        {
            IGraphicObject element = (IGraphicObject)originator[IndexElement];
            // An ItemName on a non-grouping element is ignored for the lookup but still passed to
            // the inverse memento.
            if (element is GGrouping && !String.IsNullOrEmpty((string)ItemName))
            {
                element = ((GGrouping)element).FindChildByName((string)ItemName);
            }
            // Reading before the assignment makes the returned memento restore the brush that is
            // about to be replaced.
            PropBrush cloneValue = ((GAbstractGraph)element).Config.TitleColor.Clone() as PropBrush;
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty((string)ItemName))
            {
                memento = new TitleColorMemento(IndexElement, cloneValue);
            }
            else
            {
                memento = new TitleColorMemento(IndexElement, (string)ItemName, cloneValue);

            }
            ((GAbstractGraph)element).Config.InUndoRedo = true;
            ((GAbstractGraph)element).Config.TitleColor = (PropBrush)Value;
            ((GAbstractGraph)element).Config.InUndoRedo = false;

            return memento;
        }
    }
}
