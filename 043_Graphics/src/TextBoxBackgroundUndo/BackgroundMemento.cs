using System.Collections.Generic;
using System.Windows.Controls;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace TextBoxBackgroundUndo
{
    /// <summary>
    /// This memento of a GraphicsObject holds the background brush of a textbox.
    /// </summary>
    internal class BackgroundMemento : GraphicsMemento
    {
        /// <summary>
        /// Index into the objects list passed to Restore; the list must keep the same order between
        /// creating this memento and restoring it.
        /// </summary>
        private int objectIndex;
        private object brush;
        private object childName;

        /// <param name="index">The index of the graphic object.</param>
        /// <param name="value">The original value.</param>
        public BackgroundMemento(int index, GPropBrush value)
        {
            objectIndex = index;
            brush = value;
        }

        /// <summary>
        /// Initializes a memento of a GraphicsObject.
        /// </summary>
        /// <param name="index">The index of the graphic object.</param>
        /// <param name="name">The name of the child in a grouping.</param>
        /// <param name="value">The original background brush.</param>
        public BackgroundMemento(int index, string name, GPropBrush value)
        {
            objectIndex = index;
            brush = value;
            childName = name;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            var target = (IGraphicObject)objects[objectIndex];
            // A child name is only looked up when the target is a grouping; with no name the
            // top-level object itself must be the text box.
            if (target is GGrouping && !string.IsNullOrEmpty((string)childName))
                target = ((GGrouping)target).FindChildByName((string)childName);
            var current = ((GTextBox)target).Background;
            IMemento<List<object>> inverse;
            // The inverse copies the form of this memento, so a step with a child name undoes into
            // one that finds the same child.
            if (string.IsNullOrEmpty((string)childName))
                inverse = new BackgroundMemento(objectIndex, current.Clone() as GPropBrush);
            else inverse = new BackgroundMemento(objectIndex, (string)childName, current.Clone() as GPropBrush);
            // InUndoRedo is raised only around the SetValue call and lowered right after.
            current.InUndoRedo = true;
            current.SetValue(brush, "");
            current.InUndoRedo = false;
            return inverse;
        }
    }
}
