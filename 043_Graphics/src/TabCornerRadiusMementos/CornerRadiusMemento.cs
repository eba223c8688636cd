using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace TabCornerRadiusMementos
{
    /// <summary>
    /// Класс для GCornerRadius
    /// </summary>
    internal class CornerRadiusMemento : GraphicsMemento
    {
        /// <summary>
        /// Номер фигуры в списке Pictures, создавшей это событие
        /// </summary>
        private int _index;

        /// <summary>
        /// Ключ
        /// </summary>
        private object _key;

        /// <summary>
        /// Радиус скругления
        /// </summary>
        private double _cornerRadius;
        /// <summary>
        /// The key stays null here, so Restore applies the radius to the object at the index
        /// itself.
        /// </summary>
        public CornerRadiusMemento(int index, double cornerRadius)
        {
            _index = index;
            _cornerRadius = cornerRadius;
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="index"></param>
        /// <param name="key"></param>
        /// <param name="cornerRadius"></param>
        public CornerRadiusMemento(int index, string key, double cornerRadius)
        {
            _index = index;
            _key = key;
            _cornerRadius = cornerRadius;
        }

        /// <summary>
        /// Метод для создания нового объекта memento и автоматического восстановления
        /// </summary>
        /// <param name="context"></param>
        public override IMemento<List<object>> Restore(List<object> context)
        {
            // The key is stored as object but is only ever set from a string, so the casts to
            // string below hold.
            IGraphicObject item = (IGraphicObject)context[_index];
            if (item is GGrouping && !string.IsNullOrEmpty((string)_key))
                item = ((GGrouping)item).FindChildByName((string)_key);

            // The current radius is read before the stored one is applied, so the returned
            // snapshot can reverse this restore.
            double cornerR = ((GTab)item).CornerRadius.CornerRadius;

            IMemento<List<object>> result;
            if (string.IsNullOrEmpty((string)_key))
            {
                result = new CornerRadiusMemento(_index, cornerR);
            }
            else
            {
                result = new CornerRadiusMemento(_index, (string)_key, cornerR);
            }

            ((GTab)item).CornerRadius.InUndoRedo = true;
            ((GTab)item).CornerRadius.CornerRadius = _cornerRadius;
            ((GTab)item).CornerRadius.InUndoRedo = false;

            // The setter runs with InUndoRedo raised and the flag is cleared before returning,
            // keeping the setting change inside the restore.
            return result;
        }
    }
}
