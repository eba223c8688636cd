/*
 * Records one alarm row's Days value by row index; Restore writes it back and returns a memento of
 * the value it overwrote, so the two can be swapped back and forth.
 */
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor.Mementos.Days {
    class DaysMemento : AlarmsMemento {
        private int index_;
        private int days_;

        public DaysMemento(int index, int days) {
            index_ = index;
            days_ = days;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList container) {
            VirtualizingCollection<AlarmItemWrapper> collection = (VirtualizingCollection<AlarmItemWrapper>)container[0];
            AlarmItemWrapper item = collection[index_].Data;

            item.InUndoRedo = true;
            // Taken before the write: restoring (3, 7) over a current value of 30 sets the row's
            // Days to 7 and returns (3, 30).
            DaysMemento h = new DaysMemento(index_, item.Days);
            item.Days = days_;
            item.InUndoRedo = false;
            return h;
        }
    }
}
