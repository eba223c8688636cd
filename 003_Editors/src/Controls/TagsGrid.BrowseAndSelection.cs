/*
 * Handles the tag grid's browsing, selection and editing, and passes grid changes to handlers held
 * in delegate fields. On a selection change the current row is copied into itemOldValue and set as
 * EditingItem. Check then looks up the row's tag name through TagManager and reports the result
 * with HostName. OrderCollection drops empty rows and refills oTagsList sorted by tag name, and
 * OnUpdateView runs it when canOrder is set before notifying listeners. Scrolling near the bottom
 * while items are pending calls ShowClonedItems, so more rows load on demand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xaml;

// PhiTextBox Custom Library
using WPFHelpers.Controls;
// Support Library
using Kernel.Helpers;
using Kernel.Tag;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;

namespace Editors.Controls
{
    public partial class TagsGrid : WPFHelpers.Controls.DataGridFix, IDisposable
    {
        #region Custom Methods
        public void OnUpdateView(ITag oTag, string oldGroup)
        {
            // Reordering comes first, so update listeners see the sorted list.
            if (canOrder)
                OrderCollection();
            if (updateViewEventInvokeList != null)
            {
                updateViewEventInvokeList(oTag, oldGroup);
            }
        }

        public void RemoveEmptyTags()
        {
            // The loop runs backwards so that RemoveAt does not shift the indices of rows still to
            // be visited.
            for (var i = oTagsList.Count - 1; i >= 0; i--)
            {
                if (!oTagsList[i].IsEmpty) continue;
                oTagsList.RemoveAt(i);
            }
        }

        /// <summary>
        /// OrderCollection
        /// </summary>
        public void OrderCollection()
        {
            RemoveEmptyTags();

            // ToList is needed before Clear because OrderBy is lazy and would otherwise read the
            // list after it has been emptied.
            var L = oTagsList.OrderBy(T => T.Tag).ToList();
            // The list is cleared and refilled rather than replaced, so the same oTagsList
            // instance is kept.
            oTagsList.Clear();

            using (var collection = L.GetEnumerator())
            {
                while (collection.MoveNext())
                    oTagsList.Add(collection.Current);
            }
        }

        public void OnSaveDocument()
        {
            if (saveDocumentEventInvokeList != null)
                saveDocumentEventInvokeList();
        }

        public bool OnDocumentExists(string docName)
        {
            if (documentExistsEventInvokeList != null)
                return documentExistsEventInvokeList(docName);
            // With no handler attached, every name counts as existing.
            return true;
        }

        public void browse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A handler of BrowseItemEvent may set NewItem. The row takes NewItem only when it
                // differs from the current value and is not empty, so an empty answer leaves the
                // row unchanged.
                using (TGRoutedEventArgs evt_args = new TGRoutedEventArgs(TagsGrid.BrowseItemEvent))
                {
                    evt_args.CurrentItem = ((TagsListItem)this.CurrentItem).Item;
                    this.RaiseEvent(evt_args);

                    if (evt_args.NewItem != ((TagsListItem)this.CurrentItem).Item && evt_args.NewItem != "")
                        ((TagsListItem)this.CurrentItem).Item = evt_args.NewItem;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged rather than rethrown, including a CurrentItem that is not a
                // TagsListItem.
                MessageData msg = new MessageData(ex, "TagsGrid");
                Logger.Log(LogLevel.MessageSeverity.Error, msg);
            }
        }
        
        void Check()
        {
            ITag tag = null;
            // Check does nothing when there is no notifier, when notifications are off, or when
            // the row has no tag name.
            if (currentTagNotifier == null)
                return;
            if (!this.notifySelectionChange)
                return;
            if (this.CurrentItem == null)
                return;
            if (string.IsNullOrEmpty(((TagsListItem)this.CurrentItem).Tag))
                return;
            string currentTagName = ((TagsListItem)this.CurrentItem).Tag.ToUpper();
            // The name is upper-cased first. Names containing '[' go through GetITagFromVector,
            // and all other names are looked up directly in TagsMap.
            if (currentTagName.Contains('['))
            {
                tag = TagManager.GetITagFromVector(currentTagName);
            }
            else
            {
                if (TagManager.TagsMap.ContainsKey(currentTagName))
                    tag = TagManager.TagsMap[currentTagName] as ITag;
            }

            // The notifier is called even when no tag was found, with a null tag.
            currentTagNotifier(this.HostName, tag);
        }

        void TagsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.CurrentItem is TagsListItem)
            {
                // The row is cloned, so later edits to it do not change the saved old values.
                itemOldValue = (TagsListItem)((TagsListItem)this.CurrentItem).Clone();
            }
            else
            {
                // For a selection that is not a TagsListItem, the old values are blanked and Check
                // is skipped.
                itemOldValue.Tag = "";
                itemOldValue.Item = "";
                return;
            }
            EditingItem = this.CurrentItem as TagsListItem;
            Check();
        }

        void SelectTags(DataGridCell e, string editType)
        {
            e.IsEditing = true;
            ContentPresenter cp = e.Content as ContentPresenter;

            // The template is applied and layout updated so the editor's visual children exist
            // before FindVisualChild searches them.
            cp.ApplyTemplate();
            cp.UpdateLayout();

            PhiTextBox textBox;
            TagPicker tagBox;

            // A TagPicker takes precedence over a PhiTextBox.
            tagBox = WPFHelpers.WPFHelper.FindVisualChild<TagPicker>(cp);
            if (tagBox != null)
            {
                if (cp.DataContext is TagsListItem)
                    tagBox.NameTag = ((TagsListItem)(e.Content as ContentPresenter).DataContext).Tag;
                tagBox.GetFocus();

                tagBox.SelectAllText();
            }
            else
            {
                textBox = WPFHelpers.WPFHelper.FindVisualChild<PhiTextBox>(cp);

                if (textBox != null)
                {
                    textBox.Focus();
                    textBox.SelectAll();
                }
            }
            // isEditing is set even when neither control was found.
            this.isEditing = true;
        }
        public static List<string> SearchTagsGrid(string type, string serverName)
        {
            List<string> list = new List<string>();
            List<ITag> tags = TagManager.RetrieveAllTags(true);
            foreach (ITag tag in tags)
            {
                // Only names containing '/' are added, and only their last segment: "A/B/C" gives
                // "C".
                if (tag.CommUri.Server == type && tag.CommUri.Group == serverName)
                {
                    string s = tag.Name.ValueString;
                    if (s.Contains("/"))
                    {
                        s = s.Split('/')[s.Split('/').Count() - 1];
                        list.Add(s);
                    }
                }
            }
            return list;
        }

        #endregion



        #region Auto Generated
        private void TagsGrid_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0 && this.pendingItems.Count > 0)
            {
                // This triggers within 30 units of the bottom of the content. For example, offset
                // 500 plus viewport 300 gives 800, which exceeds extent 820 minus 30 (790), so
                // ShowClonedItems runs.
                if (e.VerticalOffset + e.ViewportHeight > e.ExtentHeight - 30)
                {
                    ShowClonedItems();
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize tells the runtime that cleanup is done, so the finalizer is not run
            // for this instance.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
