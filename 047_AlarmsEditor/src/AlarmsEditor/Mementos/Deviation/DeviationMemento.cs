/*
 * Records one alarm row's Deviation flag by row index; Restore writes the flag back and returns a
 * memento holding the flag it replaced, so applying the pair in turn returns the row to where it
 * began.
 */
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace AlarmsEditor.Mementos.Deviation {
    class DeviationMemento : AlarmsMemento {
        private int index_;
        private bool deviation_;
        
        public DeviationMemento(int index, bool deviation){
            index_ = index;
            deviation_ = deviation;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList container) {
            // container[0] must hold the row collection, or this cast throws.
            VirtualizingCollection<AlarmItemWrapper> collection = (VirtualizingCollection<AlarmItemWrapper>)container[0];
            AlarmItemWrapper item = collection[index_].Data;

            item.InUndoRedo = true;
            DeviationMemento h = new DeviationMemento(index_, item.Deviation);
            item.Deviation = deviation_;
            item.InUndoRedo = false;
            return h;
        }
    }
}
