/*
 * Writes a saved foreground brush back onto a groupbox and returns a memento carrying a copy of
 * the foreground it overwrote. The target is found by container index and an optional child name,
 * and its current brush must be copied before SetValue changes it.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace GroupboxForegroundBrush
{
    /// <summary>
    /// Restores foreground of groupbox.
    /// </summary>
    internal class GroupboxForegroundBrushMemento : GraphicsMemento
    {
        /// <summary>
        /// This is the saved brush to apply. The local variable in Restore has the same name, so
        /// Restore reaches the field through this.
        /// </summary>
        private GPropBrush oldValue;
        private int index;
        private object name;

        public GroupboxForegroundBrushMemento(int index, GPropBrush background)
        {
            oldValue = background;
            this.index = index;
        }

        public GroupboxForegroundBrushMemento(int index, string name, GPropBrush background)
        {
            oldValue = background;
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

            // No assignment back to the groupbox follows, so the change is made through this brush
            // object itself.
            GPropBrush oldValue = ((GGroupbox)gObject).Foreground;
            IMemento<List<object>> currentState;
            if (string.IsNullOrEmpty((string)name))
            {
                currentState = new GroupboxForegroundBrushMemento(index, oldValue.Clone() as GPropBrush);
            }
            else
            {
                currentState = new GroupboxForegroundBrushMemento(index, (string)name, oldValue.Clone() as GPropBrush);
            }
            oldValue.InUndoRedo = true;
            oldValue.SetValue(this.oldValue, "");
            oldValue.InUndoRedo = false;
            return currentState;
        }
    }
}
