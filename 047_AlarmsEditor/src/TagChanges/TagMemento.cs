/*
 * Snapshots a whole alarm row under a row index: its tag, ten flags, Days and the item's tag
 * description; Restore writes the snapshot back and returns a snapshot of the row as it stood
 * before the write. A memento whose tag is null does less: restoring it only sets Tag to an empty
 * string and leaves the flags, Days and description as they are.
 */
using System.Collections;
using AlarmsEditor.Controls;
using AlarmsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace TagChanges {
    class TagMemento : AlarmsMemento {
        private int index_;
        /// <summary>
        /// Kept as object though the constructor only takes strings; Restore casts it back to
        /// string.
        /// </summary>
        private object tag_;
        private bool high_;
        private bool highHigh_;
        private bool low_;
        private bool lowLow_;
        private bool deviation_;
        private bool freeze_;
        private bool watchDog_;
        private bool true_;
        private bool false_;
        private bool neverDeleteHistory_;
        private int days_;
        private object tagDescription_;

        public TagMemento(int index, string tag, bool hi, bool hiHi, bool lo, bool loLo, bool deviation, bool freeze, bool watchDog, bool isTrue, bool isFalse, bool neverDeleteHistory, int days, string tagDescription) {
            index_ = index;
            tag_ = tag;
            high_ = hi;
            highHigh_ = hiHi;
            low_ = lo;
            lowLow_ = loLo;
            deviation_ = deviation;
            freeze_ = freeze;
            watchDog_ = watchDog;
            true_ = isTrue;
            false_ = isFalse;
            neverDeleteHistory_ = neverDeleteHistory;
            days_ = days;
            tagDescription_ = tagDescription;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList container) {
            AlarmItemWrapper item = ((VirtualizingCollection<AlarmItemWrapper>)container[0])[index_].Data;
            item.InUndoRedo = true;
            // Captured before any write; if item.Tag is null at this point, restoring h later
            // takes the else branch and only sets Tag to an empty string.
            TagMemento h = new TagMemento(index_, item.Tag, item.Hi, item.HiHi, item.Lo, item.LoLo, item.Deviation, item.Freeze, item.WatchDog, item.True, item.False, item.NeverDeleteHistory, item.Days, item.Item.TagDescription);
            // Example: a memento for row 5 with tag A and Days 10, restored over a row showing tag
            // B and Days 3, sets the row to A and 10 and returns a memento holding B and 3.
            if (tag_ != null) {
                item.Tag = (string)tag_;
                item.Hi = high_;
                item.HiHi = highHigh_;
                item.Lo = low_;
                item.LoLo = lowLow_;
                item.Deviation = deviation_;
                item.Freeze = freeze_;
                item.WatchDog = watchDog_;
                item.True = true_;
                item.False = false_;
                item.NeverDeleteHistory = neverDeleteHistory_;
                item.Days = days_;
              item.Item.TagDescription = (string) tagDescription_;
            }
            else {

                item.Tag = "";
            }

            item.InUndoRedo = false;
            return h;
        }
    }
}
