using System.Collections.Generic;
using System.Windows.Controls;
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using WPFHelpers;

namespace TextBoxTextWrappingUndo
{
    /// <summary>
    /// This memento of a GraphicsObject holds the TextWrapping combo box value of a textbox.
    /// </summary>
    internal class TextWrappingMemento : GraphicsMemento
    {
        /// <summary>
        /// Stored as the combo box index of the wrapping choice, not as a TextWrapping value.
        /// </summary>
        private int selectedIndex;
        private int objectIndex;
        private object childName;

        /// <param name="index">The index of the graphic object.</param>
        /// <param name="value">The original value.</param>
        public TextWrappingMemento(int index, int value)
        {
            objectIndex = index;
            selectedIndex = value;
        }

        /// <summary>
        /// Initializes a memento of a GraphicsObject.
        /// </summary>
        /// <param name="index">The index of the graphic object.</param>
        /// <param name="name">The name of the child in a grouping.</param>
        /// <param name="value">The original TextWrapping combo box index.</param>
        public TextWrappingMemento(int index, string name, int value)
        {
            objectIndex = index;
            childName = name;
            selectedIndex = value;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            var target = (IGraphicObject)objects[objectIndex];
            // A child name is only looked up when the target is a grouping; with no name the
            // top-level object itself must be the text box.
            if (target is GGrouping && !string.IsNullOrEmpty((string)childName))
                target = ((GGrouping)target).FindChildByName((string)childName);
            // The index is read before it is replaced so the inverse keeps the old choice, e.g.
            // restoring 0 over 2 returns a step holding 2.
            int current = ((GTextBox)target).TextWrapping.SelectedIndex;
            IMemento<List<object>> inverse;
            if (string.IsNullOrEmpty((string)childName))
                inverse = new TextWrappingMemento(objectIndex, current);
            else inverse = new TextWrappingMemento(objectIndex, (string)childName, current);
            ((GTextBox)target).TextWrapping.InUndoRedo = true;
            ((GTextBox)target).TextWrapping.SelectedIndex = selectedIndex;
            ((GTextBox)target).TextWrapping.InUndoRedo = false;
            // InUndoRedo was raised only around the index assignment above; the returned step
            // restores the index read before it.
            return inverse;
        }
    }
}
