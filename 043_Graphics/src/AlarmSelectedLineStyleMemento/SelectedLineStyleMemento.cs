/*
 * Sets an alarm's SelectedLineStyle, a GPropBrush property, to the stored brush and returns a
 * memento with the brush it overwrote. Restore resolves the alarm by index and optional group
 * child name, then saves before it writes.
 */
using System;
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace AlarmSelectedLineStyleMemento
{
    class SelectedLineStyleMemento : GraphicsMemento
    {
        private int m_Index;
        private object m_NewValue;
        /// <summary>
        /// Null unless the three-argument constructor was used; the returned memento copies it
        /// unchanged.
        /// </summary>
        private string m_GroupName;

        public SelectedLineStyleMemento(int index, GPropBrush value)
        {
            m_Index = index;
            m_NewValue = value;
        }

        public SelectedLineStyleMemento(int index, string groupName, GPropBrush value)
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

            GPropBrush oldValue = ((GAlarm)IGrcObject).SelectedLineStyle;
            IMemento<List<object>> oldMemento;

            // Clone before SetValue: without it, the undo memento would share the instance that
            // SetValue is then called on.
            if (String.IsNullOrEmpty(m_GroupName))
                oldMemento = new SelectedLineStyleMemento(m_Index, oldValue.Clone() as GPropBrush);
            else
                oldMemento = new SelectedLineStyleMemento(m_Index, m_GroupName, oldValue.Clone() as GPropBrush);

            oldValue.InUndoRedo = true;
            oldValue.SetValue(m_NewValue, "");
            oldValue.InUndoRedo = false;

            return oldMemento;
        }
    }
}
