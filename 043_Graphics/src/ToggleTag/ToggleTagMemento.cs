/*
 * Undo/redo record for the tag of a button's toggle-button settings. Restore finds the button by
 * list position, or by child name inside a grouping, swaps the stored tag with the current one and
 * returns a memento holding the replaced tag.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace ToggleTag
{
    class ToggleTagMemento : GraphicsMemento
    {
        int idx;

        object prop;

        string propertyName;

        public ToggleTagMemento(int index, string b)
        {
            idx = index;
            prop = b;
        }

        public ToggleTagMemento(int index, string name, string b)
        {
            idx = index;
            propertyName = name;
            prop = b;
        }

        public override IMemento<List<object>> Restore(List<object> memento)
        {
            IGraphicObject aux = (IGraphicObject)memento[idx];

            if (aux is GGrouping && !string.IsNullOrEmpty(propertyName))
            {
                aux = ((GGrouping)aux).FindChildByName(propertyName);
            }


            GPropEditTag actual = ((GButton)aux).ButtonToggleButton.Tag;


            IMemento<List<object>> ret;

            if (string.IsNullOrEmpty(propertyName))
            {
                // The current tag is read before the write, so applying the returned memento
                // restores it; an empty propertyName selects the constructor without a name.
                ret = new ToggleTagMemento(idx, actual.Tag);
            }
            else
            {
                ret = new ToggleTagMemento(idx, propertyName, actual.Tag);
            }

            actual.InUndoRedo = true;

            actual.Tag = (string)prop;

            actual.InUndoRedo = false;

            return ret;
        }
    }
}
