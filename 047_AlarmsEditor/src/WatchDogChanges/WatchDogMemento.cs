/*
 * Restores one alarm's WatchDog flag from a saved value and hands back a memento of the
 * overwritten value; restoring that memento puts the flag back again.
 */
#nullable disable 
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using Memento;
using WPFHelpers.DataVirtualization;

namespace WatchDogChanges
{
    class WatchDogMemento : AlarmsMemento
    {
        #region Attributes
        private bool attrOldValue;
        private int attrAlarmItemIndex;
        #endregion
        #region Public Constructor
        public WatchDogMemento(int alarmItemIndex, bool oldValue)
        {
            attrOldValue = oldValue;
            attrAlarmItemIndex = alarmItemIndex;
        }
        #endregion

        #region restore
        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            var virtualizingCollection = states[0] as VirtualizingCollection<AlarmItemWrapper>;
            // The index was recorded when the memento was created and is looked up again in the
            // collection found first in states.
            var alarm = virtualizingCollection[attrAlarmItemIndex];
            var alarmItemWrapper = alarm.Data;
            alarmItemWrapper.InUndoRedo = true;
            // Reading WatchDog before the assignment lets the new memento keep the value being
            // replaced, such as true when restoring false.
            var watchDogMemento = new WatchDogMemento(attrAlarmItemIndex, alarmItemWrapper.WatchDog);
            alarmItemWrapper.WatchDog = attrOldValue;
            alarmItemWrapper.InUndoRedo = false;

            return watchDogMemento;
        }
        #endregion
    }
}
