using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Memento;

namespace App.Undo.VerticalScroll
{
    /// <summary>
    /// Изменено положение вертикального скролла
    /// </summary>
    internal class VerticalScrollMemento : GraphicsMemento
    {
        bool _value;
        int _graphicsElemIndex;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="graphicsElemIndex">                
        /// Индекс объекта, у которого изменено положение вертикального скролла
        /// </param>
        /// <param name="value">Старое значение положения вертикального скролла</param>
        public VerticalScrollMemento(int graphicsElemIndex, bool value)
        {
            _graphicsElemIndex = graphicsElemIndex;
            _value = value;
        }

        /// <summary>
        /// Восстановление положение вертикального скролла у объекта
        /// </summary>
        /// <param name="saveDataList">Список всех объектов</param>
        /// <returns>Мемонто с текущим положением вертикального скролла</returns>
        public override IMemento<List<object>> Restore(List<object> saveDataList)
        {
            // укладываем объект из списка в свойство
            GraphicsDocProperty container = (GraphicsDocProperty)saveDataList[_graphicsElemIndex];

            // сохранение текущего положения вертикального скролла
            bool currentValue = container.VerticalScroll.Value;
            // The flag is raised only around the assignment below, so that this change is marked
            // as coming from undo or redo and not from the user.
            container.InUndoRedo = true;
            // формируем новый мементо
            IMemento<List<object>> saveData = new VerticalScrollMemento
                (_graphicsElemIndex, currentValue);

            // меняем положение вертикального скролла
            container.VerticalScroll.Value = _value;
            container.InUndoRedo = false;
            return saveData;
        }
    }
}
