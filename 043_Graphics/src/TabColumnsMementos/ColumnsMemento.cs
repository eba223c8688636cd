using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;
using WPFHelpers.Collections;

namespace TabColumnsMementos
{
    /// <summary>
    /// Класс для полей столбцов GTab
    /// </summary>
    internal class ColumnsMemento : GraphicsMemento
    {
        /// <summary>
        /// Номер фигуры в списке Pictures, создавшей это событие
        /// </summary>
        private int _index;

        /// <summary>
        /// Ключ
        /// </summary>
        private string _key;

        /// <summary>
        /// Список полей, которые надо записать
        /// </summary>
        private PHIObservableCollectionWpf<GTabItem> _items;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="index"></param>
        /// <param name="items"></param>
        public ColumnsMemento(int index, PHIObservableCollectionWpf<GTabItem> items)
        {
            // Without a key, Restore applies the stored columns to the object at this index
            // itself, not to a child of a group.
            _index = index;
            _items = items;
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="index"></param>
        /// <param name="key"></param>
        /// <param name="items"></param>
        public ColumnsMemento(int index, string key, PHIObservableCollectionWpf<GTabItem> items)
        {
            // A non-empty key makes Restore look up the child of that name when the object at the
            // index is a group.
            _index = index;
            _items = items;
            _key = key;
        }

        /// <summary>
        /// Метод для создания нового объекта memento и автоматического восстановления 
        /// </summary>
        /// <param name="context"></param>
        public override IMemento<List<object>> Restore(List<object> context)
        {
            // The index must still point at the same object in context, or the cast or the lookup
            // below targets the wrong one.
            IGraphicObject item = (IGraphicObject)context[_index];
            if (item is GGrouping && !string.IsNullOrEmpty(_key))
                item = ((GGrouping)item).FindChildByName(_key);

            IMemento<List<object>> result;
            if (string.IsNullOrEmpty(_key))
            {
                // The current columns are cloned before they are replaced, so the returned
                // snapshot holds its own list and not the one handed to SetColumnsFields below.
                result = new ColumnsMemento(_index, (PHIObservableCollectionWpf<GTabItem>)((GTab)item).TabConfig.ColumnsFields.Clone());
            }
            else
            {
                result = new ColumnsMemento(_index, _key, (PHIObservableCollectionWpf<GTabItem>)((GTab)item).TabConfig.ColumnsFields.Clone());
            }

            ((GTab)item).TabConfig.SetColumnsFields(_items);

            // The returned snapshot holds the state from before this restore, so applying it
            // reverses this call.
            return result;
        }
    }
}
