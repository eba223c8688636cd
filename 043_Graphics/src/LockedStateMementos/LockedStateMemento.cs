/*
 * Reverts a graphic object's locked flag, held as a GPropBool, for undo and redo. Restore resolves
 * the object by list index, or by name inside it when a child name is set and the object is a
 * grouping. It stores a clone of the current flag in a fresh memento, then writes the stored flag
 * with InUndoRedo raised only for that write. The fresh memento is returned as the inverse step.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace LockedStateMementos
{
    class LockedStateMemento : GraphicsMemento
    {
        private readonly int objectIndex;

        private readonly object value;
        private readonly object childName;
        public LockedStateMemento(int objectIndex, GPropBool value)
        {
            this.objectIndex = objectIndex;
            this.value = value;
        }

        public LockedStateMemento(int objectIndex, string childName, GPropBool value)
        {
            this.objectIndex = objectIndex;
            this.value = value;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> gObj)
        {
            IGraphicObject obj = (IGraphicObject)gObj[objectIndex];
            if (obj is GGrouping && !string.IsNullOrEmpty((string) childName))
            {
                obj = ((GGrouping) obj).FindChildByName((string) childName);
            }
            GPropBool locked = ((GGrouping)obj).IsLocked;

            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty((string) childName))
            {
                // The inverse memento is built before SetValue, so it holds the flag that is being
                // replaced.
                memento = new LockedStateMemento(objectIndex, locked.Clone() as GPropBool);
            }
            else
            {
                memento = new LockedStateMemento(objectIndex, (string)childName, locked.Clone() as GPropBool);
            }

            locked.InUndoRedo = true;
            locked.SetValue(this.value, "");
            locked.InUndoRedo = false;

            return memento;
        }
    }
}
