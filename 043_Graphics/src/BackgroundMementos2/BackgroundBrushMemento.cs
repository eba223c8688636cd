/*
 * Undo/redo record for the background brush of a trend object kept in a shared list of graphics. A
 * constructor stores the list index, an optional child name inside a grouping, and the brush value
 * to put back. Restore finds the target and builds an inverse memento from the target's current
 * brush. It then writes the stored value, so each restore returns the step that reverses it.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace BackgroundMementos2
{
    class BackgroundBrushMemento : GraphicsMemento
    {
        /// <summary>
        /// Position in the list passed to Restore; an empty ObjectName means the object at this
        /// position is itself the target.
        /// </summary>
        int ObjectIndex;
        object Value;
        string ObjectName;

        public BackgroundBrushMemento(int ObjectIndex, Graphics.Objects.Properties.GPropBrush Previous)
        {
            this.ObjectIndex = ObjectIndex;
            this.Value = Previous;
        }

        public BackgroundBrushMemento(int ObjectIndex, string ObjectName ,Graphics.Objects.Properties.GPropBrush Previous)
        {
            this.ObjectIndex = ObjectIndex;
            this.ObjectName = ObjectName;
            this.Value = Previous;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> graphics)
        {
            IGraphicObject wantedObj = graphics[ObjectIndex] as IGraphicObject;

            // A child is looked up only when both hold: for example, index 3 holding a grouping
            // plus the name "Trend1" targets that child, while an empty name targets graphics[3]
            // itself.
            if (wantedObj is GGrouping && (!string.IsNullOrEmpty(this.ObjectName)))
            {
                GGrouping grouping = wantedObj as GGrouping;
                wantedObj = grouping.FindChildByName(this.ObjectName);
            }

            GPropBrush wanted;

            // Any target that is neither trend kind, including null, gets a detached new brush, so
            // the write below leaves the list unchanged.
            GTrend trend = wantedObj as GTrend;
            if (trend != null)
                wanted = trend.Background;
            else
            {
                GTrendScottPlot scottPlotTrend = wantedObj as GTrendScottPlot;
                if (scottPlotTrend != null)
                    wanted = scottPlotTrend.Background;
                else
                    wanted = new GPropBrush();
            }

            // The inverse is built before SetValue so it keeps the value about to be replaced; its
            // constructor matches whether a name is stored.
            GraphicsMemento result;
            if (string.IsNullOrEmpty(this.ObjectName))
            {
                result = new BackgroundBrushMemento(ObjectIndex, wanted.Clone() as GPropBrush);
            }
            else
                result = new BackgroundBrushMemento(ObjectIndex, this.ObjectName, wanted.Clone() as GPropBrush);

            // The flag is true only for the duration of this write.
            wanted.InUndoRedo = true;
            wanted.SetValue(Value, "");
            wanted.InUndoRedo = false;

            return result;
        }
    }
}
