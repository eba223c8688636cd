using System.Collections.Generic;
using System.Windows.Controls;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace TextBoxPasswordUndo
{
    /// <summary>
    /// This memento of a GraphicsObject holds the Password boolean value of a textbox.
    /// </summary>
    internal class PasswordMemento : GraphicsMemento
    {
        private bool password;
        /// <summary>
        /// Index into the objects list passed to Restore; the list must keep the same order between
        /// creating this memento and restoring it.
        /// </summary>
        private int objectIndex;
        private object childName;

        /// <param name="index">The index of the graphic object.</param>
        /// <param name="value">The original value.</param>
        public PasswordMemento(int index, bool value)
        {
            objectIndex = index;
            password = value;
        }

        /// <summary>
        /// Initializes a memento of a GraphicsObject.
        /// </summary>
        /// <param name="index">The index of the graphic object.</param>
        /// <param name="name">The name of the child in a grouping.</param>
        /// <param name="value">The original Password boolean value.</param>
        public PasswordMemento(int index, string name, bool value)
        {
            objectIndex = index;
            childName = name;
            password = value;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            var target = (IGraphicObject)objects[objectIndex];
            // A child name is only looked up when the target is a grouping; with no name the
            // top-level object itself must be the text box.
            if (target is GGrouping && !string.IsNullOrEmpty((string)childName))
                target = ((GGrouping)target).FindChildByName((string)childName);
            GPropBool current = ((GTextBox)target).Password;
            IMemento<List<object>> inverse;
            // The current bool is read before it is replaced, and the inverse keeps the child name
            // when this memento has one.
            if (string.IsNullOrEmpty((string)childName))
                inverse = new PasswordMemento(objectIndex, current.Value);
            else inverse = new PasswordMemento(objectIndex, (string)childName, current.Value);
            ((GTextBox)target).Password.InUndoRedo = true;
            ((GTextBox)target).Password.Value = password;
            ((GTextBox)target).Password.InUndoRedo = false;
            // The flag is raised only around the assignment above; the returned step restores the
            // old value, so true becomes false and back.
            return inverse;
        }
    }
}
