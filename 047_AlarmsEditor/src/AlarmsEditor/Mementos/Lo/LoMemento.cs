/*
 * Stores one alarm row's Lo flag with its row index; Restore sets that flag on the row found in
 * container[0] and returns a memento of the flag it overwrote.
 */
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor.Mementos.Lo {
    class LoMemento : AlarmsMemento {
        private int index_;
        private bool low_;

        public LoMemento(int index, bool low) {
            index_ = index;
            low_ = low;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList container) {
            VirtualizingCollection<AlarmItemWrapper> collection = (VirtualizingCollection<AlarmItemWrapper>)container[0];
            AlarmItemWrapper item = collection[index_].Data;

            // InUndoRedo brackets only the Lo write and is reset before the inverse memento is
            // returned.
            item.InUndoRedo = true;
            LoMemento h = new LoMemento(index_, item.Lo);
            item.Lo = low_;
            item.InUndoRedo = false;
            return h;
        }
    }
}
