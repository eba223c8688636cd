/*
 * Turns each edit to an alarm row into an undo memento and marks the open document dirty, and
 * selects a row by alarm id. Each change handler takes the edited wrapper, builds a memento from
 * its row position and the new value of one field, passes it to PushMemento, then sets IsDirty.
 * OnAlarmPropertiesChanged differs: it finds the row by scanning Items for a matching id and
 * captures every field at once. Highlight clears the list selection, then selects and scrolls to
 * the first item with the reference's alarm id.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Editors;
using Kernel.Messages;
using AlarmChanges;
using AlarmsEditor.Mementos.Days;
using AlarmsEditor.Mementos.Hi;
using AlarmsEditor.Mementos.HiHi;
using AlarmsEditor.Mementos.Lo;
using AlarmsEditor.Mementos.Deviation;
using WPFHelpers.DataVirtualization;
using AlarmsEditor.Mementos.LoLo;
using AlarmsEditor.Mementos.Freeze;
using WatchDogChanges;
using AlarmsEditor.Controls;
using TrueChanges;
using FalseChanges;

namespace AlarmsEditor
{
    public partial class AlarmView : IView, ISelectable
    {
        /// <summary>
        /// Stores a reference without selecting anything; assigning the value already held does
        /// nothing.
        /// </summary>
        public EditorReference LateHighlight
        {
            get => editorReference;
            set
            {
                if (editorReference == value) return;
                editorReference = value;
            }
        }

        public void Highlight(EditorReference reference)
        {
            // Clearing first means no row stays selected when no item matches.
            AlarmsListBox.SelectedItem = null;

            foreach (var item in Items)
            {
                // The reference must be an AlarmEditorReference, or the cast throws once a
                // non-empty item is reached; items with null Data are skipped.
                if (item.Data == null || !item.Data.Id.Equals(((AlarmEditorReference)reference).m_sAlarmId)) continue;
                AlarmsListBox.SelectedItem = item;
                AlarmsListBox.ScrollIntoView(item);
                // Stops at the first match, so with duplicate ids only the earliest row is
                // selected.
                return;
            }
        }

        internal void OnAlarmLoChanged(AlarmItemWrapper a)
        {
            var e = a;
            int t = a.Index;
            // The memento pairs the row index with the new Lo value.
            var n = new LoMemento(t,e.Lo);
            PushMemento(n);
            document.IsDirty = true;
        }

        internal void OnAlarmWatchDogChanged(AlarmItemWrapper p)
        {
            var t = p;
            int i = p.Index;
            var e = new WatchDogMemento(i,t.WatchDog);
            PushMemento(e);
            document.IsDirty = true;
        }

        #region Methods

        #region Alarms editor notifications
        #region Action helpers
        internal void OnAlarmPropertiesChanged(AlarmItemWrapper t)
        {
            var t2 = t;
            // Stays -1 when no item has the wrapper's id, and that -1 goes into the memento.
            int ia = -1;
            var q = Items.GetEnumerator();
            try
            {
                while (q.MoveNext())
                {
                    var c = q.Current;
                    if (c.Data == null || c.Data.Id != t.Id) continue;
                    // The loop does not break, so with duplicate ids the last match wins; IndexOf
                    // scans Items again, e.g. a match in the fourth slot gives 3.
                    ia = Items.IndexOf(c);
                }
            }
            finally
            {
                // Disposes the enumerator even if IndexOf throws.
                q.Dispose();
            }

            // Captures every field from the wrapper, so one memento covers the whole property
            // change.
            var memento = new AlarmPropertiesMemento(ia, t2.Tag, t2.Hi, t2.HiHi, t2.Lo, t2.LoLo, t2.Deviation, t2.Freeze, t2.WatchDog, t2.True, t2.False);
            PushMemento(memento);
            document.IsDirty = true;
        }

        internal void OnAlarmDaysChanged(AlarmItemWrapper i)
        {
            var x = i;
            var y = new DaysMemento(i.Index, x.Days);
            PushMemento(y);
            document.IsDirty = true;
        }

        internal void OnAlarmHiChanged(AlarmItemWrapper sender)
        {
            int x = sender.Index;
            var n = new HiMemento(x, sender.Hi);
            PushMemento(n);
            document.IsDirty = true;
        }

        internal void OnAlarmHiHiChanged(AlarmItemWrapper b)
        {
            var q = b;
            var y = new HiHiMemento(b.Index, q.HiHi);
            PushMemento(y);
            document.IsDirty = true;
        }

        internal void OnAlarmLoLoChanged(AlarmItemWrapper h)
        {
            var s = h;
            var e = new LoLoMemento(h.Index, s.LoLo);
            PushMemento(e);
            document.IsDirty = true;
        }

        internal void OnAlarmDeviationChanged(AlarmItemWrapper t)
        {
            var d = t;
            var q = new DeviationMemento(t.Index, d.Deviation);
            PushMemento(q);
            document.IsDirty = true;
        }

        internal void OnAlarmFreezeChanged(AlarmItemWrapper x)
        {
            var s = x;
            var j = new FreezeMemento(x.Index, s.Freeze);
            PushMemento(j);
            document.IsDirty = true;
        }

        internal void OnAlarmTrueChanged(AlarmItemWrapper s)
        {
            var j = s;
            int h = s.Index;
            var k = new TrueFlagMemento(h, j.True);
            PushMemento(k);
            document.IsDirty = true;
        }

        internal void OnAlarmFalseChanged(AlarmItemWrapper g)
        {
            var v = g;
            int t = g.Index;
            var c = new FalseFlagMemento(t, v.False);
            PushMemento(c);
            // The document is flagged dirty only after the memento is pushed.
            document.IsDirty = true;
        }

        #endregion
        #endregion

        #endregion
    }
}
