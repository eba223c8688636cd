/*
 * Undo and redo record for one alarm row's LoLo flag; Restore reads the row from the collection in
 * container[0], keeps its current flag in a new memento, then writes the stored one.
 */
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor.Mementos.LoLo {
    class LoLoMemento : AlarmsMemento {
        private int index_;
        private bool lowLow_;

        public LoLoMemento(int index, bool lowLow) {
            index_ = index;
            lowLow_ = lowLow;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList container) {
            // index_ is the row's position in that collection, fixed when the memento was made.
            VirtualizingCollection<AlarmItemWrapper> collection = (VirtualizingCollection<AlarmItemWrapper>)container[0];
            AlarmItemWrapper item = collection[index_].Data;

            item.InUndoRedo = true;
            LoLoMemento h = new LoLoMemento(index_, item.LoLo);
            item.LoLo = lowLow_;
            item.InUndoRedo = false;
            return h;
        }
    }
}
