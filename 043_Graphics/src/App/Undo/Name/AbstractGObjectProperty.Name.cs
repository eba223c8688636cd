using Graphics.Mementos;
using Graphics.Objects;
using Memento;

using System.Collections.Generic;

namespace App.Undo.Name
{
    /// <summary>
    /// Имя изменено
    /// </summary>    
    internal class NameMemento : GraphicsMemento
    {
        /// <summary>
        /// Имя индекса графического объекта или индекса графического объекта группы 
        /// </summary>
        private object _valueLabelMember;

        /// <summary>
        /// Имя старого графического объекта
        /// </summary>
        private object _oldValueLabelMember;

        /// <summary>
        /// Индекс графического объекта или индекса графического объекта группы, 
        /// у которого изменено инициализированное имя
        /// </summary>
        private int _graphicsElemIndex;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="graphicsElemIndex">                
        /// Индекс графического объекта или индекса графического объекта группы, 
        /// у которого изменено инициализированное имя
        /// </param>        
        /// <param name="oldLab">Старое значение графического объекта</param>
        public NameMemento(int graphicsElemIndex, string oldLab)
        {
            _graphicsElemIndex = graphicsElemIndex;
            _oldValueLabelMember = oldLab;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="graphicsElemIndex">                
        /// Индекс графического объекта или индекса графического объекта группы, 
        /// у которого изменено инициализированное имя
        /// </param>
        /// <param name="valueLab">Значение графического объекта</param>
        /// <param name="oldLab">Старое значение графического объекта</param>
        public NameMemento(int graphicsElemIndex, string valueLab, string oldLab)
        {
            _graphicsElemIndex = graphicsElemIndex;
            _valueLabelMember = valueLab;
            _oldValueLabelMember = oldLab;
        }

        /// <summary>
        /// Восстановление инициализированного имени объекта
        /// </summary>
        /// <param name="saveDataList">Список графических объектов</param>
        /// <returns>Мемонто с текущим значением инициализированного имени</returns>
        public override IMemento<List<object>> Restore(List<object> saveDataList)
        {
            IGraphicObject graphicsElem = (IGraphicObject)saveDataList[_graphicsElemIndex];

            string oldText = graphicsElem.Name.Text;
            // The flag marks the text change below as coming from undo or redo and is lowered
            // straight after it.
            graphicsElem.Name.InUndoRedo = true;
            IMemento<List<object>> saveData;
            // A record made with the one-name constructor answers with another of the same form. A
            // record that also carries a second name answers with a three-name record whose names
            // are swapped, e.g. ("A", "B") on a screen showing "C" gives ("B", "C").
            if (string.IsNullOrEmpty((string)_valueLabelMember))
                saveData = new NameMemento(_graphicsElemIndex, graphicsElem.Name.Text);
            else
                saveData = new NameMemento(_graphicsElemIndex, (string)_oldValueLabelMember, graphicsElem.Name.Text);

            // Only the stored old name is written back; the second stored name is only passed on
            // to the returned record.
            graphicsElem.Name.Text = (string)_oldValueLabelMember;
            graphicsElem.Name.InUndoRedo = false;

            return saveData;
        }
    }
}
