/*
 * Swaps a groupbox's border brush with a saved one, in the same order as the background memento:
 * it locates the target, copies its current brush into a new memento, then writes the saved brush
 * back. The returned memento undoes this restore when it is itself restored.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Mementos;

namespace GroupboxBorderBrush
{
    /// <summary>
    /// Restores borderbrush of groupbox.
    /// </summary>
    internal class GroupboxBorderBrushMemento : GraphicsMemento
    {
        private GPropBrush oldBrush;
        int index;
        object name;

        public GroupboxBorderBrushMemento(int index, GPropBrush brush)
        {
            oldBrush = brush;
            this.index = index;
        }

        public GroupboxBorderBrushMemento(int index, string name, GPropBrush brush)
        {
            oldBrush = brush;
            this.index = index;
            this.name = name;
        }

        /// <inheritdoc/>
        public override IMemento<List<object>> Restore(List<object> container)
        {
            IGraphicObject gObject = (IGraphicObject)container[index];
            // A name given for an entry that is not a GGrouping is ignored, and that entry itself
            // must then be the groupbox.
            if (gObject is GGrouping && !string.IsNullOrEmpty((string)name))
            {   // Finds name in grouping
                gObject = ((GGrouping)gObject).FindChildByName((string)name);
            }

            GPropBrush oldValue = ((GGroupbox)gObject).BorderBrush;
            IMemento<List<object>> currentState;
            if (string.IsNullOrEmpty((string)name))
            {
                currentState = new GroupboxBorderBrushMemento(index, oldValue.Clone() as GPropBrush);
            } else
            {
                currentState = new GroupboxBorderBrushMemento(index, (string)name, oldValue.Clone() as GPropBrush);
            }
            // InUndoRedo is set only for the duration of SetValue and cleared again before
            // returning.
            oldValue.InUndoRedo = true;
            oldValue.SetValue(oldBrush, "");
            oldValue.InUndoRedo = false;
            return currentState;
        }
    }
}
