/*
 * Undoes or redoes a change to a user object's background brush. The object is found by its index
 * in the list passed to Restore, or, for a grouping with a non-empty child name, as that child.
 * Restore clones the current background into the opposite memento, hands the saved brush to
 * SetValue while InUndoRedo is set, and returns the opposite memento.
 */
using Graphics.Objects.Properties;
using Graphics.Objects;

using Memento;

namespace UserObjectBackgroundMementos
{
    internal class BackgroundBrushMemento : Graphics.Mementos.GraphicsMemento
    {
        private int objectIndex;
        /// <summary>
        /// Holds the GPropBrush given to a constructor, which is passed to SetValue as it is,
        /// without a cast.
        /// </summary>
        private object brush;
        private object childName;

        public BackgroundBrushMemento(int objectIndex, GPropBrush brush)
        {
            this.objectIndex = objectIndex;
            this.brush = brush;
        }

        public BackgroundBrushMemento(int objectIndex, string childName, GPropBrush brush)
        {
            this.objectIndex = objectIndex;
            this.brush = brush;
            this.childName = childName;
        }

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
        {
            var graphicObject = (IGraphicObject)objects[objectIndex];
            if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            var background = ((GUserObject)graphicObject).Background;
            Memento.IMemento<System.Collections.Generic.List<object>> undoMemento;

            if (string.IsNullOrEmpty((string)childName))
            {
                // The clone keeps the snapshot apart from the background object on which SetValue
                // is called below.
                undoMemento = new BackgroundBrushMemento(objectIndex, background.Clone() as GPropBrush);
            }
            else
            {
                undoMemento = new BackgroundBrushMemento(objectIndex, (string)childName, background.Clone() as GPropBrush);
            }

            background.InUndoRedo = true;
            background.SetValue(brush, "");
            background.InUndoRedo = false;

            return undoMemento;
        }
    }

}
