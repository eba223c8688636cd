/*
 * Undoes or redoes a change to the RunOnTagChangedScriptOnBeggining flag of a user object, or of a
 * named child inside a grouping. Restore reads the flag's current value into a new memento of the
 * same kind. It then writes the stored value while InUndoRedo is set and returns the new memento.
 * Undo and redo alternate by calling Restore on whatever the last call returned.
 */
using Graphics.Objects;
using Graphics.Objects.Properties;

using Memento;

namespace BoolMementos
{
    internal class BoolPropertyMemento : Graphics.Mementos.GraphicsMemento
    {
        private int objectIndex;
        /// <summary>
        /// Stays null when the first constructor is used, and Restore then treats the entry at
        /// objectIndex itself as the target.
        /// </summary>
        private object childName;
        private bool value;

        public BoolPropertyMemento(int objectIndex, bool value)
        {
            this.objectIndex = objectIndex;
            this.value = value;
        }

        public BoolPropertyMemento(int objectIndex, string childName, bool value)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.value = value;
        }

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
        {
            var graphicObject = (IGraphicObject)objects[objectIndex];
            if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            var property = ((GUserObject)graphicObject).RunOnTagChangedScriptOnBeggining;
            Memento.IMemento<System.Collections.Generic.List<object>> undoMemento;

            if (string.IsNullOrEmpty((string)childName))
            {
                undoMemento = new BoolPropertyMemento(objectIndex, property.Value);
            }
            else
            {
                undoMemento = new BoolPropertyMemento(objectIndex, (string)childName, property.Value);
            }

            property.InUndoRedo = true;
            property.Value = value;
            property.InUndoRedo = false;

            return undoMemento;
        }
    }
}
