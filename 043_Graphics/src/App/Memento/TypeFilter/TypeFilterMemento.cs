/*
 * Saves and restores an alarm object's type filter, held as a GAlarmFilterType. Restore resolves
 * the alarm by list index and, for a grouping, by child name. It puts a Clone of the current
 * filter into a new memento for the same target, then copies four flags from the stored filter
 * onto the live one and returns the new memento.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace App.Memento.TypeFilter
{
    class TypeFilterMemento : GraphicsMemento
    {
        int documentPosition;

        /// <summary>
        /// Restore reads only IsVisible, ShowAcked, ShowActivated and ShowNormalized from this
        /// object.
        /// </summary>
        private GAlarmFilterType oldFilterType;
        private string childName;

        public TypeFilterMemento(int docPos, GAlarmFilterType oldTypeFilter)
        {
            this.documentPosition = docPos;
            this.oldFilterType = oldTypeFilter;
        }

        public TypeFilterMemento(int docPos, string childName, GAlarmFilterType oldTypeFilter)
        {
            this.documentPosition = docPos;
            this.oldFilterType = oldTypeFilter;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> toRestore)
        {
            IGraphicObject gObj = ((IGraphicObject)toRestore[this.documentPosition]);

            if(gObj is GGrouping && !string.IsNullOrEmpty(childName))
                gObj = (gObj as GGrouping).FindChildByName(childName) as IGraphicObject;

            // Throws InvalidCastException if the resolved object is not a GAlarm; a failed child
            // lookup leaves alarm null, and the first access to it throws.
            GAlarm alarm = (GAlarm)gObj;

            TypeFilterMemento obj;
            // Clone is called before any flag changes, so the snapshot comes from the filter's
            // current state.
            if (string.IsNullOrEmpty(childName))
                obj = new TypeFilterMemento(this.documentPosition, (alarm.AlarmConfiguration.TypeFilter.Clone()) as GAlarmFilterType);
            else
                obj = new TypeFilterMemento(this.documentPosition, childName, (alarm.AlarmConfiguration.TypeFilter.Clone()) as GAlarmFilterType);
            
            // The live filter object stays in place and its flags are set one by one, rather than
            // being replaced by the stored instance.
            alarm.AlarmConfiguration.TypeFilter.InUndoRedo = true;
            alarm.AlarmConfiguration.TypeFilter.IsVisible = this.oldFilterType.IsVisible;
            alarm.AlarmConfiguration.TypeFilter.ShowAcked = this.oldFilterType.ShowAcked;
            alarm.AlarmConfiguration.TypeFilter.ShowActivated = this.oldFilterType.ShowActivated;
            alarm.AlarmConfiguration.TypeFilter.ShowNormalized = this.oldFilterType.ShowNormalized;
            alarm.AlarmConfiguration.TypeFilter.InUndoRedo = false;

            return obj;
        }
    }
}
