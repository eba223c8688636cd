using System.Collections.Generic;
using System.Windows.Controls;
using Graphics.Mementos;
using Graphics.Objects;
using Memento;

namespace TextBoxSelectAllUndo
{
    /// <summary>
    /// This memento of a GraphicsObject holds the SelectAllText boolean value of a textbox.
    /// </summary>
    internal class SelectAllTextMemento : GraphicsMemento
    {
        /// <summary>
        /// Index into the objects list passed to Restore; the list must keep the same order between
        /// creating this memento and restoring it.
        /// </summary>
        private int objectIndex;
        private bool selectAllText;
        private object childName;

        /// <param name="index">The index of the graphic object.</param>
        /// <param name="value">The original value.</param>
        public SelectAllTextMemento(int index, bool value)
        {
            objectIndex = index;
            selectAllText = value;
        }

        /// <summary>
        /// Initializes a memento of a GraphicsObject.
        /// </summary>
        /// <param name="index">The index of the graphic object.</param>
        /// <param name="name">The name of the child in a grouping.</param>
        /// <param name="value">The original SelectAllText boolean value.</param>
        public SelectAllTextMemento(int index, string name, bool value)
        {
            objectIndex = index;
            childName = name;
            selectAllText = value;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            var target = (IGraphicObject)objects[objectIndex];
            // A child name is only looked up when the target is a grouping; with no name the
            // top-level object itself must be the text box.
            if (target is GGrouping && !string.IsNullOrEmpty((string)childName))
                target = ((GGrouping)target).FindChildByName((string)childName);
            // The value is read before it is replaced so the inverse keeps the old setting.
            bool current = ((GTextBox)target).SelectAllText.Value;
            IMemento<List<object>> inverse;
            if (string.IsNullOrEmpty((string)childName))
                inverse = new SelectAllTextMemento(objectIndex, current);
            else inverse = new SelectAllTextMemento(objectIndex, (string)childName, current);
            ((GTextBox)target).SelectAllText.Value = selectAllText;
            // Unlike the other text box settings, this assignment is not wrapped in InUndoRedo.
            return inverse;
        }
    }
}
