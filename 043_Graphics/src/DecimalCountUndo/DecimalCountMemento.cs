/*
 * Restores a chart's DecimalCount property object and returns a memento holding a clone of the
 * value it replaced. The graph is chosen by list index, or by child name inside a GGrouping at
 * that index. The stored value is assigned while Config.InUndoRedo is true.
 */
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using System.Collections.Generic;

namespace DecimalCountUndo
{
    class DecimalCountMemento : GraphicsMemento
    {
        private int objectIndex;
        /// <summary>
        /// A GPropEditDouble kept as object; Restore assigns this very instance to the config, so
        /// after a restore the config and this memento share it.
        /// </summary>
        private object decimalCount;
        private object childName;
        public DecimalCountMemento(int objectIndex, GPropEditDouble decimalCount)
        {
            this.objectIndex = objectIndex;
            this.decimalCount = decimalCount;
        }

        public DecimalCountMemento(int objectIndex, string childName, GPropEditDouble decimalCount)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.decimalCount = decimalCount;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
            // A named child is searched only in a GGrouping; otherwise the indexed object itself
            // must be a GAbstractGraph.
            if (!string.IsNullOrEmpty((string)childName) && graphicObject is GGrouping)
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            // Cloned because the live instance stays on the config and may change; the clone keeps
            // the value from before this restore.
            GPropEditDouble currentDecimalCount = ((GAbstractGraph)graphicObject).Config.DecimalCount.Clone() as GPropEditDouble;

            Memento.IMemento<List<object>> undoMemento;
            // Empty or null child name gives a memento without a name, matching how this one
            // addresses the graph.
            if (string.IsNullOrEmpty((string)childName))
            {
                undoMemento = new DecimalCountMemento(objectIndex, currentDecimalCount);
            }
            else
            {
                undoMemento = new DecimalCountMemento(objectIndex, (string)childName, currentDecimalCount);
            }

            ((GAbstractGraph)graphicObject).Config.InUndoRedo = true;
            ((GAbstractGraph)graphicObject).Config.DecimalCount = (GPropEditDouble)decimalCount;
            ((GAbstractGraph)graphicObject).Config.InUndoRedo = false;
            
            // Returned memento reverses this restore when its own Restore is called.
            return undoMemento;
        }
    }
}
