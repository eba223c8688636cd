/*
 * Undo/redo step for a tab's horizontal scroll switch. Restore reads the tab's current flag,
 * returns a new memento holding it, and sets the flag to the stored value, so calling Restore on
 * the result switches it back.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace TabHorizontalScrollMementos
{
    internal class HorizontalScrollMemento : GraphicsMemento
    {
        private bool _allowScroll;
        private int _index;
        private string _key;
        public HorizontalScrollMemento(int index, bool allowScroll)
        {
            _index = index;
            _allowScroll = allowScroll;
        }
        public HorizontalScrollMemento(int index, string key, bool allowScroll)
        {
            _index = index;
            _key = key;
            _allowScroll = allowScroll;
        }

        public override IMemento<List<object>> Restore(List<object> context)
        {
            IGraphicObject item = (IGraphicObject)context[_index];
            if (item is GGrouping && !string.IsNullOrEmpty(_key))
                item = ((GGrouping)item).FindChildByName(_key);

            // This is read before any change, so the returned memento holds the value being
            // replaced.
            bool allowScroll = ((GTab)item).HorizontalScroll.Value;

            ((GTab)item).HorizontalScroll.InUndoRedo = true;

            IMemento<List<object>> result;
            // An empty key gives a memento that later takes the object at the index itself as the
            // tab.
            if (string.IsNullOrEmpty(_key))
            {
                result = new HorizontalScrollMemento(_index, allowScroll);
            }
            else
            {
                result = new HorizontalScrollMemento(_index, _key, allowScroll);
            }

            ((GTab)item).HorizontalScroll.Value = _allowScroll;
            ((GTab)item).HorizontalScroll.InUndoRedo = false;

            return result;
        }
    }
}
