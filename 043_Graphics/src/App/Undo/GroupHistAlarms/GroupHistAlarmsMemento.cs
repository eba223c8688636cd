/*
 * Swaps an alarm's GroupHistAlarms flag between its current value and the one held here. Restore
 * finds the alarm at objectIndex, descending into a grouping by child name when one was recorded.
 * It clones the current flag into a new memento of the same kind, then applies the stored value
 * with InUndoRedo raised, so calling Restore on the returned memento flips the flag back.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace App.Undo.GroupHistAlarms
{
    class GroupHistAlarmsMemento : GraphicsMemento
    {
        private int objectIndex;
        private object value;
        private object childName;

        public GroupHistAlarmsMemento(int index, GPropBool value)
        {

            this.objectIndex = index;
            this.value = value;
        }

        public GroupHistAlarmsMemento(int index, string childName, GPropBool value)
        {

            this.objectIndex = index;
            this.childName = childName;
            this.value = value;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            // The list indexer throws ArgumentOutOfRangeException when objectIndex falls outside
            // the list, so the index must still point at the same object as when the memento was
            // made.
            IGraphicObject obj = (IGraphicObject)objects[objectIndex];

            if (obj is GGrouping && !string.IsNullOrEmpty((string)childName))
                obj = ((GGrouping)obj).FindChildByName((string)childName);

            var format = ((GAlarm)obj).AlarmConfiguration.GroupHistAlarms;
            IMemento<List<object>> state;

            if (!string.IsNullOrEmpty((string)childName))

                state = new GroupHistAlarmsMemento(objectIndex, (string)childName, format.Clone() as GPropBool);
            else
                state = new GroupHistAlarmsMemento(objectIndex, format.Clone() as GPropBool);

            format.InUndoRedo = true;
            format.SetValue(value, "");
            format.InUndoRedo = false;

            return state;
        }
    }
}
