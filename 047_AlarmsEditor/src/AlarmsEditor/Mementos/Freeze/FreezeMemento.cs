/*
 * Keeps one alarm row's Freeze flag with the row's index so an edit can be undone or redone;
 * Restore swaps the stored flag with the row's current one.
 */
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor.Mementos.Freeze {
    class FreezeMemento : AlarmsMemento {
        private int index_;
        private bool freeze_;

        public FreezeMemento(int index, bool freeze) {
            index_ = index;
            freeze_ = freeze;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList container) {
            VirtualizingCollection<AlarmItemWrapper> collection = (VirtualizingCollection<AlarmItemWrapper>)container[0];
            AlarmItemWrapper item = collection[index_].Data;

            // The flag stays raised only for the single write below and is lowered before
            // returning.
            item.InUndoRedo = true;
            FreezeMemento h = new FreezeMemento(index_, item.Freeze);
            item.Freeze = freeze_;
            item.InUndoRedo = false;
            return h;
        }
    }
}
