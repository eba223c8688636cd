/*
 * Reverts a graphic object's background brush for undo and redo. Restore finds the target by its
 * index in the object list, or a named child inside a grouping. It builds a new memento holding
 * the brush as it is now, writes the stored brush back and returns that new memento, so repeated
 * calls swap the two states.
 */
using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace BackgroundMementos3
{
    class BackgroundMemento : GraphicsMemento
    {
        /// <summary>
        /// Position of the target object in the list passed to Restore.
        /// </summary>
        private readonly int objectIndex;

        private readonly object value;
        /// <summary>
        /// Null when the first constructor is used. Null and empty both mean the object at
        /// objectIndex itself.
        /// </summary>
        private readonly object childName;
        public BackgroundMemento(int objectIndex, GPropBrush value)
        {
            this.objectIndex = objectIndex;
            this.value = value;
        }

        public BackgroundMemento(int objectIndex, string childName, GPropBrush value)
        {
            this.objectIndex = objectIndex;
            this.value = value;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> obj)
        {
            IGraphicObject graphObject = (IGraphicObject)obj[objectIndex];
            if (graphObject is GGrouping && !string.IsNullOrEmpty((string) childName))
            {
                graphObject = ((GGrouping) graphObject).FindChildByName((string) childName);
            }
            GPropBrush background = ((GGrouping)graphObject).Background;
          
            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty((string) childName))
            {
                // The inverse memento is built from Clone() before SetValue runs, so it records
                // the brush that the write replaces.
                memento = new BackgroundMemento(objectIndex, background.Clone() as GPropBrush);
            }
            else
            {
                memento = new BackgroundMemento(objectIndex, (string)childName, background.Clone() as GPropBrush);
            }

            background.InUndoRedo = true;
            background.SetValue(this.value, "");
            background.InUndoRedo = false;

            return memento;
        }
    }
}
