/*
 * Checks and applies tag communication changes for the OPC HDA view. CanSaveDocuments blocks a
 * save while the tag manager behind any referenced tag has an open, unsaved tags view.
 * UpdateCommTags replays the recorded per-property actions, removing or updating communications.
 * Tags already configured on another server go to an error dialog; if it is accepted, the items in
 * the notification's updateCommItems are processed. Deletions keep the virtualized on-screen list
 * and the document's serialized ItemsList aligned by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Tag;
using OPCHDAClientEditor.Controls;
using WPFHelpers.DataVirtualization;
using Editors.Controls;
using Kernel.Helpers;
using OPCHDAClientEditor.OPCHDAKernel;
using WPFHelpers;
using WPFHelpers.Dialogs;

namespace OPCHDAClientEditor
{
    /// <summary>
    /// Interaction logic for OPCHDAView.xaml
    /// </summary>
    public partial class OPCHDAView : Grid, IView, ICommunicationView
    {
        public bool CanSaveDocuments(IViewContainer container)
        {
            // Tags come from both the serialized items and the pending wrappers in
            // AttributesToSave, so unsaved edits are checked too; a duplicate tag is simply
            // checked again.
            List<string> tags = new List<string>();
            foreach (var item in ((OPCHDADocument)Document).contract.OPCHDASerialization.ItemsList)
            {
                tags.Add(item.Tag);
            }
            foreach (var attribute in AttributesToSave)
            {
                if (attribute is OPCHDAItemWrapper)
                {
                    tags.Add(((OPCHDAItemWrapper)attribute).Tag);
                }
            }
            foreach (var tag in tags)
            {
                if (string.IsNullOrEmpty(tag))
                {
                    continue;
                }
                // The tag is enumerated with an @ prefix, and only the first element's MainTag is
                // used to find the owning manager.
                TagEnumerator enumerator = new TagEnumerator("@" + tag, null);
                if (enumerator.MoveNext())
                {
                    TagManager manager = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
                    if (manager != null)
                    {
                        // A manager named X maps to the tags file X.tg under the tags path; only
                        // an open view of it with unsaved changes blocks the save.
                        var view = container.IsViewOpened(Paths.AppendTagsPath(manager.Name + ".tg"));
                        if (view != null && view.Document.IsDirty)
                        {
                            CustomMessageBox.Show(string.Format(StringTable.TagsGrid_TagsModifiedError, manager.Name));
                            // The enumerator is disposed on both the early-return path and the
                            // normal path.
                            enumerator.Dispose();
                            return false;
                        }
                    }
                }
                enumerator.Dispose();
            }
            return true;
        }

        public void UpdateCommTags()
        {
            var tagsErrors = new Dictionary<OPCHDAItemProperties, TagsListErrorItem>();

            // Itero sobre los cambios realizados a nivel de comunicación
            var changes = new List<KeyValuePair<OPCHDAItemProperties, TGAction>>();
            // Inserting each change at index 0 reverses the order of actionsByProperty, so changes
            // A, B, C are processed as C, B, A.
            foreach (var change in actionsByProperty)
                changes.Insert(0, change);

            foreach (var change in changes)
            {
                // Deletions are handled before the null check, so a Deleted entry with a null key
                // still reaches RemoveComm.
                if (change.Value == TGAction.Deleted)
                {
                    RemoveComm(change.Key);
                    continue;
                }
                if (change.Value != TGAction.Replaced && change.Value != TGAction.New)
                {
                    continue;
                }
                if (change.Key == null)
                {
                    continue;
                }
                // A tag already configured elsewhere is collected for the dialog instead of being
                // updated; Add throws if the same key is collected twice.
                if (IsTagConfigured(change.Key))
                {
                    var error = new TagsListErrorItem();
                    error.Tag = new TagsListItem() { Tag = change.Key.Tag };
                    error.Message = string.Format(StringTable.TagsGrid_CommConfiguredAnotherServer, change.Key.Tag);
                    tagsErrors.Add(change.Key, error);
                    continue;
                }
                UpdateComm(change.Key);
            }

            if (tagsErrors.Count <= 0)
            {
                return;
            }

            var wind = new TagsGridErrors(tagsErrors.Values.ToList());
            wind.Owner = Application.Current.MainWindow;
            wind.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var result = wind.ShowDialog();
            // A dialog closed with false or null leaves all collected tags unapplied.
            if (result.GetValueOrDefault())
            {
                foreach (var updateItem in MockHelper.Mock.notification.updateCommItems)
                {
                    var rowChange = new RowChange();
                    rowChange.Item = (TagsListItem)updateItem;
                    var errorLookup = new ErrorLookup();
                    // Maps the returned row to its error item and then to the dictionary entry
                    // holding the original property key; with no match the entry is the default
                    // pair and its Key is null.
                    errorLookup.TargetValue = tagsErrors.Values.FirstOrDefault(rowChange.MatchesTagItem);
                    errorLookup.TargetEntry = tagsErrors.FirstOrDefault(errorLookup.MatchesEntryValue);

                    if (rowChange.Item.Action == TGAction.Replaced || rowChange.Item.Action == TGAction.New)
                    {
                        UpdateComm(errorLookup.TargetEntry.Key);
                        continue;
                    }
                    if (rowChange.Item.Action != TGAction.Deleted)
                    {
                        continue;
                    }

                    // Removal needs the virtualized collection; with any other ItemsSource,
                    // deletions are skipped.
                    var collection = OPCHDAList.ItemsSource as VirtualizingCollection<OPCHDAItemWrapper>;
                    if (collection == null)
                    {
                        continue;
                    }
                    var wrapper = collection.FirstOrDefault(errorLookup.MatchesTagName);
                    if (wrapper != null)
                    {
                        // The same Index removes from the displayed collection and from the
                        // serialized ItemsList, so both lists must hold items in matching
                        // positions.
                        collection.RemoveAt(wrapper.Index);
                        ((OPCHDADocument)Document).contract.OPCHDASerialization.ItemsList.RemoveAt(wrapper.Index);
                    }
                }
            }
            tagsErrors.Clear();
        }
    }
}
