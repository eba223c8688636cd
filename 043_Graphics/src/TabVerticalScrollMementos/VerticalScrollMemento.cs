/*
 * Keeps one vertical scroll flag for a tab and exchanges it with the tab's current flag in
 * Restore. The tab is taken from the context list by index, or by child name from a grouping when
 * a key is stored. The new memento gets the same index and key, so restoring it returns the flag
 * to what it was before.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace TabVerticalScrollMementos
{
    internal class VerticalScrollMemento : GraphicsMemento
    {
        private bool _allowScroll;
        private int _index;
        private string _key;
        public VerticalScrollMemento(int index, bool allowScroll)
        {
            _index = index;
            _allowScroll = allowScroll;
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="index"></param>
        /// <param name="key"></param>
        /// <param name="allowScroll"></param>
        public VerticalScrollMemento(int index, string key, bool allowScroll)
        {
            _index = index;
            _key = key;
            _allowScroll = allowScroll;
        }

        /// <summary>
        /// Генерация нового мементо
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override IMemento<List<object>> Restore(List<object> context)
        {
            IGraphicObject item = (IGraphicObject)context[_index];
            if (item is GGrouping && !string.IsNullOrEmpty(_key))
                item = ((GGrouping)item).FindChildByName(_key);

            // Example: if the current flag is true and the stored one is false, the result stores
            // true and the tab ends with false.
            bool allowScroll = ((GTab)item).VerticalScroll.Value;

            ((GTab)item).VerticalScroll.InUndoRedo = true;

            IMemento<List<object>> result;
            // A null or empty key picks the key-less constructor, so the result looks up the tab
            // the same way this memento does.
            if (string.IsNullOrEmpty(_key))
            {
                result = new VerticalScrollMemento(_index, allowScroll);
            }
            else
            {
                result = new VerticalScrollMemento(_index, _key, allowScroll);
            }

            ((GTab)item).VerticalScroll.Value = _allowScroll;
            ((GTab)item).VerticalScroll.InUndoRedo = false;

            return result;
        }
    }
}
