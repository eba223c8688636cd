/*
 * Turns property-change notifications from history items into undo steps. OnItemPropertyChanging
 * matches the property name and either records a memento of the current value through a Record
 * method or hands off to an Apply method. Every Record method builds a memento holding a position
 * in itemList, and for row-level properties also the row index, plus the value read from the item
 * at notification time. Each memento then goes through RecordMemento, which pushes it onto
 * undoHistory and marks the document dirty, unless an undo or redo is in progress.
 */
using System.ComponentModel;
using System.Windows.Controls;
using HistoryEditor.Mementos;

namespace HistoryEditor {
    /// <summary>
    ///  Interaction logic for HistoryView.xaml
    /// </summary>
    public partial class HistoryView : ScrollViewer {
        /// <summary>
        /// Because this handles a changing notification, the value read from the item is whatever
        /// it holds when the event is raised, which for a changing event is the value about to be
        /// replaced. Names are matched in two steps: first by length, then by one character that
        /// tells apart names of equal length, and only then by a full string comparison. For
        /// example, "IsTrigger" has length 9 and prop[5] == 'g', so it reaches RecordIsTrigger,
        /// while "TableName" and "TableType" of the same length differ at index 5 ('N' vs 'T').
        /// </summary>
        private void OnItemPropertyChanging(object o, PropertyChangingEventArgs pce) {
            string prop = pce.PropertyName;

            // A null name is ignored here. Unmatched names also fall through every case with no
            // action.
            if (prop == null) {
                return;
            }

            switch (prop.Length) {
                case 6:
                    if (prop == "Enable") {
                        RecordEnable();
                    }

                    break;

                case 7:
                    // "TagName" and "Trigger" share length 7 and differ at index 1 ('a' vs 'r').
                    switch (prop[1]) {
                        case 'a':
                            if (prop == "TagName") {
                                RecordTagName((HistoryItem)o);
                            }

                            break;

                        case 'r':
                            if (prop == "Trigger") {
                                ApplyTagPickerTrigger();
                            }

                            break;
                    }

                    break;

                case 9:
                    switch (prop[5]) {
                        case 'N':
                            if (prop == "TableName") {
                                ApplyTableName();
                            }

                            break;

                        case 'T':
                            if (prop == "TableType") {
                                ApplyTableType();
                            }

                            break;

                        case 'g':
                            if (prop == "IsTrigger") {
                                RecordIsTrigger((HistoryItem)o);
                            }

                            break;
                    }

                    break;

                case 10:
                    // "DaysToKeep" and "SaveToDisk" both have length 10, so the first letter
                    // decides.
                    switch (prop[0]) {
                        case 'D':
                            if (prop == "DaysToKeep") {
                                RecordDaysToKeep((HistoryItem)o);
                            }

                            break;
                        case 'S':
                            if (prop == "SaveToDisk") {
                                RecordSaveToDisk((HistoryItem)o);
                            }

                            break;
                    }

                    break;

                case 11:
                    if (prop == "HistoryType") {
                        ApplyHistoryType((HistoryItem)o);
                    }

                    break;

                case 12:
                    if (prop == "StoreQuality") {
                        ApplyStoreQuality();
                    }

                    break;

                case 13:
                    // Index 1 separates "TimeFrequency" ('i') from "TsFormatIndex" ('s'). The same
                    // index splits the length-17 pair below.
                    switch (prop[1]) {
                        case 'i':
                            if (prop == "TimeFrequency") {
                                RecordTimeFrequency((HistoryItem)o);
                            }

                            break;

                        case 's':
                            if (prop == "TsFormatIndex") {
                                ApplyTimestampFormat((HistoryItem)o);
                            }

                            break;
                    }

                    break;

                case 14:
                    if (prop == "IsOnTagChanged") {
                        RecordIsOnTagChanged((HistoryItem)o);
                    }

                    break;

                case 15:
                    switch (prop[0]) {
                        case 'I':
                            if (prop == "IsTimeFrequency") {
                                RecordIsTimeFrequency((HistoryItem)o);
                            }

                            break;
                        case 'S':
                            if (prop == "SaveTsFormatted") {
                                // Unlike its neighbours, this uses `as`, so a sender that is not a
                                // HistoryItem arrives as null rather than throwing
                                // InvalidCastException from a direct cast.
                                ApplySaveTsFormatted(o as HistoryItem);
                            }

                            break;
                    }

                    break;

                case 17:
                    switch (prop[1]) {
                        case 'a':
                            if (prop == "TagChangeDeadBand") {
                                RecordTagChangeDeadBand((HistoryItem)o);
                            }

                            break;

                        case 's':
                            if (prop == "TsFormatTypeIndex") {
                                ApplyTimestampFormatType((HistoryItem)o);
                            }

                            break;
                    }

                    break;

                case 18:
                    switch (prop[0]) {
                        case 'D':
                            if (prop == "DatabaseConnection") {
                                ApplyDatabaseConnection((HistoryItem)o);
                            }

                            break;

                        case 'N':
                            if (prop == "NeverDeleteHistory") {
                                RecordNeverDelete((HistoryItem)o);
                            }

                            break;
                    }

                    break;
            }
        }

        #region Document Properties for undo/redo

        /// <summary>
        /// Skipping during undo/redo keeps property changes made by replaying a memento from being
        /// pushed as new history entries.
        /// </summary>
        private void RecordMemento(HistoryMemento c) {
            if (undoHistory.InUndoRedo) {
                return;
            }

            // The dirty flag is set only after the memento is stored, and only on this recording
            // path.
            undoHistory.Do(c);
            document.IsDirty = true;
        }

        /// <summary>
        /// Row-level memento. It stores the grid's position in itemList and the row's index in
        /// HistoryItems, so undo can find the exact item again. The index is looked up before the
        /// memento is built.
        /// </summary>
        internal void RecordTagName(HistoryItem c) {
            int itemIndex = HistoryItems.IndexOf(c);
            TagNameMementos.TagNameMemento memento = new TagNameMementos.TagNameMemento(
                itemList.IndexOf(dgHistoryItems),
                itemIndex,
                c.TagName
            );
            RecordMemento(memento);
        }

        internal void RecordNeverDelete(HistoryItem c) {
            // Default-item mementos store the position of document.DefaultItem in itemList and the
            // value read from the sender, but no row index.
            NeverDeleteMementos.NeverDeleteMemento memento = new NeverDeleteMementos.NeverDeleteMemento(
                itemList.IndexOf(document.DefaultItem),
                c.NeverDeleteHistory
            );
            RecordMemento(memento);
        }

        internal void RecordSaveToDisk(HistoryItem c) {
            SaveToDiskMementos.SaveToDiskMemento memento = new SaveToDiskMementos.SaveToDiskMemento(
                itemList.IndexOf(document.DefaultItem),
                c.SaveToDisk
            );
            RecordMemento(memento);
        }

        internal void RecordDaysToKeep(HistoryItem c) {
            DaysToKeepMementos.DaysToKeepMemento memento = new DaysToKeepMementos.DaysToKeepMemento(
                itemList.IndexOf(document.DefaultItem),
                c.DaysToKeep
            );
            RecordMemento(memento);
        }

        internal void RecordTimeFrequency(HistoryItem c) {
            TimeFrequencyMementos.TimeFrequencyMemento memento = new TimeFrequencyMementos.TimeFrequencyMemento(
                itemList.IndexOf(document.DefaultItem),
                c.TimeFrequency
            );

            RecordMemento(memento);
        }

        internal void RecordTagChangeDeadBand(HistoryItem c) {
            // Like RecordTagName, this keeps both the grid position and the row index, because
            // dead band is tracked per row.
            TagChangeDeadBandMementos.TagChangeDeadBandMemento memento = new TagChangeDeadBandMementos.TagChangeDeadBandMemento(
                itemList.IndexOf(dgHistoryItems),
                HistoryItems.IndexOf(c),
                c.TagChangeDeadBand
            );
            RecordMemento(memento);
        }


        /// <summary>
        /// Reads Document.Enable rather than a HistoryItem, and is keyed by EnableControl's
        /// position in itemList, so it takes no sender argument.
        /// </summary>
        internal void RecordEnable() {
            BoolExpressionMementos.BoolExpressionMemento memento = new BoolExpressionMementos.BoolExpressionMemento(
                itemList.IndexOf(EnableControl),
                Document.Enable
            );
            RecordMemento(memento);
        }

        internal void RecordIsOnTagChanged(HistoryItem c) {
            IsOnTagChangedMementos.IsOnTagChangedMemento memento = new IsOnTagChangedMementos.IsOnTagChangedMemento(
                itemList.IndexOf(document.DefaultItem),
                c.IsOnTagChanged
            );
            RecordMemento(memento);
        }

        internal void RecordIsTimeFrequency(HistoryItem c) {
            // Records the IsTimeFrequency flag of the sender under the default item's position,
            // following the same pattern as RecordTimeFrequency.
            IsTimeFrequencyMementos.IsTimeFrequencyMemento memento = new IsTimeFrequencyMementos.IsTimeFrequencyMemento(
                itemList.IndexOf(document.DefaultItem),
                c.IsTimeFrequency
            );

            RecordMemento(memento);
        }

        internal void RecordIsTrigger(HistoryItem c) {
            // Keyed by the default item's position, like the other flag mementos, and kept apart
            // from the "Trigger" name, which goes to ApplyTagPickerTrigger instead.
            IsTriggerMementos.IsTriggerMemento memento = new IsTriggerMementos.IsTriggerMemento(
                itemList.IndexOf(document.DefaultItem),
                c.IsTrigger
            );
            RecordMemento(memento);
        }

        #endregion
    }
}
