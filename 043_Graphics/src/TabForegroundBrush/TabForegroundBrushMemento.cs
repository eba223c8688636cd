/*
 * Swaps a GTab's foreground brush with a saved one and returns a memento holding a clone of the
 * brush it replaced, so restoring that memento reverses this one. The tab is found by container
 * index, or by name inside a GGrouping when a name is given.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Mementos;

namespace TabForegroundBrush
{
    /// <summary>
    /// Restores foreground of GTab.
    /// </summary>
    internal class TabForegroundBrushMemento : GraphicsMemento
    {
        private GPropBrush oldBrush;
        int index;
        object name;

        public TabForegroundBrushMemento(int index, GPropBrush brush)
        {
            oldBrush = brush;
            this.index = index;
        }

        /// <summary>
        /// Used when the tab sits inside a GGrouping; the name is kept so the returned memento can
        /// find the same child.
        /// </summary>
        public TabForegroundBrushMemento(int index, string name, GPropBrush brush)
        {
            oldBrush = brush;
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

            GPropBrush oldValue = ((GTab)gObject).Foreground;
            IMemento<List<object>> currentState;
            if (string.IsNullOrEmpty((string)name))
            {
                // The two-argument form keeps the index-only lookup for the next restore.
                currentState = new TabForegroundBrushMemento(index, oldValue.Clone() as GPropBrush);
            }
            else
            {
                currentState = new TabForegroundBrushMemento(index, (string)name, oldValue.Clone() as GPropBrush);
            }
            oldValue.InUndoRedo = true;
            oldValue.SetValue(oldBrush, "");
            oldValue.InUndoRedo = false;
            return currentState;
        }
    }
}
