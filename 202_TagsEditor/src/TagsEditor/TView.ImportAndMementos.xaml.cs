/*
 * Handles tag import, undo/redo, and the undo mementos that record tag edits in the view. Import
 * first offers to save a dirty document and gives up if it is still dirty, then runs ImportTags on
 * the dispatcher and logs any failure. Undo and Redo clear or reconfigure the current selection,
 * step undoHistory, then allow reselection again and update the document's dirty flag. The
 * compound-memento pair opens and closes a group on undoHistory and, when a TPropertySampleTag is
 * selected, a group nested inside it. Each Push method copies a tag's current values into a
 * memento and passes it to PushTagMemento.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using Editors;
using Kernel;
using Kernel.Tag;
using Memento;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TagsEditor.Controls;
using TagsEditor.Controls.TagsList;
using TagsEditor.PropertyObjects;
using WPFHelpers.DataVirtualization;
using WPFHelpers.Dialogs;
using TagLayoutMementos;
using TagTypeMementos;
using TagSize1Mementos;
using TagSize2Mementos;
using TagSize3Mementos;
using TagDescriptionMementos;
using TagCommMementos;
using TagDeviationAlarmUndo;
using FreezeAlarmMementos;
using WatchDogAlarmMementos;

namespace TagsEditor
{
    /// <summary>
    /// Interaction logic for TView.xaml
    /// </summary>
    public partial class TView : Grid, ISelectable, IView
    {
        /// <summary>
        /// Saved handler that runs the export and then unregisters itself, so each registration
        /// produces one export after a save.
        /// </summary>
        private void DetachSavedHandler(object sender, EventArgs e)
        {
            RunExportOnDispatcher();

            if (document != null)
                document.UnregisterSaved(DetachSavedHandler);
        }

        /// <summary>
        /// Import never overwrites unsaved edits: the user can save first, and the import is
        /// skipped otherwise.
        /// </summary>
        private void Import()
        {
            if (document.IsDirty)
            {
                if (CustomMessageBox.Show(Window.GetWindow(this), StringTable.TView_ImportExport_Confirm_Text, StringTable.TView_Import_Confirm_Caption, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    this.MenuCommand("Save");

                // A "No" answer, or a save that leaves IsDirty set, ends the import here.
                if (document.IsDirty)
                    return;
            }

            try
            {
                // Dispatcher.Invoke runs ImportTags synchronously, so its exceptions reach the
                // catch below.
                Dispatcher.Invoke(new Action(ImportTags));
            }
            catch (Exception ex)
            {
                // Only IO errors are shown to the user, but every exception is logged with the
                // import error prefix.
                if (ex is IOException)
                    CustomMessageBox.Show(ex.Message, StringTable.Import_ErrorMessage);

                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, StringTable.Import_ErrorMessage + " " +
                                                                            ex.Message);
            }
        }

        /// <summary>
        /// False between clearing the selection and the end of an undo or redo step, and true again
        /// once the history step has run.
        /// </summary>
        public bool CanReselectInUndoRedo
        {
            get { return this.canReselectInUndoRedo; }
        }

        public void Undo()
        {
            if (!undoHistory.CanUndo)
                return;

            // Captured before undoHistory.Undo changes the lists; a mismatch between ViewItems and
            // indexTagWrappers counts later triggers a scroll to the top.
            bool no_of_tags_changed = ViewItems.Count != indexTagWrappers.Count;

            // If this check passes, the selection is dropped so no stale row stays selected.
            // Otherwise a selected sample-tag property first undoes its own state.
            if (TagList.CompareSelectedItemsWithOne(false, true, false))
            {
                TagList.SelectedIndex = -1;
                this.canReselectInUndoRedo = false;
            }
            else if (this.SelectedTProperty is TPropertySampleTag)
            {
                // Reconfigure the TPropertySample
                (this.SelectedTProperty as TPropertySampleTag).Undo();
            }

            // The history step runs only after the selection has been handled.
            undoHistory.Undo();

            this.canReselectInUndoRedo = true;

            // Mark the document dirty (changed)
            document.IsDirty = true;

            // undoHistory gets the last word on the dirty flag set just above.
            undoHistory.ClearIsDirty(document);

            // The Count check keeps Items[0] from being read on an empty list.
            if (no_of_tags_changed && this.TagList.Items.Count > 0)
                this.TagList.ScrollIntoView(this.TagList.Items[0]);
        }

        public void Redo()
        {
            if (!undoHistory.CanRedo)
                return;

            if (TagList.CompareSelectedItemsWithOne(false, true, false))
            {
                TagList.SelectedIndex = -1;
                this.canReselectInUndoRedo = false;
            }
            else if (this.SelectedTProperty is TPropertySampleTag)
                (this.SelectedTProperty as TPropertySampleTag).Redo();

            undoHistory.Redo();

            this.canReselectInUndoRedo = true;

            // Unlike Undo, Redo marks the document dirty only while undo entries exist.
            if (this.undoHistory.UndoCount != 0)
                document.IsDirty = true;

            // Here the count comparison is made after the redo step, not before it as in Undo.
            if (this.TagList.Items.Count > 0 && ViewItems.Count != indexTagWrappers.Count)
                this.TagList.ScrollIntoView(this.TagList.Items[0]);
        }

        /// <summary>
        /// Groups are opened outer-first, with the history before the sample tag, and
        /// EndComposedMemento closes them in reverse so the groups nest.
        /// </summary>
        public void BeginComposedMemento()
        {
            undoHistory.BeginCompoundDo();

            if (this.SelectedTProperty is TPropertySampleTag)
                (this.SelectedTProperty as TPropertySampleTag).BeginCompoundDo();
        }

        public void EndComposedMemento()
        {

            if (this.SelectedTProperty is TPropertySampleTag)
                (this.SelectedTProperty as TPropertySampleTag).EndCompoundDo();

            undoHistory.EndCompoundDo();
        }

        /// <summary>
        /// Returns false before undoHistory exists instead of throwing.
        /// </summary>
        public bool IsCompoundindDo
        {
            get
            {
                if (undoHistory == null)
                    return false;

                return undoHistory.IsCompoundindDo;
            }
        }

        /// <summary>
        /// Stored in the focusPending field; no other logic is attached to it.
        /// </summary>
        public Boolean IsPastingCells
        {
            get { return this.focusPending; }
            set { this.focusPending = value; }
        }

        /// <summary>
        /// Scans every list item, skipping null wrappers and null Data, and rechecks only tags that
        /// have errors and still carry oldName.
        /// </summary>
        public void CheckTagErrorsName(string oldName)
        {
            for (int i = 0; i < this.TagList.Items.Count; i++)
            {
                if (((DataWrapper<TagWrapper>)this.TagList.Items[i]) == null)
                    continue;

                var tag = ((DataWrapper<TagWrapper>)this.TagList.Items[i]).Data;

                if (tag != null && tag.HasErrors && tag.Name == oldName)
                {
                    tag.CheckInvalidTagName(oldName);
                }
            }
        }

        #region Memento
        /// <summary>
        /// Silently ignores a null wrapper or null Data. The memento stores the index, the layout
        /// values, and the name twice.
        /// </summary>
        public void PushTagNameMemento(DataWrapper<TagWrapper> oDataWrapper)
        {
            if (oDataWrapper == null)
                return;

            int iIndex = oDataWrapper.Index;

            TagWrapper oTag = oDataWrapper.Data;

            if (oTag == null)
                return;

            var oMementoUnit = new TagDetailMementos.TagDetailMemento(iIndex, oTag.Name, oTag.Dimension, oTag.Size1, oTag.Size2, oTag.Size3, oTag.Name);

            this.PushTagMemento(oMementoUnit);
        }

        /// <summary>
        /// Records dimension, the three sizes, name and the Dynamic flag at the wrapper's index.
        /// The wrapper and its Data must be non-null here.
        /// </summary>
        public void PushTagDimensionMemento(DataWrapper<TagWrapper> oDataWrapper)
        {
            int iIndex = oDataWrapper.Index;

            TagWrapper oTag = oDataWrapper.Data;

            var oMementoUnit = new TagLayoutMemento(iIndex, oTag.Dimension, oTag.Size1, oTag.Size2, oTag.Size3, oTag.Name, oTag.Dynamic);

            this.PushTagMemento(oMementoUnit);
        }

        /// <summary>
        /// Stores the tag type along with the layout values, so undoing a type change can also
        /// restore the sizes.
        /// </summary>
        public void PushTagTypeMemento(DataWrapper<TagWrapper> oDataWrapper)
        {
            int iIndex = oDataWrapper.Index;

            TagWrapper oTag = oDataWrapper.Data;

            var oMementoUnit = new TagTypeMemento(iIndex, oTag.Type, oTag.Dimension, oTag.Size1, oTag.Size2, oTag.Size3, oTag.Name);

            this.PushTagMemento(oMementoUnit);
        }

        /// <summary>
        /// Each size memento stores only its own size plus the name, and a null wrapper is ignored.
        /// </summary>
        public void PushTagSize1Memento(DataWrapper<TagWrapper> oDataWrapper)
        {
            if (oDataWrapper != null)
            {
                int iIndex = oDataWrapper.Index;

                TagWrapper oTag = oDataWrapper.Data;

                var oMementoUnit = new TagSize1Memento(iIndex, oTag.Size1, oTag.Name);

                this.PushTagMemento(oMementoUnit);
            }
        }

        public void PushTagSize2Memento(DataWrapper<TagWrapper> oDataWrapper)
        {
            if (oDataWrapper != null)
            {
                int iIndex = oDataWrapper.Index;

                TagWrapper oTag = oDataWrapper.Data;

                var oMementoUnit = new TagSize2Memento(iIndex, oTag.Size2, oTag.Name);

                this.PushTagMemento(oMementoUnit);
            }
        }

        public void PushTagSize3Memento(DataWrapper<TagWrapper> oDataWrapper)
        {
            if (oDataWrapper != null)
            {
                int iIndex = oDataWrapper.Index;

                TagWrapper oTag = oDataWrapper.Data;
                var oMementoUnit = new TagSize3Memento(iIndex, oTag.Size3, oTag.Name);

                this.PushTagMemento(oMementoUnit);
            }
        }

        public void PushTagDescriptionMemento(ITag oTag, int iIndex)
        {
            var iTag = oTag as ITag;
            if (iTag != null)
            {
                // The name must contain '/'. The second '/'-separated segment is stored, so
                // "Group/Tank1" gives "Tank1".
                var oMementoUnit = new TagDescriptionMemento(iIndex, oTag.Name.ValueString.Split('/')[1], oTag.Description.ValueString);
                this.PushTagMemento(oMementoUnit);
            }
        }

        public void PushTagCommMemento(ITag oTag, int iIndex)
        {
            if (oTag != null)
            {
                // Uses the same name-segment rule as the description memento and stores the Comm
                // value string.
                var oMementoUnit = new TagCommMemento(iIndex, oTag.Name.ValueString.Split('/')[1], oTag.Comm.ValueString);
                this.PushTagMemento(oMementoUnit);
            }
        }

        public void PushTagDeviationMemento(Kernel.Tag.ITagNumeric oTag, int iIndex, int tagAlarmIndex = -1)
        {
            // The default memento records the alarm as disabled, with an empty message and zeros.
            // It is replaced with the live values only when the deviation alarm is enabled. A
            // tagAlarmIndex of -1 is the default.
            var oMementoUnit = new DeviationAlarmMemento(iIndex, tagAlarmIndex, oTag.Name.ValueString.Split('/')[1], false, "", 0, 0, 0);

            if (oTag != null && oTag.IsDeviationAlarmEnabled)
                oMementoUnit = new DeviationAlarmMemento(iIndex, tagAlarmIndex, oTag.Name.ValueString.Split('/')[1], oTag.DeviationAlarm.IsEnabled.ValueBool, oTag.DeviationAlarm.Message.ValueString, oTag.DeviationAlarm.Priority.ValueInt, oTag.DeviationAlarm.TimeToLevelUp.ValueInt, Convert.ToDouble(oTag.DeviationAlarm.Variance.Value));

            this.PushTagMemento(oMementoUnit);
        }

        public void PushTagFreezeMemento(Kernel.Tag.ITagNumeric oTag, int iIndex, int tagAlarmIndex = -1)
        {
            // Follows the same pattern as the deviation alarm, but stores Time and DeadBand in
            // place of TimeToLevelUp and Variance.
            var oMementoUnit = new FreezeAlarmMemento(iIndex, tagAlarmIndex, oTag.Name.ValueString.Split('/')[1], false, "", 0, 0, 0);

            if (oTag != null && oTag.IsFreezeAlarmEnabled)
                oMementoUnit = new FreezeAlarmMemento(iIndex, tagAlarmIndex, oTag.Name.ValueString.Split('/')[1], oTag.FreezeAlarm.IsEnabled.ValueBool, oTag.FreezeAlarm.Message.ValueString, oTag.FreezeAlarm.Priority.ValueInt, oTag.FreezeAlarm.Time.ValueInt, Convert.ToDouble(oTag.FreezeAlarm.DeadBand.Value));

            this.PushTagMemento(oMementoUnit);
        }

        public void PushTagWatchDogMemento(Kernel.Tag.ITagNumeric oTag, int iIndex, int tagAlarmIndex = -1)
        {
            // The watchdog memento has no numeric threshold, so it stores enabled state, message,
            // priority and time only.
            var oMementoUnit = new WatchDogAlarmMemento(iIndex, tagAlarmIndex, oTag.Name.ValueString.Split('/')[1], false, "", 0, 0);

            if (oTag != null && oTag.IsWatchDogAlarmEnabled)
                oMementoUnit = new WatchDogAlarmMemento(iIndex, tagAlarmIndex, oTag.Name.ValueString.Split('/')[1], oTag.WatchDogAlarm.IsEnabled.ValueBool, oTag.WatchDogAlarm.Message.ValueString, oTag.WatchDogAlarm.Priority.ValueInt, oTag.WatchDogAlarm.Time.ValueInt);

            this.PushTagMemento(oMementoUnit);
        }

        #endregion Memento
    }
}
