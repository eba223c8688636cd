/*
 * Replaces an alarm's returned-unacknowledged brush with the brush captured at construction and
 * returns the inverse memento. Each Restore both applies a change and yields its opposite, so
 * repeated calls alternate between the two brushes.
 */
using System;
using System.Collections.Generic;
using Memento;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

namespace AlarmReturnedUnackBrushMemento
{
    class ReturnedUnackBrushMemento : GraphicsMemento
    {
        private int m_Index;
        private object m_NewValue;
        private string m_GroupName;

        public ReturnedUnackBrushMemento(int index, GPropBrush value)
        {
            m_Index = index;
            m_NewValue = value;
        }

        public ReturnedUnackBrushMemento(int index, string groupName, GPropBrush value)
        {
            m_Index = index;
            m_GroupName = groupName;
            m_NewValue = value;
        }

        public override IMemento<List<object>> Restore(List<object> graphics)
        {
            // Throws if m_Index is outside the list; the element must implement IGraphicObject.
            IGraphicObject IGrcObject = (IGraphicObject)graphics[m_Index];

            if ((IGrcObject is GGrouping) && (!String.IsNullOrEmpty(m_GroupName)))
                IGrcObject = ((GGrouping)IGrcObject).FindChildByName(m_GroupName);

            // The cast to GAlarm assumes the resolved object, possibly a grouping's named child,
            // is an alarm.
            GPropBrush oldValue = ((GAlarm)IGrcObject).ReturnedUnackBrush;
            IMemento<List<object>> oldMemento;

            // A clone is stored because oldValue itself is changed by SetValue below.
            if (String.IsNullOrEmpty(m_GroupName))
                oldMemento = new ReturnedUnackBrushMemento(m_Index, oldValue.Clone() as GPropBrush);
            else
                oldMemento = new ReturnedUnackBrushMemento(m_Index, m_GroupName, oldValue.Clone() as GPropBrush);

            oldValue.InUndoRedo = true;
            oldValue.SetValue(m_NewValue, "");
            oldValue.InUndoRedo = false;

            return oldMemento;
        }
    }
}
