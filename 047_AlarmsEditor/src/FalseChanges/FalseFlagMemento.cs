/*
 * Undoes a change to one alarm's False flag by writing the saved value back and returning a
 * memento of the value it replaced, which reverses this restore.
 */
#nullable disable 
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using Memento;
using WPFHelpers.DataVirtualization;

namespace FalseChanges
{
    class FalseFlagMemento : AlarmsMemento
    {
        #region Attributes
        private bool attrOldValue;
        private int attrAlarmItemIndex;
        #endregion
        #region Public Constructor
        public FalseFlagMemento(int alarmItemIndex, bool oldValue)
        {
            attrOldValue = oldValue;
            attrAlarmItemIndex = alarmItemIndex;
        }
        #endregion

        #region restore
        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            var virtualizingCollection = states[0] as VirtualizingCollection<AlarmItemWrapper>;
            // The stored index must still point at the same alarm in the collection held as the
            // first element of states.
            var alarm = virtualizingCollection[attrAlarmItemIndex];
            var alarmItemWrapper = alarm.Data;
            alarmItemWrapper.InUndoRedo = true;
            // Captured before the write, so if the saved value is false and the current value is
            // true, the returned memento holds true.
            var falseFlagMemento = new FalseFlagMemento(attrAlarmItemIndex, alarmItemWrapper.False);
            alarmItemWrapper.False = attrOldValue;
            alarmItemWrapper.InUndoRedo = false;

            return falseFlagMemento;
        }
        #endregion
    }
}
