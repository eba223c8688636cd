/*
 * Code-behind for the tags group view. It selects a referenced tag in the grid, lazily builds the
 * alarm notification property container, and binds tag rows with their validation, change and
 * removal callbacks. Tag renames, tag removals and alarm item edits are recorded as mementos in a
 * shared undo history. Each memento stores where its collection sits in historyItems plus an item
 * index. Any Record method must therefore run before the collection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using WPFHelpers;

using ConfigSuite.Internationalization;

using Kernel;
using Kernel.Messages;

using Editors;

using Memento;

using TagsGroupEditor.Mementos;

using AlarmItemEdit;
using AlarmItemInsertion;
using AlarmItemRemovalByIndex;
using AlarmNotificationDocuments;
using ItemInsertion;
using TagNameMementos;

namespace TagsGroupEditor
{
    public partial class TagsGroupView : ContentControl
    {
        #region Services

        /// <summary>
        /// Select the referenced tag and scroll it into view
        /// </summary>
        /// <param name="reference"></param>
        public void Highlight(EditorReference reference)
        {
            // Any other kind of reference is ignored, so nothing is selected.
            TagsGroupEditorReference gre = reference as TagsGroupEditorReference;
            if (gre == null)
                return;

            string refInfo = reference.GetReferenceInfo();

            // The match is exact and case-sensitive, and only the first matching row is selected
            // and scrolled to.
            foreach (object obj in dgTags.Items)
            {
                TagsGroupItem groupItem = obj as TagsGroupItem;
                if (groupItem.TagName == refInfo)
                {
                    dgTags.SelectedItem = groupItem;
                    dgTags.ScrollIntoView(dgTags.Items[dgTags.SelectedIndex]);
                    dgTags.Focus();
                    break;
                }
            }
        }

        /// <summary>
        /// The container is created on first call and cached, so the same instance comes back each
        /// time and its two handlers are registered only once.
        /// </summary>
        public IPropertyContainer getPropertyForDoc()
        {
            if (propertyContainer == null)
            {
                propertyContainer = new AlarmNotificationDocument((TagsGroupDocument)Document);
                propertyContainer.RegisterOnPropertyChanging(OnAlarmItemsChanging);
                propertyContainer.RegisterOnPropertyChanged(OnDocumentNameChanged);
            }

            return propertyContainer;
        }

        #endregion //Services

        #region Methods

        private void BindTagItems()
        {
            //assing item source from recip for groups
            dgTags.ItemsSource = null;
            // Clearing ItemsSource first makes the grid rebind even when GroupTags is the same
            // collection instance as before.
            dgTags.ItemsSource = GroupTags;
            //
            for (int i = 0; i < GroupTags.Count; i++)
            {
                TagsGroupItem item = GroupTags[i];
                //
                //subscribe to events from item
                item.RegisterValidateTagName(IsTagNameUnique);
                item.RegisterOnPropertyChanged(OnTagItemPropertyChanged);
                item.RegisterOnPropertyChanging(OnTagNameChanging);
                item.RegisterRemoveItem(RemoveTagItem);

                // Index tracks the row's position in GroupTags at bind time, for example 0, 1 and
                // 2 for three tags.
                item.Index = i;
            }

            EnsureTrailingEmptyTag();
        }

        /// <summary>
        /// Value change validation
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private bool IsTagNameUnique(string newValue)
        {
            // Empty and null names always pass, so blank rows never conflict with each other.
            if (string.IsNullOrEmpty(newValue))
                return true;

            // Every item is checked, so an item compared with its own current name also reports a
            // clash. The comparison ignores case through ToUpper, so "Tag1" against an existing
            // "TAG1" returns false.
            foreach (TagsGroupItem item in GroupTags)
            {
                if (item.TagName.ToUpper() == newValue.ToUpper())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Set memento
        /// </summary>
        /// <param name="memento"></param>
        public void PushTagsGroupMemento(TagsGroupMemento memento)
        {
            // Changes made while the history is replaying an undo or redo are not recorded again,
            // which keeps the history from growing during replay.
            if (undoHistory.InUndoRedo)
                return;
            undoHistory.Do(memento);
        }

        private void RecordTagItemRename(TagsGroupItem item)
        {
            // The memento takes the name the item holds at call time.
            TagNameMemento memento = new TagNameMemento(historyItems.IndexOf(GroupTags), GroupTags.IndexOf(item), item.TagName);
            PushTagsGroupMemento(memento);
        }

        private void RecordTagItemRemoval(TagsGroupItem item)
        {
            // This must run before the item leaves GroupTags, or IndexOf would return -1 instead
            // of its position.
            ItemInsertionMemento memento = new ItemInsertionMemento(historyItems.IndexOf(GroupTags), GroupTags.IndexOf(item), item);
            PushTagsGroupMemento(memento);
        }

        private void DuplicateAlarmItem(int selectedIndex)
        {
            AlarmNotification alarmNotification = document.AlarmNotification;

            // A negative index, or one at or past the item count, records nothing. With 3 items,
            // index 3 returns here.
            if (selectedIndex < 0)
                return;

            if (alarmNotification.AlarmNotificationItems.Count <= selectedIndex)
                return;

            var selectedItem = alarmNotification.AlarmNotificationItems[selectedIndex];

            // A clone is stored, so later edits to the live item do not change the recorded state.
            AlarmItemEditMemento memento = new AlarmItemEditMemento(historyItems.IndexOf(alarmNotification), selectedIndex, selectedItem.Clone() as AlarmNotificationItem);
            PushTagsGroupMemento(memento);
        }

        private void RecordAlarmItemChange(AlarmNotificationItem alarmItem)
        {
            AlarmNotification alarmNotification = document.AlarmNotification;
            // If alarmItem is not in the list, IndexOf yields -1 and that index is stored as is.
            AlarmItemInsertionMemento memento = new AlarmItemInsertionMemento(historyItems.IndexOf(alarmNotification), alarmNotification.AlarmNotificationItems.IndexOf(alarmItem), alarmItem);

            PushTagsGroupMemento(memento);
        }

        private void RecordAlarmItemRemoval(int selectedIndex)
        {
            AlarmNotification alarmNotification = document.AlarmNotification;

            // Only the position is recorded, not the item itself.
            AlarmItemIndexRemovalMemento memento = new AlarmItemIndexRemovalMemento(historyItems.IndexOf(alarmNotification), selectedIndex);
            PushTagsGroupMemento(memento);
        }

        private void OnTagSelectionChanged(object sender, RoutedEventArgs e)
        {
            // An empty selection yields null, as does a null SelectedCells.
            DataGridCellInfo? selectedCell = dgTags.SelectedCells?.Cast<DataGridCellInfo?>().LastOrDefault();
            // The row of the last selected cell goes to RemoveTagItem with confirmation on. A row
            // that is not a TagsGroupItem becomes null, which RemoveTagItem ignores.
            if (selectedCell != null) RemoveTagItem(selectedCell.Value.Item as TagsGroupItem, false);
        }


        /// <summary>
        /// Confirm delete Tag item
        /// </summary>
        /// <param name="tagsGroupItem"></param>
        /// <param name="skipConfirmation">Removes the item without asking the user</param>
        private void RemoveTagItem(TagsGroupItem tagsGroupItem, bool skipConfirmation = false)
        {
            // The removal is recorded before the item is removed, because the memento needs its
            // current index. The view then runs EnsureTrailingEmptyTag and marks the document
            // dirty.
            Action removeAction = () =>
            {
                RecordTagItemRemoval(tagsGroupItem);
                GroupTags.Remove(tagsGroupItem);
                EnsureTrailingEmptyTag();

                Document.IsDirty = true;
            };

            if (tagsGroupItem == null) return;

            //The trailing item is never removed
            if (GroupTags.IndexOf(tagsGroupItem) == GroupTags.Count - 1)
                return;

            // Without skipConfirmation the user is asked first, and only a Yes answer removes the
            // item.
            if (!skipConfirmation)
            {
                MessageBoxResult result = WPFHelpers.MockHelper.Mock.notification.Show(StringTable.RecipeView_ConfirmRemoveOne_Text, StringTable.Question, MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (result != MessageBoxResult.Yes)
                    return;
            }

            removeAction();
        }
        #endregion Methods
    }
}
