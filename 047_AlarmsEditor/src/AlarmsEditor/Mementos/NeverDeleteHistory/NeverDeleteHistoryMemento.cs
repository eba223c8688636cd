/*
 * Holds one alarm row's NeverDeleteHistory flag and row index; Restore swaps that flag with the
 * row's current value and hands back a memento holding the value it replaced, so the pair can be
 * applied back and forth.
 */
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor.Mementos.NeverDeleteHistory {
    class NeverDeleteHistoryMemento : AlarmsMemento {
        private int index_;
        private bool neverDeleteHistory_;
        
        public NeverDeleteHistoryMemento(int index, bool neverDeleteHistory){
            index_ = index;
            neverDeleteHistory_ = neverDeleteHistory;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList container) {
            VirtualizingCollection<AlarmItemWrapper> collection = (VirtualizingCollection<AlarmItemWrapper>)container[0];
            AlarmItemWrapper item = collection[index_].Data;

            item.InUndoRedo = true;
            // Built from the live value first; writing before this would make h store the new flag
            // instead of the old one.
            NeverDeleteHistoryMemento h = new NeverDeleteHistoryMemento(index_, item.NeverDeleteHistory);
            item.NeverDeleteHistory = neverDeleteHistory_;
            item.InUndoRedo = false;
            return h;
        }
    }
}
