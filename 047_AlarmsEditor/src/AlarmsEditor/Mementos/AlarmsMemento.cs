/*
 * Undo and redo steps for the alarms editor, kept as mementos. Each Restore applies its saved
 * change to the ArrayList target and returns a new memento that reverses that change, so restoring
 * the returned memento undoes the call. The alarm mementos read the alarm collection from
 * target[0]. Remove and insert mementos produce each other, and undoing an append removes the last
 * item and yields an insert. The combo mementos use their index to pick a ComboBox from target and
 * return a memento holding its previous SelectedIndex. The property memento swaps a stored tag and
 * set of alarm flags with the alarm's current ones.
 */
using Memento;
using System.Collections;
using System.Windows;
using System.Windows.Threading;
using AlarmsEditor.Controls;
using System.Windows.Controls;
using WPFHelpers.DataVirtualization;
using AlarmsEditor.Mementos;
using AlarmsEditor.UndoRemoveAlarm;
using AlarmsEditor.UndoInsertAlarm;
using AlarmsEditor.UndoComboIndex;

namespace AlarmsEditor.Mementos
{
    public abstract class AlarmsMemento : IMemento<ArrayList>
    {
        
        /// <summary>
        /// Applies the saved state to target and returns a memento that holds the state it
        /// replaced.
        /// </summary>
        public abstract IMemento<ArrayList> Restore(ArrayList target);
    }
}

namespace AlarmsEditor.UndoRemoveAlarm
{
    class RemoveAlarmMemento : AlarmsMemento
    {
        int index;

        public RemoveAlarmMemento(int index)
        {
            this.index = index;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            VirtualizingCollection<AlarmItemWrapper> list = target[0] as VirtualizingCollection<AlarmItemWrapper>;

            // The item is read before it is removed, so the returned insert memento can put the
            // same object back at the same index.
            object item = list[index];
            IMemento<ArrayList> memento = new InsertAlarmMemento(index, item);

            list.RemoveAt(index);
            return memento;
        }
    }
}

namespace AlarmsEditor.UndoInsertAlarm
{
    class InsertAlarmMemento : AlarmsMemento
    {
        object alarmItem;
        int index;

        public InsertAlarmMemento(int index, object alarmItem)
        {
            this.index = index;
            this.alarmItem = alarmItem;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            VirtualizingCollection<AlarmItemWrapper> list = target[0] as VirtualizingCollection<AlarmItemWrapper>;

            IMemento<ArrayList> memento = new RemoveAlarmMemento(this.index);

            // The returned remove memento needs only the index, because the item is read from the
            // list again when that memento runs.
            list.Insert(this.index, alarmItem as DataWrapper<AlarmItemWrapper>);
            return memento;
        }
    }
}

namespace AlarmsEditor.UndoAppendAlarm
{
    class AppendAlarmMemento : AlarmsMemento
    {
        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            VirtualizingCollection<AlarmItemWrapper> list = target[0] as VirtualizingCollection<AlarmItemWrapper>;

            // Example: with 5 items, last_index is 4. list[4] is removed and InsertAlarmMemento(4,
            // item) is returned, and restoring that memento adds the item back at the end.
            int last_index = list.Count - 1;

            IMemento<ArrayList> memento = new InsertAlarmMemento(last_index, list[last_index]);
            list.RemoveAt(last_index);
            return memento;
        }
    }
}

namespace AlarmsEditor.UndoComboSelection
{
    class ComboSelectionMemento : AlarmsMemento
    {
        object tag;
        int index;

        public ComboSelectionMemento(int index, string tag)
        {
            this.index = index;
            this.tag = tag;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            // Here index picks a ComboBox out of target, not an alarm row.
            ComboBox comboBox = target[index] as ComboBox;

            // The previous selection is kept as an index rather than a tag, so undoing this step
            // goes through ComboIndexMemento.
            IMemento<ArrayList> memento = new ComboIndexMemento(index, comboBox.SelectedIndex);

            comboBox.SelectedItem = this.tag;
            // An empty tag clears the selection instead of selecting an item.
            if ((string)this.tag == string.Empty)
                comboBox.SelectedItem = null;

            comboBox.Focus();
            return memento;
        }
    }
}

namespace AlarmsEditor.UndoComboIndex
{
    class ComboIndexMemento : AlarmsMemento
    {
        int selected_index, index;

        public ComboIndexMemento(int index, int selected_index)
        {
            this.selected_index = selected_index;
            this.index = index;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            ComboBox comboBox = target[this.index] as ComboBox;
            // The current index goes into the returned memento before the stored index is applied,
            // so repeated restores switch back and forth between the two selections.
            IMemento<ArrayList> memento = new ComboIndexMemento(this.index, comboBox.SelectedIndex);
            comboBox.SelectedIndex = selected_index;
            return memento;
        }
    }
}

namespace AlarmChanges
{
    class AlarmPropertiesMemento : AlarmsMemento
    {
        object tag = "";
        bool isHh, isHi, isLo, isLl, deviation, freeze, wd, isTrue, isFalse;
        int index;

        public AlarmPropertiesMemento(int index, string tag, bool isHi, bool isHh, bool isLo, bool isLl, bool deviation, bool freeze, bool wd, bool isTrue, bool isFalse)
        {
            this.index = index;
            this.tag = tag;
            this.isHh = isHh;
            this.isHi = isHi;
            this.isLo = isLo;
            this.isLl = isLl;
            this.deviation = deviation;
            this.freeze = freeze;
            this.wd = wd;
            this.isTrue = isTrue;
            this.isFalse = isFalse;

        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {

            AlarmItemWrapper alarm_wrapper = (target[0] as VirtualizingCollection<AlarmItemWrapper>)[index].Data;

            // InUndoRedo stays true for every property write below and is reset before returning.
            alarm_wrapper.InUndoRedo = true;

            // Snapshot of the current values, taken before any are overwritten. The arguments
            // follow the constructor's order, with Hi before HiHi.
            IMemento<ArrayList> memento = new AlarmPropertiesMemento(index, alarm_wrapper.Tag, alarm_wrapper.Hi, alarm_wrapper.HiHi, alarm_wrapper.Lo, alarm_wrapper.LoLo,
                alarm_wrapper.Deviation, alarm_wrapper.Freeze, alarm_wrapper.WatchDog, alarm_wrapper.True, alarm_wrapper.False);

            // With a null tag, only Tag is reset to an empty string, and the flags keep their
            // current values.
            if (this.tag != null)
            {
                alarm_wrapper.Tag = (string)this.tag;
                alarm_wrapper.Hi = isHi;
                alarm_wrapper.HiHi = isHh;
                alarm_wrapper.Lo = isLo;
                alarm_wrapper.LoLo = isLl;
                alarm_wrapper.Deviation = deviation;
                alarm_wrapper.Freeze = freeze;
                alarm_wrapper.WatchDog = wd;
                alarm_wrapper.True = isTrue;
                alarm_wrapper.False = isFalse;
            }
            else
            {
                alarm_wrapper.Tag = ""; 
            }

            alarm_wrapper.InUndoRedo = false;
            return memento;
        }
    }
}
