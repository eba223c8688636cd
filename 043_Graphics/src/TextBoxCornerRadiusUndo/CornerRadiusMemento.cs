using System.Collections.Generic;
using System.Windows.Controls;
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using WPFHelpers;

namespace TextBoxCornerRadiusUndo
{
    /// <summary>
    /// This memento of a GraphicsObject holds the corner radius of a textbox.
    /// </summary>
    internal class CornerRadiusMemento : GraphicsMemento
    {
        private double cornerRadius;
        /// <summary>
        /// Index into the objects list passed to Restore; the list must keep the same order between
        /// creating this memento and restoring it.
        /// </summary>
        private int objectIndex;
        private object childName;

        /// <param name="index">The index of the graphic object.</param>
        /// <param name="value">The original value.</param>
        public CornerRadiusMemento(int index, double value)
        {
            objectIndex = index;
            cornerRadius = value;
        }

        /// <summary>
        /// Initializes a memento of a GraphicsObject.
        /// </summary>
        /// <param name="index">The index of the graphic object.</param>
        /// <param name="name">The name of the child in a grouping.</param>
        /// <param name="value">The original corner radius.</param>
        public CornerRadiusMemento(int index, string name, double value)
        {
            objectIndex = index;
            childName = name;
            cornerRadius = value;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            var target = (IGraphicObject)objects[objectIndex];
            // A child name is only looked up when the target is a grouping; with no name the
            // top-level object itself must be the text box.
            if (target is GGrouping && !string.IsNullOrEmpty((string)childName))
                target = ((GGrouping)target).FindChildByName((string)childName);
            // The radius is a single double, read before it is replaced; for example, restoring 4
            // over 10 returns a step holding 10.
            double current = ((GTextBox)target).CornerRadius.CornerRadius;
            IMemento<List<object>> inverse;
            if (string.IsNullOrEmpty((string)childName))
                inverse = new CornerRadiusMemento(objectIndex, current);
            else inverse = new CornerRadiusMemento(objectIndex, (string)childName, current);
            ((GTextBox)target).CornerRadius.InUndoRedo = true;
            ((GTextBox)target).CornerRadius.CornerRadius = cornerRadius;
            ((GTextBox)target).CornerRadius.InUndoRedo = false;
            // InUndoRedo was raised only around the assignment above; the returned step restores
            // the radius read before it.
            return inverse;
        }
    }
}
