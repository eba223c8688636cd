/*
 * Restores the tag of a radio button, either the object at the stored index or a named child of a
 * grouping there. Restore captures the tag's current Expression in a new memento and assigns the
 * stored string to Tag.Tag while InUndoRedo is raised. It returns the new memento for the opposite
 * direction.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace App.Undo.Tag
{
    class TagMemento : GraphicsMemento
    {
        private object tag;
        private int objectIndex;
        private object childName;

        public TagMemento(int index, string tag)
        {

            this.objectIndex = index;
            this.tag = tag;
        }

        public TagMemento(int index, string childName, string tag)
        {

            this.objectIndex = index;
            this.childName = childName;
            this.tag = tag;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject obj = (IGraphicObject)objects[objectIndex];

            if (obj is GGrouping && !string.IsNullOrEmpty((string)childName))
                obj = ((GGrouping)obj).FindChildByName((string)childName);

            // The cast throws InvalidCastException if the resolved object is not a GRadioButton,
            // since no type check comes before it.
            var format = ((GRadioButton)obj).Tag;
            IMemento<List<object>> state;

            if (!string.IsNullOrEmpty((string)childName))
                state = new TagMemento(objectIndex, (string)childName, format.Expression);
            else
                state = new TagMemento(objectIndex, format.Expression);

            ((GRadioButton)obj).Tag.InUndoRedo = true;
            ((GRadioButton)obj).Tag.Tag = (string)tag;
            ((GRadioButton)obj).Tag.InUndoRedo = false;

            return state;
        }
    }
}
