/*
 * Undo/redo record for the plot area brush of a trend object kept in a shared list of graphics. It
 * holds a list index, an optional name of a child inside a grouping, and the brush value to
 * restore. Restore first captures the target's current brush into a new memento of this type, then
 * applies the stored value. Because of that order, each returned memento undoes the restore just
 * done.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace PlotAreaMementos2
{
    class PlotAreaBrushMemento : GraphicsMemento
    {
        /// <summary>
        /// Index into the list given to Restore; it is reused unchanged in the inverse memento.
        /// </summary>
        int ObjectIndex;
        object Value;
        string ObjectName;

        public PlotAreaBrushMemento(int ObjectIndex, Graphics.Objects.Properties.GPropBrush Previous)
        {
            this.ObjectIndex = ObjectIndex;
            this.Value = Previous;
        }

        public PlotAreaBrushMemento(int ObjectIndex, string ObjectName, Graphics.Objects.Properties.GPropBrush Previous)
        {
            this.ObjectIndex = ObjectIndex;
            this.ObjectName = ObjectName;
            this.Value = Previous;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> graphics)
        {
            IGraphicObject wantedObj = graphics[ObjectIndex] as IGraphicObject;

            // An empty or null name skips the child lookup even when the indexed object is a
            // grouping.
            if (wantedObj is GGrouping && (!string.IsNullOrEmpty(this.ObjectName)))
            {
                GGrouping grouping = wantedObj as GGrouping;
                wantedObj = grouping.FindChildByName(this.ObjectName);
            }

            GPropBrush wanted;

            // Only the two trend kinds have a plot area brush here; anything else, null included,
            // falls through to a fresh brush that belongs to no object.
            GTrend trend = wantedObj as GTrend;
            if (trend != null)
                wanted = trend.PlotAreaBrush;
            else
            {
                GTrendScottPlot scottPlotTrend = wantedObj as GTrendScottPlot;
                if (scottPlotTrend != null)
                    wanted = scottPlotTrend.PlotAreaBrush;
                else
                    wanted = new GPropBrush();
            }

            // Captured from the live brush before it is overwritten, so this memento carries the
            // prior value.
            GraphicsMemento result;
            if (string.IsNullOrEmpty(this.ObjectName))
            {
                result = new PlotAreaBrushMemento(ObjectIndex, wanted.Clone() as GPropBrush);
            }
            else
                result = new PlotAreaBrushMemento(ObjectIndex, this.ObjectName, wanted.Clone() as GPropBrush);

            // The flag is raised just for the SetValue call and lowered right after it.
            wanted.InUndoRedo = true;
            wanted.SetValue(Value, "");
            wanted.InUndoRedo = false;

            return result;
        }
    }
}
