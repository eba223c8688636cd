/*
 * Undoes or redoes a change to a graph's plot area brush. Restore resolves the target from the
 * originator list by index, or via FindChildByName when a grouping and a name are present. It
 * places a clone of the current PlotAreaColor in a new memento, then copies the stored brush's
 * SelectedBrush onto the live PlotAreaColor while Config.InUndoRedo is true. The existing
 * PropBrush object remains in place and only its selection changes.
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

namespace PlotAreaMementos
{
    internal class PlotAreaColorMemento : GraphicsMemento
    {
        private int IndexElement;
        private object Value;
        private object ItemName;

        public PlotAreaColorMemento(int indexElement, PropBrush color)
        {
            IndexElement = indexElement;
            Value = color;
        }

        public PlotAreaColorMemento(int indexElement, string itemName, PropBrush color)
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
            // The clone is needed because the write below mutates this same object; without it,
            // the inverse memento would report the new brush.
            PropBrush cloneValue = ((GAbstractGraph)element).Config.PlotAreaColor.Clone() as PropBrush;
            IMemento<List<object>> memento;
            if (String.IsNullOrEmpty((string)ItemName))
            {
                memento = new PlotAreaColorMemento(IndexElement, cloneValue);
            }
            else
            {
                memento = new PlotAreaColorMemento(IndexElement, (string)ItemName, cloneValue);

            }
            ((GAbstractGraph)element).Config.InUndoRedo = true;
            ((GAbstractGraph)element).Config.PlotAreaColor.SelectedBrush = ((PropBrush)Value).SelectedBrush;
            ((GAbstractGraph)element).Config.InUndoRedo = false;

            // The returned memento uses the same constructor form as this one, so repeated undo
            // and redo keep addressing the same child.
            return memento;
        }
    }
}
