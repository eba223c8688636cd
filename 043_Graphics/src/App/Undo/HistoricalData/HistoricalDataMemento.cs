/*
 * Undo step for turning historical data on or off in a chart's Config. Restore resolves the target
 * graph and snapshots its HistoricalData flag into a new memento. It replaces the flag with the
 * stored one and returns the snapshot for the opposite direction.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Editors.PropertyObjects;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Mementos;
using Memento;
using Graphics;
namespace App.Undo.HistoricalData
{
    internal class HistoricalDataMemento : GraphicsMemento
    {
        int indexObj;
        object value;
        object formerValue;

        public HistoricalDataMemento(int i, PropBool d )
        {
            indexObj = i;
            value = d;
        }

        /// <summary>
        /// Used when the graph sits inside a grouping: n is the child's name and is stored in
        /// formerValue for the lookup in Restore.
        /// </summary>
        public HistoricalDataMemento(int i, string n, PropBool d)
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
            PropBool low = ((GAbstractGraph)obj).Config.HistoricalData.Clone() as PropBool;
            IMemento<List<object>> re;
            // Keeping the same constructor form means the returned memento resolves the same
            // object, with or without a child name.
            if (string.IsNullOrEmpty((string)formerValue))
            {
                re = new HistoricalDataMemento(indexObj, low);
            }
            else
            {
                re = new HistoricalDataMemento(indexObj, (string)formerValue, low);
            }
            ((GAbstractGraph)obj).Config.InUndoRedo = true;
            ((GAbstractGraph)obj).Config.HistoricalData = (PropBool)value;
            ((GAbstractGraph)obj).Config.InUndoRedo = false;
            return re;
        }
    }
}
