/*
 * Puts a groupbox's corner radius back to a saved number and returns a memento holding the radius
 * it replaced. Because the value is a double, it goes straight into the new memento with no clone,
 * unlike in the brush mementos.
 */
using Graphics.Mementos;
using Memento;
using System.Collections.Generic;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace GroupboxCornerRadius
{
    /// <summary>
    /// Restores corner radius of groupboxes.
    /// </summary>
    internal class GroupboxCornerRadiusMemento : GraphicsMemento
    {
        private double oldRadius;
        private int index;
        /// <summary>
        /// Stays null when the two-argument constructor is used, which selects lookup by index
        /// alone.
        /// </summary>
        private object name;

        public GroupboxCornerRadiusMemento(int index, double oldRadius)
        {
            this.oldRadius = oldRadius;
            this.index = index;
        }

        public GroupboxCornerRadiusMemento(int index, string name, double oldRadius)
        {
            this.oldRadius = oldRadius;
            this.index = index;
            this.name = name;
        }

        /// <inheritdoc/>
        public override IMemento<List<object>> Restore(List<object> container)
        {
            IGraphicObject gObject = (IGraphicObject)container[index];
            if (gObject is GGrouping && !string.IsNullOrEmpty((string)name))
            {   // Finds name in grouping
                gObject = ((GGrouping)gObject).FindChildByName((string)name);
            }

            // Example: if the current radius is 8 and oldRadius is 4, the returned memento holds 8
            // and the groupbox ends with 4, so restoring that memento puts 8 back.
            double old = ((GGroupbox)gObject).CornerRadius.CornerRadius;
            IMemento<List<object>> currentState;
            if (string.IsNullOrEmpty((string)name))
            {
                currentState = new GroupboxCornerRadiusMemento(index, old);
            }
            else
            {
                currentState = new GroupboxCornerRadiusMemento(index, (string)name, old);
            }

            ((GGroupbox)gObject).CornerRadius.InUndoRedo = true;
            ((GGroupbox)gObject).CornerRadius.CornerRadius = oldRadius;
            ((GGroupbox)gObject).CornerRadius.InUndoRedo = false;
            return currentState;
        }
    }
}
