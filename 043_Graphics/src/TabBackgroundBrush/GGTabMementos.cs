/*
 * Two mementos for a GTab, one for its main background brush and one for its header background
 * brush. Each swaps the current brush with a saved one and returns a memento of what it replaced.
 * Both find the target the same way: the container entry at the index, or that entry's named child
 * when the entry is a GGrouping and a name is set.
 */
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace TabBackgroundBrush
{
    /// <summary>
    /// Restores background of GTab.
    /// </summary>
    internal class TabBackgroundBrushMemento : GraphicsMemento
    {
        private GPropBrush oldBrush;
        int index;
        /// <summary>
        /// Held as object but assigned only from a string, so the string casts in Restore succeed;
        /// null selects lookup by index alone.
        /// </summary>
        object name;

        public TabBackgroundBrushMemento(int index, GPropBrush brush)
        {
            oldBrush = brush;
            this.index = index;
        }

        public TabBackgroundBrushMemento(int index, string name, GPropBrush brush)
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

            // Cast to GTab, so the index and name must resolve to a tab.
            GPropBrush oldValue = ((GTab)gObject).Background;
            IMemento<List<object>> currentState;
            if (string.IsNullOrEmpty((string)name))
            {
                // Cloning keeps the returned memento's brush apart from the live brush that
                // SetValue overwrites next; without it, both states would end up the same.
                currentState = new TabBackgroundBrushMemento(index, oldValue.Clone() as GPropBrush);
            }
            else
            {
                currentState = new TabBackgroundBrushMemento(index, (string)name, oldValue.Clone() as GPropBrush);
            }
            oldValue.InUndoRedo = true;
            oldValue.SetValue(oldBrush, "");
            oldValue.InUndoRedo = false;
            return currentState;
        }
    }
}

namespace TabBackgroundHeaderBrush
{
    /// <summary>
    /// Restores background of GTab header.
    /// </summary>
    internal class TabBackgroundHeaderBrushMemento : GraphicsMemento
    {
        private GPropBrush oldBrush;
        int index;
        object name;

        public TabBackgroundHeaderBrushMemento(int index, GPropBrush brush)
        {
            oldBrush = brush;
            this.index = index;
        }

        public TabBackgroundHeaderBrushMemento(int index, string name, GPropBrush brush)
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

            // Reads BackgroundHeader rather than Background; apart from that property, this class
            // follows the steps of the one above.
            GPropBrush oldValue = ((GTab)gObject).BackgroundHeader;
            IMemento<List<object>> currentState;
            if (string.IsNullOrEmpty((string)name))
            {
                currentState = new TabBackgroundHeaderBrushMemento(index, oldValue.Clone() as GPropBrush);
            }
            else
            {
                currentState = new TabBackgroundHeaderBrushMemento(index, (string)name, oldValue.Clone() as GPropBrush);
            }
            // InUndoRedo is raised only around SetValue and lowered before the memento is
            // returned.
            oldValue.InUndoRedo = true;
            oldValue.SetValue(oldBrush, "");
            oldValue.InUndoRedo = false;
            return currentState;
        }
    }
}
