using System.Collections.Generic;
using Graphics;
using Graphics.Mementos;
using Memento;

namespace App.Undo.GridSize
{
    /// <summary>
    /// Размер сетки 
    /// </summary>
    internal class GridSizeMemento : GraphicsMemento
    {
        int _value;
        int _graphicsElemIndex;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="graphicsElemIndex">                
        /// Индекс объекта, у которого изменен размер сетки
        /// </param>
        /// <param name="value">Старая размер сетки</param>
        public GridSizeMemento(int graphicsElemIndex, int value)
        {
            _graphicsElemIndex = graphicsElemIndex;
            _value = value;
        }

        /// <summary>
        /// Восстановление размера сетки у объекта
        /// </summary>
        /// <param name="saveDataList">Список всех объектов</param>
        /// <returns>Мемонто с текущим размером сетки</returns>
        public override IMemento<List<object>> Restore(List<object> saveDataList)
        {
            // укладываем объект из списка в свойство
            GDocument container = (GDocument)saveDataList[_graphicsElemIndex];

            // сохранение текущей размер сетки
            int currentValue = container.GridSize;
            // The flag marks the grid size change below as coming from undo or redo; it is lowered
            // again straight after the assignment.
            container.InUndoRedo = true;
            // формируем новый мементо
            IMemento<List<object>> saveData = new GridSizeMemento(_graphicsElemIndex, currentValue);

            // меняем текущей размер сетки
            container.GridSize = _value;
            container.InUndoRedo = false;

            return saveData;
        }
    }
}
