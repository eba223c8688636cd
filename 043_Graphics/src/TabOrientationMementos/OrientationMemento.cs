/*
 * Swaps the selected index of a tab's orientation setting for a stored one and returns a memento
 * holding the replaced index. The tab is the object at the stored position in the context list,
 * or, when a key is set and that object is a grouping, its child found by that name.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace TabOrientationMementos
{
    internal class OrientationMemento : GraphicsMemento
    {
        /// <summary>
        /// The orientation choice is kept as an index and written back as is, with no range check
        /// here.
        /// </summary>
        private int _selectedIndex;
        private int _index;
        private string _key;
        public OrientationMemento(int index, int selectedIndex)
        {
            _index = index;
            _selectedIndex = selectedIndex;
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="index"></param>
        /// <param name="key"></param>
        /// <param name="selectedIndex"></param>
        public OrientationMemento(int index, string key, int selectedIndex)
        {
            _index = index;
            _key = key;
            _selectedIndex = selectedIndex;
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

            // Example: if the tab shows index 1 and this memento stores 0, Restore returns a
            // memento with 1 and sets 0; restoring that result sets 1 again.
            int selectedIndex = ((GTab)item).Orientation.SelectedIndex;

            IMemento<List<object>> result;
            if (string.IsNullOrEmpty(_key))
            {
                result = new OrientationMemento(_index, selectedIndex);
            }
            else
            {
                result = new OrientationMemento(_index, _key, selectedIndex);
            }

            ((GTab)item).Orientation.InUndoRedo = true;
            ((GTab)item).Orientation.SelectedIndex = _selectedIndex;
            ((GTab)item).Orientation.InUndoRedo = false;

            return result;
        }
    }
}
