/*
 * Undoes or redoes a change to an alarm's EnableCommentary setting. Restore finds the alarm by its
 * list position, or by a named child when that position holds a grouping. It copies the current
 * setting into a new memento, writes the stored value, and returns the copy so that applying it
 * reverses this step.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace App.Undo.Commentary
{
    class CommentaryMemento : GraphicsMemento
    {
        private int objectIndex;
        private object value;
        /// <summary>
        /// Null when the index-only constructor is used; Restore treats null and empty alike, so
        /// the object at the index itself is targeted.
        /// </summary>
        private object childName;

        public CommentaryMemento(int index, GPropBool value)
        {

            this.objectIndex = index;
            this.value = value;
        }

        public CommentaryMemento(int index, string childName, GPropBool value)
        {

            this.objectIndex = index;
            this.childName = childName;
            this.value = value;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject obj = (IGraphicObject)objects[objectIndex];

            if (obj is GGrouping && !string.IsNullOrEmpty((string)childName))
                obj = ((GGrouping)obj).FindChildByName((string)childName);

            var format = ((GAlarm)obj).AlarmConfiguration.EnableCommentary;
            IMemento<List<object>> state;

            if (!string.IsNullOrEmpty((string)childName))
                state = new CommentaryMemento(objectIndex, (string)childName, format.Clone() as GPropBool);
            else
                state = new CommentaryMemento(objectIndex, format.Clone() as GPropBool);

            format.InUndoRedo = true;
            format.SetValue(value, "");
            format.InUndoRedo = false;

            return state;
        }
    }
}
