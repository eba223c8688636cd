/*
 * Holds one alarm row's Hi flag and its row index; Restore puts the flag back on that row and
 * returns a memento of the old flag.
 */
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor.Mementos.Hi {
    class HiMemento : AlarmsMemento {
        private int index_;
        private bool high_;

        public HiMemento(int index, bool high) {
            index_ = index;
            high_ = high;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList container) {
            VirtualizingCollection<AlarmItemWrapper> collection = (VirtualizingCollection<AlarmItemWrapper>)container[0];
            AlarmItemWrapper item = collection[index_].Data;

            item.InUndoRedo = true;
            // Snapshot before the write; with high_ false and Hi true, the row becomes false and h
            // stores true.
            HiMemento h = new HiMemento(index_, item.Hi);
            item.Hi = high_;
            item.InUndoRedo = false;
            return h;
        }
    }
}
