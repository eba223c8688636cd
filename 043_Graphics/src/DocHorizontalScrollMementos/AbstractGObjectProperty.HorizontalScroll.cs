using System.Collections.Generic;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Memento;

namespace DocHorizontalScrollMementos
{
    /// <summary>
    /// Изменено положение горизонтального скролла
    /// </summary>
    internal class HorizontalScrollMemento : GraphicsMemento
    {
        bool _value;
        int _graphicsElemIndex;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="graphicsElemIndex">                
        /// Индекс объекта, у которого изменено положение горизонтального скролла
        /// </param>
        /// <param name="value">Старое значение положения горизонтального скролла</param>
        public HorizontalScrollMemento(int graphicsElemIndex, bool value)
        {
            _graphicsElemIndex = graphicsElemIndex;
            _value = value;
        }

        /// <summary>
        /// Восстановление положение горизонтального скролла у объекта
        /// </summary>
        /// <param name="saveDataList">Список всех объектов</param>
        /// <returns>Мемонто с текущим положением горизонтального скролла</returns>
        public override IMemento<List<object>> Restore(List<object> saveDataList)
        {
            // укладываем объект из списка в свойство
            GraphicsDocProperty container = (GraphicsDocProperty)saveDataList[_graphicsElemIndex];

            // сохранение текущего положения горизонтального скролла
            bool currentValue = container.HorizontalScroll.Value;
            // The flag is raised only around the assignment below, so that this change is marked
            // as coming from undo or redo and not from the user.
            container.InUndoRedo = true;
            // формируем новый мементо
            IMemento<List<object>> saveData = new HorizontalScrollMemento
                (_graphicsElemIndex, currentValue);

            // меняем положение горизонтального скролла
            container.HorizontalScroll.Value = _value;
            container.InUndoRedo = false;
            return saveData;
        }
    }
}
