/*
 * Undo and redo of whether a chart draws vertical lines. Restore takes the same object list each
 * time and locates the graph directly or through a grouping's named child. It saves a clone of
 * ShowVerticalLines in a new memento, assigns the stored PropBool, and returns the saved one.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Editors.PropertyObjects;
using Graphics.Objects;
using Graphics.Mementos;
using Memento;
using Graphics;
using Graphics.Objects.ChartObjects;

namespace App.Undo.VerticalLines
{
    internal class VerticalLinesMemento : GraphicsMemento
    {
        int indexObj;
        object value;
        object formerValue;

        public VerticalLinesMemento(int i, PropBool d)
        {
            indexObj = i;
            value = d;
        }

        /// <summary>
        /// n names a child inside a grouping; a null or empty n makes Restore use the list entry as
        /// the graph itself.
        /// </summary>
        public VerticalLinesMemento(int i, string n, PropBool d)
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
            PropBool low = ((GAbstractGraph)obj).Config.ShowVerticalLines.Clone() as PropBool;
            IMemento<List<object>> re;
            if (string.IsNullOrEmpty((string)formerValue))
            {
                re = new VerticalLinesMemento(indexObj, low);
            }
            else
            {
                re = new VerticalLinesMemento(indexObj, (string)formerValue, low);
            }
            ((GAbstractGraph)obj).Config.InUndoRedo = true;
            ((GAbstractGraph)obj).Config.ShowVerticalLines = (PropBool)value;
            ((GAbstractGraph)obj).Config.InUndoRedo = false;
            return re;
        }
    }
}
