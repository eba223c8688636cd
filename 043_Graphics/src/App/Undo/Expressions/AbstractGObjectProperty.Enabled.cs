using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System;
using System.Collections.Generic;

namespace App.Undo.Expressions
{    
    /// <summary>
    /// Свойство 'IsEnabled' находится в режиме редактирования: 
    /// сохранение старого и нового значения
    /// </summary>    
    internal class ExpressionsMemento : GraphicsMemento
    {
        /// <summary>
        /// Старое выражение свойства 'IsEnabled'
        /// </summary>
        private object _isEnabledExpressionOld;

        /// <summary>
        /// Формирует текст старой всплывающей подсказки 
        /// </summary>
        private object _tooltipOld;

        /// <summary>
        /// Старое выражение свойства 'IsVisible'
        /// </summary>
        private object _isVisibleOld;

        /// <summary>
        /// Индекс графического объекта или индекса графического объекта группы, 
        /// у которого изменено свойство
        /// </summary>
        private int _graphicsElemIndex;

        /// <summary>
        /// Имя индекса графического объекта или индекса графического объекта группы 
        /// </summary>
        private object _valueLabelMember;
        
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="graphicsElemIndex">                
        /// Индекс графического объекта или индекса графического объекта группы, 
        /// у которого изменено свойство
        /// </param>
        /// <param name="isEnabledExpressionValue">
        /// Старое значение formula
        /// </param>
        /// <param name="isVisibleOldValue">
        /// Старое значение isVisible
        /// </param>
        public ExpressionsMemento(int graphicsElemIndex, string isEnabledExpressionValue,
            string isVisibleOldValue, string tooltipOldValue)
        {
            _graphicsElemIndex = graphicsElemIndex;
            _isEnabledExpressionOld = isEnabledExpressionValue;
            _isVisibleOld = isVisibleOldValue;
            _tooltipOld = tooltipOldValue;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="graphicsElemIndex">                
        /// Индекс графического объекта или индекса графического объекта группы, 
        /// у которого изменено свойство
        /// </param>
        /// <param name="_valueLabelMember">
        /// Имя индекса графического объекта или индекса графического объекта группы
        /// </param>
        /// <param name="isEnabledOldValue">
        /// Старое значение formula
        /// </param>
        /// <param name="isVisibleOldValue">
        /// Старое значение isVisible
        /// </param>
        public ExpressionsMemento(int graphicsElemIndex, string _valueLabelMember, 
            string isEnabledOldValue, string isVisibleOldValue, string tooltipOldValue)
        {
            _graphicsElemIndex = graphicsElemIndex;
            this._valueLabelMember = _valueLabelMember;
            _isEnabledExpressionOld = isEnabledOldValue;
            _isVisibleOld = isVisibleOldValue;
            _tooltipOld = tooltipOldValue;
        }

        /// <summary>
        /// Восстановление свойства 'IsEnabled'
        /// </summary>
        /// <param name="saveDataList">Список графических объектов</param>
        /// <returns>Мемонто с текущим значением свойства 'IsEnabled'</returns>
        public override IMemento<List<object>> Restore(List<object> saveDataList)
        {
            // Undo record for the enable, visibility and tooltip expressions of one object; all
            // three are always restored together.
            AbstractGObject graphicsElem = (AbstractGObject)saveDataList[_graphicsElemIndex];
            // For a group, a non-empty stored name picks out the child with that name, so one
            // group index can serve records for any of its children.
            if (graphicsElem is GGrouping && !string.IsNullOrEmpty((string)_valueLabelMember))
            {
                graphicsElem =
                    (AbstractGObject)((GGrouping)graphicsElem).FindChildByName((string)_valueLabelMember);
            }

            //сохранение текущих значений свойств
            string expressionValue = graphicsElem.IsEnabled.Expression;
            string isVisibleValue = graphicsElem.IsVisible.Expression;
            string tooltipValue = graphicsElem.Tooltip.Expression;


            // формируем новое мементо
            IMemento<List<object>> saveData;
            // The child name is carried into the returned record, so redo reaches the same child
            // inside the group.
            if (string.IsNullOrEmpty((string)_valueLabelMember))
                saveData = new ExpressionsMemento(
                    _graphicsElemIndex, expressionValue, isVisibleValue, tooltipValue);
            else
                saveData = new ExpressionsMemento(
                    _graphicsElemIndex, (string)_valueLabelMember, expressionValue, isVisibleValue, tooltipValue);

            // меняем значения свойств
            graphicsElem.IsEnabled.InUndoRedo = true;
            graphicsElem.IsVisible.InUndoRedo = true;
            graphicsElem.Tooltip.InUndoRedo = true;
            
            // "true" and "false" in any letter case become combo box choices 0 and 1, and any
            // other text is stored as a formula. The stored expression must not be null, because
            // ToUpper is called on it.
            if (((string)_isEnabledExpressionOld).ToUpper() == "TRUE")
                graphicsElem.IsEnabled.IndexComboBox = 0;
            else if(((string)_isEnabledExpressionOld).ToUpper() == "FALSE")
                graphicsElem.IsEnabled.IndexComboBox = 1;
            else
                graphicsElem.IsEnabled.Text = (string)_isEnabledExpressionOld;
            
            // The visibility expression follows the same rule: "TRUE" gives 0, "FALSE" gives 1,
            // any other text is set as a formula.
            if (((string)_isVisibleOld).ToUpper() == "TRUE")
                graphicsElem.IsVisible.IndexComboBox = 0;
            else if (((string)_isVisibleOld).ToUpper() == "FALSE")
                graphicsElem.IsVisible.IndexComboBox = 1;
            else
                graphicsElem.IsVisible.Text = (string)_isVisibleOld;               
            
            // The tooltip has no fixed choices, so its expression is written back as it stands.
            graphicsElem.Tooltip.Expression = (string)_tooltipOld;
            
            // The flags are lowered only after all three values are set, so the three changes
            // count as one undo or redo step.
            graphicsElem.IsEnabled.InUndoRedo = false;
            graphicsElem.IsVisible.InUndoRedo = false;
            graphicsElem.Tooltip.InUndoRedo = false;

            return saveData;
        }
    }
}
