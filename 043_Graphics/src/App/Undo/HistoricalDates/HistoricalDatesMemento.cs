/*
 * Restores the historical-data date range of a chart, stored as a PropEditDateTime. Restore finds
 * the graph by list index and, for a grouping, by child name. It clones the present
 * HistoricalDataDates into a new memento, sets the stored range, and returns that memento so the
 * change can be reversed.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Editors.PropertyObjects;
using Graphics.Objects;
using Graphics.Mementos;
using Memento;
using Graphics;
using Graphics.Objects.ChartObjects;

namespace App.Undo.HistoricalDates
{
    internal class HistoricalDatesMemento : GraphicsMemento
    {
        int indexObj;
        object value;
        object formerValue;

        public HistoricalDatesMemento(int i, PropEditDateTime d)
        {
            indexObj = i;
            value = d;
        }

        public HistoricalDatesMemento(int i, string n, PropEditDateTime d)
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
            // The clone keeps the returned memento apart from the object left in Config, so
            // in-place edits to that object do not reach the saved range.
            PropEditDateTime low = ((GAbstractGraph)obj).Config.HistoricalDataDates.Clone() as PropEditDateTime;
            IMemento<List<object>> re;
            if (string.IsNullOrEmpty((string)formerValue))
            {
                re = new HistoricalDatesMemento(indexObj, low);
            }
            else
            {
                re = new HistoricalDatesMemento(indexObj, (string)formerValue, low);
            }
            ((GAbstractGraph)obj).Config.InUndoRedo = true;
            ((GAbstractGraph)obj).Config.HistoricalDataDates = (PropEditDateTime)value;
            ((GAbstractGraph)obj).Config.InUndoRedo = false;
            return re;
        }
    }
}
