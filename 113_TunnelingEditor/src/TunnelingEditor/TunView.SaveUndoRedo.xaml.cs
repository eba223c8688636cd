/*
 * Manages saving, undo/redo, group filters and selection for the tunnelling item view. Save checks
 * every item in Settings.Items, logs an error for each invalid one, and clears the undo history
 * unless the document cancelled the save. Undo and Redo set the document's InUndoRedo flag around
 * the history call. They then reapply the document filter from the current From, To and group
 * values, and refresh the item rows. The group properties store their filter text, call
 * Settings.Filter when the value changes, and raise PropertyChanged through a lock-free event
 * accessor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Memento;
using System.Collections;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Editors;
using Kernel.Messages;

namespace TunnelingEditor
{
    /// <summary>
    /// Interakční logika pro TunView.xaml
    /// </summary>
    public partial class TunView : ScrollViewer, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Invoked when a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscribe: build a combined delegate from a snapshot, and store it only if
            // the field still holds that snapshot; otherwise retry with the newer value, so
            // concurrent adds are not lost.
            add
            {
                PropertyChangedEventHandler current = propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref propertyChanged, combined, previous);
                }
                while (current != previous);
            }
            // Same compare-and-retry loop as add, using Delegate.Remove so a concurrent change
            // between reading and storing forces another pass.
            remove
            {
                PropertyChangedEventHandler current = propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler reduced = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref propertyChanged, reduced, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Invokes the PropertyChanged event.
        /// </summary>
        /// <param name="name">Name of the affected property.</param>
        private void RaisePropertyChanged(string name)
        {
            // Only notifies when at least one handler is subscribed.
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion
        /// <summary>
        /// Validation only logs errors and never stops the save, so the undo history is cleared
        /// even when items were reported invalid.
        /// </summary>
        public void Save()
        {
            // validate
            foreach (TunItem item in Settings.Items)
            {
                // look for locating group or item (has no direction => should be located)
                if ((Settings.Items.IndexOf(item) == Settings.Items.Count - 1) || (item.Direction == TunDirection.None))
                {
                    // The final row must have both tags empty; a direction-less row elsewhere is
                    // accepted whatever its tags hold.
                    if ((Settings.Items.IndexOf(item) == Settings.Items.Count - 1) && (!string.IsNullOrEmpty(item.TagLeft) || !string.IsNullOrEmpty(item.TagRight)))
                    {
                        Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(StringTable.InvalidItem, this.Document.FullNameDocument, ((TunDocument)this.Document).GetEditorReference()));
                    }
                }
                else
                {
                    // otherwise it is basic item
                    if (string.IsNullOrEmpty(item.TagLeft) || string.IsNullOrEmpty(item.TagRight))
                    {
                        // A row with a direction that is not last needs both TagLeft and TagRight;
                        // either one missing is logged once for that row.
                        Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(StringTable.InvalidItem, this.Document.FullNameDocument, ((TunDocument)this.Document).GetEditorReference()));
                    }
                }
            }
            // When the document marks the save as cancelled, the history is kept so the user can
            // still undo.
            if (!((TunDocument)this.Document).SaveCancel)
            {
                // clear undo queue
                undoHistory.Clear();
            }
        }

        public void Undo()
        {
            // Does nothing when there is nothing to undo, so the dirty state and filter are left
            // untouched.
            if (undoHistory.CanUndo)
            {
                // undo -> indicate that we are doing undo
                document.InUndoRedo = true;
                // do undo
                undoHistory.Undo();
                // restore group according tos current filter undo filter does not work
                document.InUndoRedo = false;
                // After undo the dirty flag is recomputed from Settings by the history, unlike
                // Redo, which always marks the document dirty.
                undoHistory.ClearIsDirty(Settings);
                // switch to last worked group
                document.Filter(From, GroupFrom, To, GroupTo);
                // Rows are rebuilt after filtering so the grid shows the restored items under the
                // current group selection.
                RefreshItemRows(false);
            }
        }

        public void Redo()
        {
            if (!undoHistory.CanRedo)
                return;
            // redo -> indicate doing undo
            document.InUndoRedo = true;
            // The flag is set first so document code reacting to the restored changes can tell
            // they come from history rather than from the user.
            undoHistory.Redo();
            // restore group according tos current filter undo filter does not work
            document.InUndoRedo = false;
            // indicate that there was some change
            document.IsDirty = true;
            // switch to last worked group
            document.Filter(From, GroupFrom, To, GroupTo);
            // Same refresh as Undo, so the view reflects the redone state.
            RefreshItemRows(false);
        }

        /// <summary>
        /// If true user can create groups and delete them
        /// Else groups can be modified in other editor
        /// </summary>
        public bool CanModifyGroups
        {
            get { return groupsModifiable; }
            set
            {
                groupsModifiable = value;
            }
        }

        /// <summary>
        /// Allowed groups, autogenerated according to for editor
        /// </summary>
        public IList<string> FromGroups
        {
            get
            {
                // Without a From editor the list is empty rather than null, so bindings get no
                // choices.
                if (From == null)
                    return new List<string>();
                // The "all" entry comes first; for example, From.Groups {A, B} gives {All, A, B}.
                List<string> result = new List<string>() { StringTable.AllEditor_Name };
                result.AddRange(From.Groups);
                return result;
            }
        }
        /// <summary>
        /// Allowed groups, autogenerated according to for editor
        /// </summary>
        public IList<string> ToGroups
        {
            get
            {
                if (To == null)
                    return new List<string>();
                // Built like FromGroups, but from the To editor's groups.
                List<string> result = new List<string>() { StringTable.AllEditor_Name };
                result.AddRange(To.Groups);
                return result;
            }
        }

        // Curently selected group filter
        public string GroupFrom
        {
            get { return fromFilter; }
            set
            {
                bool changed;
                // A null value, or a From editor that is the "all" editor, is stored as the empty
                // string, meaning no group filter.
                if ((value == null) || (fromEditor == FindEditorByName(StringTable.AllEditor_Name)))
                {
                    // fromFilter must not be null here; the comparison decides whether the filter
                    // is reapplied, so setting "A" while "A" is already stored does nothing.
                    changed = !fromFilter.Equals("");
                    fromFilter = "";
                }
                else
                {
                    changed = !fromFilter.Equals(value);
                    fromFilter = value;
                }
                if (changed)
                {
                    // Filters using the new value together with the current To side, then notifies
                    // bindings.
                    Settings.Filter(From, GroupFrom, To, GroupTo);
                    this.RaisePropertyChanged("GroupFrom");
                }
            }
        }

        // Curently selected group filter
        public string GroupTo
        {
            get { return groupToValue; }
            set
            {
                bool changed;
                // Mirrors GroupFrom for the To side, using toEditor and groupToValue.
                if ((value == null) || (toEditor == FindEditorByName(StringTable.AllEditor_Name)))
                {
                    changed = !groupToValue.Equals("");
                    groupToValue = "";
                }
                else
                {
                    changed = !groupToValue.Equals(value);
                    groupToValue = value;
                }
                if (changed)
                {
                    // Unlike GroupFrom, bindings are notified before Settings is filtered.
                    this.RaisePropertyChanged("GroupTo");
                    Settings.Filter(From, GroupFrom, To, GroupTo);
                }
            }
        }

        public TunItem SelectedTunItem
        {
            // Uses SelectedItem, so the grid's current row is returned when nothing was set
            // explicitly; a row that is not a TunItem yields null.
            get { return SelectedItem as TunItem; }
            set
            {
                if (this.currentItem == value)
                    return;
                this.currentItem = value;
            }
        }

        public object SelectedItem
        {
            get 
            {
                // An explicit selection wins; otherwise the data grid's current item is returned.
                if (this.currentItem == null)
                    return this.dgTunItem.CurrentItem;
                else
                    return this.currentItem;
            }
            set 
            {
                if (this.currentItem == value)
                    return;
                // Values that are not a TunItem are stored as null, which brings back the grid
                // fallback.
                this.currentItem = value as TunItem;
            }
        }
        /// <summary>
        /// Exchange variable for influecing TunGraph by tun settings
        /// </summary>
        public TunItem EditingItem
        {
            get { return editingRow; }
            set
            {
                // Assigning the same instance again is ignored.
                if (this.editingRow == value)
                    return;
                this.editingRow = value;
            }
        }

        public TunItem OldEditingItem
        {
            get { return draftItem; }
            set
            {
                // Holds the row as it was before editing, alongside EditingItem.
                if (this.draftItem == value)
                    return;
                this.draftItem = value;
            }
        }

        public FrameworkElement Container
        {
            // The view itself is the element hosting the editor.
            get { return this; }
        }

        public IDocument Document
        {
            get { return document; }
            set
            {
                // A value that is not a TunDocument is stored as null, so Undo, Redo and Save that
                // cast it would then have no document.
                if (ReferenceEquals(this.document, value as TunDocument))
                    return;
                this.document = value as TunDocument;
            }
        }

        public void UpdateData()
        {
            // Refreshing here only moves keyboard focus to the view.
            Keyboard.Focus(this);
        }

        /// <summary>
        /// Highlight reference, can be cleared by ClearHighlight
        /// </summary>
        public EditorReference LateHighlight
        {
            get { return editorReference; }
            set
            {
                // The reference is only stored; according to the summary, ClearHighlight removes
                // it.
                if (this.editorReference == value)
                    return;
                this.editorReference = value;
            }
        }
    }
}
