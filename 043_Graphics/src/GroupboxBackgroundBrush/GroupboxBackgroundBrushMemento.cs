/*
 * Swaps a groupbox's background brush with a saved one and returns a memento of the brush it
 * replaced, so calling Restore on each result flips between the two states. The target is the
 * container entry at the index. When a name is set and that entry is a GGrouping, the target is
 * instead its child with that name.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Mementos;

namespace GroupboxBackgroundBrush
{
    /// <summary>
    /// Restores background of groupbox.
    /// </summary>
    internal class GroupboxBackgroundBrushMemento : GraphicsMemento
    {
        private GPropBrush oldBackground;
        int index;
        /// <summary>
        /// Set only from a string; null or empty makes the container entry itself the target.
        /// </summary>
        object name;

        public GroupboxBackgroundBrushMemento(int index, GPropBrush background)
        {
            oldBackground = background;
            this.index = index;
        }

        public GroupboxBackgroundBrushMemento(int index, string name, GPropBrush background)
        {
            oldBackground = background;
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

            GPropBrush oldValue = ((GGroupbox)gObject).Background;
            IMemento<List<object>> currentState;
            if (string.IsNullOrEmpty((string)name))
            {
                // Cloned because SetValue below changes this same brush object, and the returned
                // memento must keep the value it had before.
                currentState = new GroupboxBackgroundBrushMemento(index, oldValue.Clone() as GPropBrush);
            } else
            {
                currentState = new GroupboxBackgroundBrushMemento(index, (string)name, oldValue.Clone() as GPropBrush);
            }
            oldValue.InUndoRedo = true;
            oldValue.SetValue(oldBackground, "");
            oldValue.InUndoRedo = false;
            return currentState;
        }
    }
}
