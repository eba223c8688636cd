/*
 * Reverts or reapplies the grid-border switch of a chart. Each Restore call reads the current
 * ShowGridBorder and wraps a copy of it in a new GridBorderMemento with the same index and child
 * name. It then installs the stored setting and hands back the new memento, so undo and redo
 * alternate.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Editors.PropertyObjects;
using Graphics.Objects;
using Graphics.Mementos;
using Memento;
using Graphics;
using Graphics.Objects.ChartObjects;

namespace App.Undo.GridBorder
{
    internal class GridBorderMemento : GraphicsMemento
    {
        int indexObj;
        object value;
        object formerValue;

        public GridBorderMemento(int i, PropBool d)
        {
            indexObj = i;
            value = d;
        }

        public GridBorderMemento(int i, string n, PropBool d)
        {
            indexObj = i;
            formerValue = n;
            value = d;
        }

        public override IMemento<List<object>> Restore(List<object> e)
        {
            IGraphicObject obj = (IGraphicObject)e[indexObj];
            // The named-child lookup runs only for groupings; for example, with name "Chart1" and
            // a grouping at e[2], the child called Chart1 is the one changed.
            if (obj is GGrouping && !string.IsNullOrEmpty((string)formerValue))
            {
                obj = ((GGrouping)obj).FindChildByName((string)formerValue);
            }
            PropBool low = ((GAbstractGraph)obj).Config.ShowGridBorder.Clone() as PropBool;
            IMemento<List<object>> re;
            if (string.IsNullOrEmpty((string)formerValue))
            {
                re = new GridBorderMemento(indexObj, low);
            }
            else
            {
                re = new GridBorderMemento(indexObj, (string)formerValue, low);
            }
            ((GAbstractGraph)obj).Config.InUndoRedo = true;
            ((GAbstractGraph)obj).Config.ShowGridBorder = (PropBool)value;
            ((GAbstractGraph)obj).Config.InUndoRedo = false;
            return re;
        }
    }
}
