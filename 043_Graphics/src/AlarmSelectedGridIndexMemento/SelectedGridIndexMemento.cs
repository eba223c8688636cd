/*
 * Sets the selected-grid-index expression of an alarm to a stored string and returns a memento
 * carrying the expression it replaced. The saved and applied value is the property's Expression
 * string, not the property object.
 */
using System;
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace AlarmSelectedGridIndexMemento
{
    class SelectedGridIndexMemento : GraphicsMemento
    {
        /// <summary>
        /// Always a string from either constructor; Restore casts it back to string when writing
        /// Expression.
        /// </summary>
        private object m_NewValue;
        private int m_Index;
        private string m_GroupName;

        public SelectedGridIndexMemento(int index, string value)
        {
            m_Index = index;
            m_NewValue = value;
        }

        public SelectedGridIndexMemento(int index, string groupName, string value)
        {
            m_Index = index;
            m_GroupName = groupName;
            m_NewValue = value;
        }

        public override IMemento<List<object>> Restore(List<object> graphics)
        {
            IGraphicObject IGrcObject = (IGraphicObject)graphics[m_Index];

            // Only a grouping with a non-empty group name is searched by child name.
            if ((IGrcObject is GGrouping) && (!String.IsNullOrEmpty(m_GroupName)))
                IGrcObject = ((GGrouping)IGrcObject).FindChildByName(m_GroupName);

            // No clone is needed: strings are immutable, so assigning a new Expression cannot
            // alter the saved text.
            string oldValue = ((GAlarm)IGrcObject).SelectedGridIndex.Expression;
            IMemento<List<object>> oldMemento;

            if (String.IsNullOrEmpty(m_GroupName))
                oldMemento = new SelectedGridIndexMemento(m_Index, oldValue);
            else
                oldMemento = new SelectedGridIndexMemento(m_Index, m_GroupName, oldValue);

            ((GAlarm)IGrcObject).SelectedGridIndex.InUndoRedo = true;
            ((GAlarm)IGrcObject).SelectedGridIndex.Expression = (string)m_NewValue;
            ((GAlarm)IGrcObject).SelectedGridIndex.InUndoRedo = false;

            return oldMemento;
        }
    }
}
