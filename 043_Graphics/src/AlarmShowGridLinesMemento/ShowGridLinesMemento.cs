/*
 * Sets an alarm's show-grid-lines flag to a stored bool and returns a memento holding the flag it
 * replaced, so applying that memento turns the setting back. The target is found by list index, or
 * by child name within a grouping.
 */
using System;
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace AlarmShowGridLinesMemento
{
    class ShowGridLinesMemento : GraphicsMemento
    {
        /// <summary>
        /// A bool copy, so later changes to the property never affect the value saved here.
        /// </summary>
        private bool m_NewValue;
        private int m_Index;
        private string m_GroupName;

        public ShowGridLinesMemento(int index, bool value)
        {
            m_Index = index;
            m_NewValue = value;
        }

        public ShowGridLinesMemento(int index, string groupName, bool value)
        {
            m_Index = index;
            m_GroupName = groupName;
            m_NewValue = value;
        }

        public override IMemento<List<object>> Restore(List<object> graphics)
        {
            IGraphicObject IGrcObject = (IGraphicObject)graphics[m_Index];

            if ((IGrcObject is GGrouping) && (!String.IsNullOrEmpty(m_GroupName)))
                IGrcObject = ((GGrouping)IGrcObject).FindChildByName(m_GroupName);

            // Read before the write below; since bool is a value type, oldValue keeps the prior
            // setting.
            bool oldValue = ((GAlarm)IGrcObject).ShowGridLines.Value;
            IMemento<List<object>> oldMemento;

            if (String.IsNullOrEmpty(m_GroupName))
                oldMemento = new ShowGridLinesMemento(m_Index, oldValue);
            else
                oldMemento = new ShowGridLinesMemento(m_Index, m_GroupName, oldValue);

            ((GAlarm)IGrcObject).ShowGridLines.InUndoRedo = true;
            ((GAlarm)IGrcObject).ShowGridLines.Value = m_NewValue;
            ((GAlarm)IGrcObject).ShowGridLines.InUndoRedo = false;

            return oldMemento;
        }
    }
}
