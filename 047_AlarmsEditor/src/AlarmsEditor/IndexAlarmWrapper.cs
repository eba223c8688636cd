/*
 * Pairs an integer index with an AlarmItemWrapper so the two travel together, and any constructor
 * can leave one of them unset; equality looks only at the wrapper, never at the index.
 */
using System;
using System.Windows.Controls;
using System.Windows.Ink;

using Editors;
using AlarmsEditor.Controls;

namespace AlarmsEditor {
    public class IndexAlarmWrapper {
        private int mIndex;
        private AlarmItemWrapper wpfWrapper;

        public int Index {
            get => mIndex;
            set => mIndex = value;
        }

        public AlarmItemWrapper Wrapper { get => wpfWrapper; set => wpfWrapper = value; }

        public IndexAlarmWrapper(int nIndex) {
            Wrapper = null;
            Index = nIndex;
        }

        /// <summary>
        /// When built from a wrapper alone, Index is set to -1 instead of a real index.
        /// </summary>
        public IndexAlarmWrapper(AlarmItemWrapper oWrapper) {
            Wrapper = oWrapper;
            Index = -1;
        }

        public IndexAlarmWrapper(int nIndex, AlarmItemWrapper oWrapper) {
            Wrapper = oWrapper;
            Index = nIndex;
        }

        /// <summary>
        /// Two instances are equal when their Wrapper values compare equal with ==, whatever their
        /// Index, so two index-only instances with null Wrapper are equal.
        /// </summary>
        public override bool Equals(object obj) {
            IndexAlarmWrapper oWrapper = obj as IndexAlarmWrapper;

            if (oWrapper == null) {
                return false;
            }

            return oWrapper.Wrapper == Wrapper;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
