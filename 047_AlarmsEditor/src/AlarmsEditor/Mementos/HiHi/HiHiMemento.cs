/*
 * Undo and redo step for one alarm row's HiHi flag: the row index picks the wrapper, and Restore
 * exchanges the stored flag with the current one, returning the replaced flag as a new memento.
 */
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor.Mementos.HiHi {
    class HiHiMemento : AlarmsMemento {
        private int index_;
        private bool highHigh_;

        public HiHiMemento(int index, bool highHigh) {
            index_ = index;
            highHigh_ = highHigh;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList container) {
            VirtualizingCollection<AlarmItemWrapper> collection = (VirtualizingCollection<AlarmItemWrapper>)container[0];
            AlarmItemWrapper item = collection[index_].Data;

            item.InUndoRedo = true;
            HiHiMemento h = new HiHiMemento(index_, item.HiHi);
            // Written only after h is built, so h holds the old flag rather than this one.
            item.HiHi = highHigh_;
            item.InUndoRedo = false;
            return h;
        }
    }
}
