/*
 * Reverts one alarm's True flag to a saved value and returns a memento holding the value it
 * overwrote, so undo and redo can keep swapping mementos.
 */
#nullable disable 
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using Memento;
using WPFHelpers.DataVirtualization;

namespace TrueChanges
{
    class TrueFlagMemento : AlarmsMemento
    {
        #region Attributes
        private bool attrOldValue;
        private int attrAlarmItemIndex;
        #endregion
        #region Public Constructor
        public TrueFlagMemento(int alarmItemIndex, bool oldValue)
        {
            attrOldValue = oldValue;
            attrAlarmItemIndex = alarmItemIndex;
        }
        #endregion

        #region restore
        public override IMemento<ArrayList> Restore(ArrayList states)
        {
            var virtualizingCollection = states[0] as VirtualizingCollection<AlarmItemWrapper>;
            // Relies on the alarm still sitting at the recorded index in the collection passed as
            // the first element of states.
            var alarm = virtualizingCollection[attrAlarmItemIndex];
            var alarmItemWrapper = alarm.Data;
            alarmItemWrapper.InUndoRedo = true;
            var trueFlagMemento = new TrueFlagMemento(attrAlarmItemIndex, alarmItemWrapper.True);
            // The write happens between setting and clearing InUndoRedo, after the current value
            // has been read into the returned memento.
            alarmItemWrapper.True = attrOldValue;
            alarmItemWrapper.InUndoRedo = false;

            return trueFlagMemento;
        }
        #endregion
    }
}
