namespace TunnelingEditor {
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using Memento;
    using Mementos;
    using ConfigSuite.Internationalization;
    using Editors;
    using Editors.Controls;
    using Kernel.Collections;

    /// <summary>
    /// Class that describes the tunneling view.
    /// </summary>
    public partial class TunView : System.Windows.Controls.ScrollViewer, INotifyPropertyChanged {
        #region Properties
        /// <summary>
        /// Gets or sets the value of the editor from the tunneling.
        /// </summary>
        public IEditor From {
            get {
                // The first read falls back to the "all" editor, and the enabled state of the
                // group selector is refreshed to match.
                if (fromEditor == null) {
                    fromEditor = FindEditorByName(StringTable.AllEditor_Name);
                    RaisePropertyChanged("IsGroupFromEnabled");
                }
                return fromEditor;
            }
            set {
                fromEditor = value;
                // CanModifyGroups stays false while "FromGroups" is raised, so the group list can
                // be rebound without its selection change being applied as a new group.
                CanModifyGroups = false;
                RaisePropertyChanged("FromGroups");
                CanModifyGroups = true;
                // Filters on the new From editor with an empty source group, because the previous
                // group may not exist for the new editor.
                Settings.Filter(From, "", To, GroupTo);
                // A specific editor gets its group reset to the "all" group; choosing the "all"
                // editor leaves GroupFrom unchanged.
                if (fromEditor != FindEditorByName(StringTable.AllEditor_Name))
                    GroupFrom = StringTable.AllEditor_Name;
                RaisePropertyChanged("IsGroupFromEnabled");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the From value can contain a group of external events.
        /// </summary>
        public bool IsGroupFromEnabled {
            get {
                // Groups apply only to a concrete editor, so the "all", "none" and simulation
                // entries turn the group selector off.
                if (fromEditor == FindEditorByName(StringTable.AllEditor_Name) || fromEditor == FindEditorByName(StringTable.NoneEditor_Name) || fromEditor == FindEditorByName(StringTable.DisplayName_Simulation))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the value of the editor to the tunneling.
        /// </summary>
        public IEditor To {
            get {
                if (toEditor == null) {
                    toEditor = FindEditorByName(StringTable.AllEditor_Name);
                    RaisePropertyChanged("IsGroupToEnabled");
                }
                return toEditor;
            }
            set {
                toEditor = value;
                // CanModifyGroups stays false while "ToGroups" is raised, so rebinding the group
                // list does not apply its selection change as a new group.
                CanModifyGroups = false;
                RaisePropertyChanged("ToGroups");
                CanModifyGroups = true;
                // Filters on the new To editor with an empty target group, because the previous
                // group may not exist for the new editor.
                Settings.Filter(From, GroupFrom, To, "");
                // A specific editor gets its target group reset to the "all" group; choosing the
                // "all" editor leaves GroupTo unchanged.
                if (toEditor != FindEditorByName(StringTable.AllEditor_Name))
                    GroupTo = StringTable.AllEditor_Name;
                RaisePropertyChanged("IsGroupToEnabled");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the To value can contain a group of external events.
        /// </summary>
        public bool IsGroupToEnabled {
            get {
                // Groups apply only to a concrete editor, so the "all", "none" and simulation
                // entries turn the group selector off.
                if ((toEditor == FindEditorByName(StringTable.AllEditor_Name)) || (toEditor == FindEditorByName(StringTable.NoneEditor_Name)) || (toEditor == FindEditorByName(StringTable.DisplayName_Simulation)))
                    return false;
                return true;
            }
        }

        #region Changing undo/redo
        /// <summary>
        /// Records the memento of a tunneling item being removed.
        /// </summary>
        /// <param name="item">Tunneling element to delete.</param>
        private void RecordRemoveItem(TunItem item) {
            // Both indexes are recorded, one in the full internal list and one in the filtered
            // list, so undo can put the item back in both places.
            int id = document.InternalItems.IndexOf(item);
            int id2 = document.Items.IndexOf(item);
            TunnelingEditor.Mementos.TunnelingMemento memento = new ItemInsertMementos.ItemInsertMemento(1, id, id2, item);
            PushTunnelingMemento(memento);
        }

        /// <summary>
        /// Records the current properties of a tunneling item.
        /// </summary>
        /// <param name="item">Tunneling element being changed.</param>
        private void RecordInsertItem(TunItem item) {
            int id = document.InternalItems.IndexOf(item);
            int id2 = document.Items.IndexOf(item);
            TunnelingEditor.Mementos.TunnelingMemento memento = new TunItemMementos.TunItemPropertiesMemento(1, id, id2, item);
            PushTunnelingMemento(memento);
        }

        /// <summary>
        /// Execute the remove memento.
        /// </summary>
        /// <param name="index">Tunneling to remove.</param>
        private void RecordRemoveAt(int index) {
            TunnelingEditor.Mementos.TunnelingMemento memento = new ItemInsertMementos.ItemInsertMemento(1, index, index, document.Items[index]);
            PushTunnelingMemento(memento);

        }

        /// <summary>
        /// Execute the removeAll memento.
        /// </summary>
        private void RecordItemsSnapshot() {
            TunnelingEditor.Mementos.TunnelingMemento memento = new ClearedItemsMementos.TunItemCollectionMemento(1, document.Items);
            PushTunnelingMemento(memento);
        }

        /// <summary>
        /// Execute the Modify memento.
        /// </summary>
        private void RecordEnableChange() {
            TunnelingEditor.Mementos.TunnelingMemento memento = new ExpressionMementos.BoolExpressionMemento(0, document.Enable);
            PushTunnelingMemento(memento);
        }
        #endregion

        #endregion Properties

        #region Public methods
        /// <summary>
        /// Sets the memento given as a parameter.
        /// </summary>
        /// <param name="memento">Memento to set.</param>
        public void PushTunnelingMemento(TunnelingEditor.Mementos.TunnelingMemento memento) {
            // Undo and redo change the document and raise the same changing events, so recording
            // is skipped while they run to keep the history from growing.
            if (undoHistory.InUndoRedo)
                return;
            undoHistory.Do(memento);
        }

        #region Monitoring
        /// <summary>
        /// Monitors the changes of the tunnelling document to modify the undo/redo lisrt.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event id.</param>
        public void DocPropertyChanging(object sender, PropertyChangingEventArgs e) {
            // This handler runs before the change happens, so each case stores the inverse
            // operation built from the current state.
            switch (e.PropertyName) {
                case "Enable":
                    RecordEnableChange();
                    break;
                case "Remove":
                    RecordRemoveItem(this.SelectedTunItem);
                    break;
                case "Insert":
                    // Undoing an insert removes the item at the same index.
                    undoHistory.Do(new ItemRemoveAtMementos.ItemRemoveAtMemento(1, ((PHINotifyCollectionChangingEventArgs)e).ItemIndex, ((PHINotifyCollectionChangingEventArgs)e).ItemIndex));
                    break;
                case "Add":
                    // The count before the add is the index the new item will take, so undo
                    // removes that position.
                    undoHistory.Do(new ItemRemoveMementos.ItemRemoveMemento(1, document.Items.Count));
                    break;
                case "RemoveAt":
                    // The item at this index is still present here, so it can be captured before
                    // it is removed.
                    RecordRemoveAt(((PHINotifyCollectionChangingEventArgs)e).ItemIndex);
                    break;
                case "RemoveAll":
                    // The whole list is captured before it is cleared, so undo can restore every
                    // item.
                    RecordItemsSnapshot();
                    break;
                case "ChangeItem":
                    RecordInsertItem(this.SelectedTunItem);
                    break;
            } // switch (e.propertyName)
        } // DocPropertyChanging
        #endregion Monitoring
        #region Commands

        /// <summary>
        /// Implements the commands of this view that are sent from the main window.
        /// </summary>
        /// <param name="cmd">The command to perform or send to the data manager.</param>
        public void MenuCommand(string cmd) {
            switch (cmd) {             
                case "Save":
                case "SaveAll":
                    // Validates the item still being edited first, so its pending changes are
                    // checked before the rules are saved.
                    if (EditingItem != null)
                        EditingItem.ValidateTunnellingItem();
                    Save();
                    break;
                case "ExportTunneling":
                    ExportToCsv();
                    break;
                case "ImportTunneling":
                    ImportCsv();
                    break;
            }
        }
        #endregion Commands
        #endregion Public methods
    } // class TunView
} // namespace TunnelingEditor
