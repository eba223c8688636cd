using Editors;
using Memento;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System;
using WPFHelpers.DataVirtualization;
using TagChanges;

namespace AlarmsEditor
{
    /// <summary>
    /// Represents a view for managing alarms.
    /// </summary>
    public partial class AlarmView : ScrollViewer, IView
    {
        #region Methods

        /// <summary>
        /// Records the current state of an alarm item, together with its position, in the undo history.
        /// </summary>
        /// <param name="e">The AlarmsItemWrapper whose state is recorded.</param>
        internal void SaveItemState(Controls.AlarmItemWrapper e)
        {
            // Stays -1 when no loaded entry has the item's Id, so the memento then carries -1 as
            // its position.
            Int32 index = -1;
            DataWrapper<Controls.AlarmItemWrapper> wrapper = null;

            // The scan does not stop at the first match, so if several entries share the Id the
            // last one's position wins.
            using (IEnumerator<DataWrapper<Controls.AlarmItemWrapper>> enumerator = Items.GetEnumerator())
            {
                Controls.AlarmItemWrapper item = e;

                while (enumerator.MoveNext())
                {
                    wrapper = enumerator.Current;

                    // Entries whose data is still null are skipped, which keeps the Id comparison
                    // from dereferencing null.
                    if(wrapper.Data == null)
                        continue;

                    if(wrapper.Data.Id == e.Id)
                        index = Items.IndexOf(wrapper);
                }

                // Every alarm field is copied into the memento at this point, so undoing restores
                // the values the item held before the change.
                undoHistory.Do(new TagMemento(index, item.Tag, item.Hi, item.HiHi, item.Lo, item.LoLo, item.Deviation, item.Freeze, item.WatchDog, item.True, item.False, item.NeverDeleteHistory, item.Days, item.Item.TagDescription));
            }
        }

        private void OnDocumentPropertyChanged2(Object sender, PropertyChangedEventArgs e)
        {
            // Changes to IsNumeric and IsBool leave the dirty flag alone; any other property name,
            // including null, marks the document as changed.
            if (e.PropertyName != "IsNumeric" && e.PropertyName != "IsBool")
                document.IsDirty = true;

            DoNothing();
        }

        private void OnItemPropertyChanging(Object sender, PropertyChangingEventArgs e)
        {
            // A null name is ignored, so a change announced for all properties at once records
            // nothing in the undo history.
            if (e.PropertyName == null)
                return;

            // Switching on the first letter means at most two string comparisons per event; an
            // empty name maps to '\0', matches no case and records nothing.
            Char c = e.PropertyName.Length > 0 ? e.PropertyName[0] : '\0';

            switch (c)
            {
                case 'D':
                    if (e.PropertyName == "Days")
                        OnAlarmDaysChanged((Controls.AlarmItemWrapper)sender);
                    else if (e.PropertyName == "Deviation")
                        OnAlarmDeviationChanged((Controls.AlarmItemWrapper)sender);
                    break;
                case 'F':
                    if (e.PropertyName == "False")
                        OnAlarmFalseChanged((Controls.AlarmItemWrapper)sender);
                    else if (e.PropertyName == "Freeze")
                        OnAlarmFreezeChanged((Controls.AlarmItemWrapper)sender);
                    break;
                case 'H':
                    if (e.PropertyName == "HiHi")
                        OnAlarmHiHiChanged((Controls.AlarmItemWrapper)sender);
                    else if (e.PropertyName == "Hi")
                        OnAlarmHiChanged((Controls.AlarmItemWrapper)sender);
                    break;
                case 'L':
                    if (e.PropertyName == "LoLo")
                        OnAlarmLoLoChanged((Controls.AlarmItemWrapper)sender);
                    else if (e.PropertyName == "Lo")
                        OnAlarmLoChanged((Controls.AlarmItemWrapper)sender);
                    break;
                case 'N':
                    // A change of this setting is recorded through RecordRemoval, not through a
                    // handler named after the property.
                    if (e.PropertyName == "NeverDeleteHistory")
                        RecordRemoval((Controls.AlarmItemWrapper)sender);
                    break;
                case 'T':
                    if (e.PropertyName == "True")
                        OnAlarmTrueChanged((Controls.AlarmItemWrapper)sender);
                    else if (e.PropertyName == "Tag")
                        OnAlarmPropertiesChanged((Controls.AlarmItemWrapper)sender);
                    break;
                case 'W':
                    if (e.PropertyName == "WatchDog")
                        OnAlarmWatchDogChanged((Controls.AlarmItemWrapper)sender);
                    break;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the count of available undo actions.
        /// </summary>
        public Int32 UndoCount => undoHistory.UndoCount;

        /// <summary>
        /// Gets the count of available redo actions.
        /// </summary>
        public Int32 RedoCount => undoHistory.RedoCount;

        #endregion

        #region Methods

        /// <summary>
        /// Called at the end of the list and undo handlers; nothing is left to do there.
        /// </summary>
        private void DoNothing()
        {
        }

        /// <summary>
        /// Undo the last change.
        /// </summary>
        public void Undo()
        {
            if (undoHistory.CanUndo)
            {
                undoHistory.Undo();
                // After an undo the dirty flag is set by ClearIsDirty on the history, not forced
                // to true as it is after a redo.
                undoHistory.ClearIsDirty(document);
                DoNothing();
            }
        }

        /// <summary>
        /// Redo the last change that was undone.
        /// </summary>
        public void Redo()
        {
            if (undoHistory.CanRedo)
            {
                undoHistory.Redo();
                document.IsDirty = true;
                DoNothing();
            }
        }

        /// <summary>
        /// Adds an alarms memento to the undo history unless an undo or redo is in progress.
        /// </summary>
        /// <param name="a">The alarms memento.</param>
        private void PushMemento(Mementos.AlarmsMemento a)
        {
            // While an undo or redo is replaying, property changes would otherwise be pushed again
            // as new entries and wipe out the redo list.
            if (undoHistory.InUndoRedo)
                return;

            undoHistory.Do(a);
            document.IsDirty = true;
        }

        /// <summary>
        /// Records a change of the never-delete-history setting of an alarm item.
        /// </summary>
        /// <param name="item">The changed alarm item.</param>
        internal void RecordRemoval(Controls.AlarmItemWrapper item)
        {
            Mementos.NeverDeleteHistory.NeverDeleteHistoryMemento memento = new Mementos.NeverDeleteHistory.NeverDeleteHistoryMemento(item.Index, item.NeverDeleteHistory);
            PushMemento(memento);
            // The document is marked changed here even when PushMemento returned early during an
            // undo or redo.
            document.IsDirty = true;
        }

        /// <summary>
        /// Records a change of the selected connection item.
        /// </summary>
        internal void ChangeConnectionItem()
        {
            // The position is taken before the new value is applied, so the memento holds the
            // earlier connection and undo returns to it.
            UndoComboSelection.ComboSelectionMemento memento = new UndoComboSelection.ComboSelectionMemento(connectionItems2.IndexOf(cbConnItem), document.DatabaseConnection);
            PushMemento(memento);
            document.IsDirty = true;
        }

        /// <summary>
        /// Records a change of the selected alarms type.
        /// </summary>
        internal void ChangeAlarmsType()
        {
            // The index is looked up in connectionItems2, the same list used for the connection
            // selection.
            UndoComboIndex.ComboIndexMemento memento = new UndoComboIndex.ComboIndexMemento(connectionItems2.IndexOf(cbAlarmType), document.AlarmType);
            PushMemento(memento);
            document.IsDirty = true;
        }
        #endregion
    }
}
