/*
 * Undo and redo for a chart's axis color. Restore picks the graph at the stored list index, or a
 * named child of a grouping there. It snapshots that graph's current brush into a new memento,
 * applies the stored brush, and returns the snapshot as the reversing step.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Editors.PropertyObjects;
using Graphics.Objects;
using Graphics.Mementos;
using Memento;
using Graphics;
using Graphics.Objects.ChartObjects;

namespace App.Undo.AxisColor
{
    internal class AxisColorMemento : GraphicsMemento
    {
        int indexObj;
        object value;
        object formerValue;

        public AxisColorMemento(int i, PropBrush d)
        {
            indexObj = i;
            value = d;
        }

        /// <summary>
        /// Here formerValue carries a child name. When it is non-empty, Restore looks that child up
        /// in a grouping instead of using the list entry.
        /// </summary>
        public AxisColorMemento(int i, string n, PropBrush d)
        {
            indexObj = i;
            formerValue = n;
            value = d;
        }

        public override IMemento<List<object>> Restore(List<object> e)
        {
            IGraphicObject obj = (IGraphicObject)e[indexObj];
            if (obj is GGrouping && !string.IsNullOrEmpty((string)formerValue))
            {
                obj = ((GGrouping)obj).FindChildByName((string)formerValue);
            }
            // Cloned first because only SelectedBrush is copied into the existing AxisColor, so a
            // plain reference would already show the new brush.
            PropBrush low = ((GAbstractGraph)obj).Config.AxisColor.Clone() as PropBrush;
            IMemento<List<object>> re;
            if (string.IsNullOrEmpty((string)formerValue))
            {
                re = new AxisColorMemento(indexObj, low);
            }
            else
            {
                re = new AxisColorMemento(indexObj, (string)formerValue, low);
            }
            ((GAbstractGraph)obj).Config.InUndoRedo = true;
            ((GAbstractGraph)obj).Config.AxisColor.SelectedBrush = ((PropBrush)value).SelectedBrush;
            ((GAbstractGraph)obj).Config.InUndoRedo = false;
            return re;
        }
    }
}
