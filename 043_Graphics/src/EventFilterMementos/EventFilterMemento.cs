/*
 * Saves and restores an alarm object's event filter. Restore resolves the alarm by list index and,
 * for a grouping, by child name, and raises InUndoRedo on the live filter. It stores a Clone of
 * that filter in a new memento for the same target and replaces the contents of its EventsFilter
 * collection with the stored one through SetCollection. It then lowers the flag and returns the
 * new memento.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace EventFilterMementos
{
    class EventFilterMemento : GraphicsMemento
    {
        int documentPosition;

        private GAlarmEventFilter oldEventsFilter;
        private string childName;

        public EventFilterMemento(int docPos, GAlarmEventFilter oldTypeFilter)
        {
            this.documentPosition = docPos;
            this.oldEventsFilter = oldTypeFilter;
        }

        public EventFilterMemento(int docPos, string childName, GAlarmEventFilter oldTypeFilter)
        {
            this.documentPosition = docPos;
            this.oldEventsFilter = oldTypeFilter;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> toRestore)
        {
            IGraphicObject gObj = ((IGraphicObject)toRestore[this.documentPosition]);
            
            if(gObj is GGrouping && !string.IsNullOrEmpty(childName))
                gObj = (gObj as GGrouping).FindChildByName(childName) as IGraphicObject;
            
            // Throws InvalidCastException if the resolved object is not a GAlarm; a failed child
            // lookup leaves alarm null, and the next line throws.
            GAlarm alarm = (GAlarm)gObj;

            // InUndoRedo is raised here before the Clone is taken, so the snapshot is made with
            // the flag already on.
            alarm.AlarmConfiguration.EventsFilter.InUndoRedo = true;
            EventFilterMemento obj;
            if (string.IsNullOrEmpty(childName))
                obj = new EventFilterMemento(this.documentPosition,  (alarm.AlarmConfiguration.EventsFilter.Clone()) as GAlarmEventFilter);
            else
                obj = new EventFilterMemento(this.documentPosition, childName, (alarm.AlarmConfiguration.EventsFilter.Clone()) as GAlarmEventFilter);
            // Only the inner EventsFilter collection is restored; the live GAlarmEventFilter
            // object itself stays in place.
            alarm.AlarmConfiguration.EventsFilter.EventsFilter.SetCollection(this.oldEventsFilter.EventsFilter);
            alarm.AlarmConfiguration.EventsFilter.InUndoRedo = false;

            return obj;
        }
    }
}
