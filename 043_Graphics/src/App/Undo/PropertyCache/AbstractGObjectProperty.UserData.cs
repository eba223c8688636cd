using Graphics.Mementos;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace App.Undo.PropertyCache
{
    /// <summary>
    /// Свойство изменено
    /// </summary>    
    internal class PropertyCacheMemento : GraphicsMemento
    {                
        int _graphicsElemIndex;
        object _oldValue;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="graphicsElemIndex">                
        /// Индекс графического объекта или индекс графического объекта группы, 
        /// у которого изменено свойство
        /// </param>
        /// <param name="value">Старое значение свойства</param>
        public PropertyCacheMemento(int graphicsElemIndex, GPropCache value)
        {
            _graphicsElemIndex = graphicsElemIndex;
            _oldValue = value;
        }
        
        /// <summary>
        /// Восстановление свойства объекта
        /// </summary>
        /// <param name="saveDataList">Список графических объектов</param>
        /// <returns>Мемонто с текущим значением свойства</returns>
        public override IMemento<List<object>> Restore(List<object> saveDataList)
        {
            GraphicsDocProperty container = (GraphicsDocProperty)saveDataList[_graphicsElemIndex];

            //сохранение текущего свойства
            GPropCache currentValue = container.Cache;
            // The flag is raised on the cache itself, because the cache and not the container
            // receives the new value.
            container.Cache.InUndoRedo = true;

            // The cache is a live object that SetValue changes in place, so it is cloned first;
            // without the clone the returned record would hold the state being restored and undo
            // would do nothing.
            var currentCache = currentValue.Clone() as GPropCache;

            // The whole stored old value is passed, with an empty string as the second argument.
            container.Cache.SetValue(_oldValue, "");
            
            // формируем новый мементо
            IMemento<List<object>> saveData = new PropertyCacheMemento(
                _graphicsElemIndex, currentCache);
            // The flag is lowered only after the returned record is built, so the whole restore
            // counts as one undo or redo step.
            container.Cache.InUndoRedo = false;
            
            return saveData;
        }
    }
}
