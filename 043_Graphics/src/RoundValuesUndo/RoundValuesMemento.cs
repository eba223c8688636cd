/*
 * Restores a chart's RoundValues setting from a stored GPropBool and returns a memento with a
 * clone of the value it replaced, so undo and redo can alternate. The graph is taken from the list
 * by index, or found by child name within a GGrouping there. The assignment is made while
 * Config.InUndoRedo is true.
 */
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Editors;
using Graphics.Mementos;
using Graphics.Objects;
using System.Collections.Generic;

namespace RoundValuesUndo
{
    class RoundValuesMemento : GraphicsMemento
    {
        private int objectIndex;
        /// <summary>
        /// Stored GPropBool, cast back on restore and assigned as is, so the config then holds this
        /// same object.
        /// </summary>
        private object roundValues;
        private object childName;
        public RoundValuesMemento(int objectIndex, GPropBool roundValues)
        {
            this.objectIndex = objectIndex;
            this.roundValues = roundValues;
        }

        public RoundValuesMemento(int objectIndex, string childName, GPropBool roundValues)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.roundValues = roundValues;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];
            // With a name on a non-GGrouping object, the name is ignored; a missing child gives
            // null and the Config access throws.
            if (!string.IsNullOrEmpty((string)childName) && graphicObject is GGrouping)
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            // Cloned before the assignment, because the instance currently on the config is being
            // replaced and stays reachable elsewhere.
            GPropBool currentRoundValues = ((GAbstractGraph)graphicObject).Config.RoundValues.Clone() as GPropBool;

            // Built before the config is touched, so it captures the value from before this
            // restore.
            Memento.IMemento<List<object>> undoMemento;
            if (string.IsNullOrEmpty((string)childName))
            {
                undoMemento = new RoundValuesMemento(objectIndex, currentRoundValues);
            }
            else
            {
                undoMemento = new RoundValuesMemento(objectIndex, (string)childName, currentRoundValues);
            }

            ((GAbstractGraph)graphicObject).Config.InUndoRedo = true;
            ((GAbstractGraph)graphicObject).Config.RoundValues = (GPropBool)roundValues;
            ((GAbstractGraph)graphicObject).Config.InUndoRedo = false;
            // InUndoRedo is reset before returning.
            return undoMemento;
        }
    }
}
