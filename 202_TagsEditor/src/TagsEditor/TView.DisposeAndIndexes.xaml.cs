/*
 * Tears down a TView and maps between tag wrappers, list positions and the two side panels.
 * Dispose(bool) removes this view's handlers from shared registration points, property objects,
 * the tag list and each loaded wrapper, then disposes and releases what the view holds.
 * GetItemIndex is handed to each wrapper (and unregistered in Dispose) so a wrapper can ask for
 * its own position. HandleTagButtonClick resolves a name from the selected property before
 * switching panels, so the alarm panel can be pointed at the matching settings.
 */
using System.Windows.Controls;
using Kernel.Tag;
using TagsEditor.PropertyObjects;
using System;
using System.Windows;
using Editors;
using System.Linq;
using WPFHelpers.DataVirtualization;
using TagsEditor.Controls.TagsList;

namespace TagsEditor
{
    /// <summary>
    /// Логика взаимодействия для TView.xaml
    /// </summary>
    public partial class TView : Grid, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// The disposed flag makes repeat calls return at once. Managed state is released only when
        /// disposing is true, but the flag is set either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                // These are called through type names rather than instances, so a handler left
                // registered there would keep this view reachable after it closes.
                Kernel.Tag.TagManager.UnregisterOnTagManagerReloaded(OnTagManagerReloaded);
                Editors.Controls.TagsGrid.UnregisterUpdateView(TagsGridUpdateView);
                AbstractEditor.UnregisterUpdatedTagsDocument(OnUpdatedTagsDocument);
                Editors.Controls.TagsGrid.UnregisterInsertNewTag(TagsGrid_InsertNewTag);
                Editors.Controls.TagViewer.UnregisterUpdateView(TagViewerUpdateView);
                Editors.Controls.ViewUpdater.UnregisterUpdateView(TagsGridUpdateView);
                Editors.Controls.NewTag.UnregisterCanSaveNewTag(ValidateNewTag);
                Editors.Controls.NewTag.UnregisterUpdateNewTag(OnNewTagNameChanged);
                TagWrapper.SelectTagType -= OnTagTypeSelected;
                PreviewKeyDown -= OnTagListPreviewKeyDown;
                PreviewMouseDown -= OnTagListPreviewMouseDown;
                PreviewMouseRightButtonDown -= OnTagListPreviewRightMouseDown;
                // Handlers are removed before Dispose and the field is nulled afterwards, so later
                // null checks in this class skip the released object.
                if (currentProperty != null)
                {
                    currentProperty.UnregisterOnPropertyChanged(TPropertyChanged);
                    currentProperty.UnregisterOnPropertyChanging(HandlePropertyChanging);
                    currentProperty.UnregisterOnUpdateProperty(UpdateSelectedMembers);
                    currentProperty.Dispose();
                    currentProperty = null;
                }
                if (SecondaryProperty != null)
                {
                    SecondaryProperty.UnregisterOnPropertyChanged(TPropertyChanged);
                    SecondaryProperty.UnregisterOnPropertyChanging(HandlePropertyChanging);
                    SecondaryProperty.UnregisterOnUpdateProperty(UpdateSelectedMembers);
                    SecondaryProperty.Dispose();
                    SecondaryProperty = null;
                }
                if (docProperty != null)
                {
                    docProperty.UnregisterOnPropertyChanged(TPropertyChanged);
                    docProperty.Dispose();
                    docProperty = null;
                }
                if (undoHistory != null)
                {
                    undoHistory.Clear();
                    undoHistory = null;
                }
                if (document != null)
                {
                    document.Dispose();
                    document = null;
                }
                if (TagNameSet != null)
                {
                    TagNameSet.Clear();
                    TagNameSet = null;
                }
                if (AlarmView != null)
                {
                    AlarmView.UnregisterUndoRedoPaste(BeginEndCompoundUndo);
                    AlarmView.Dispose();
                }
                // Handlers were attached per wrapper, so every element of the virtualizing
                // collection is visited before TagList itself is disposed; elements that come back
                // null are skipped.
                if (TagList != null)
                {
                    VirtualizingCollection<TagWrapper> collection = TagList.GetVirtualizingCollection();
                    if (collection != null)
                    {
                        for (int i = 0; i < collection.Count; i++)
                        {
                            DataWrapper<TagWrapper> wrapper = collection.ElementAtOrDefault(i);
                            if (wrapper != null)
                            {
                                wrapper.Data.UnregisterOnCloneTag(OnCloneTag);
                                wrapper.Data.UnregisterGetItemIndex(GetItemIndex);
                                wrapper.Data.UnregisterOnPropertyChanged(OnTagDataPropertyChanged);
                            }
                        }
                    }
                    TagList.UnregisterPasteNewTag(PasteTags);
                    TagList.UnregisterInsertTag(InsertTag);
                    TagList.UnregisterDataGridSelectionChanged(SelectPropertyForTag);
                    TagList.UnregisterUndoRedoPaste(BeginEndCompoundUndo);
                    TagList.Dispose();
                }
                if (indexTagWrappers != null)
                {
                    indexTagWrappers.Clear();
                    indexTagWrappers = null;
                }
                if (ViewItems != null)
                {
                    ViewItems.Clear();
                    ViewItems = null;
                }
                // TagList is nulled only after the loop above and the collection clears, because
                // the loop still reads it.
                TagList = null;
            }
            disposed = true;
        }

        /// <summary>
        /// Cloned wrappers are looked up in indexTagWrappers by a freshly built IndexTagWrapper, so
        /// a match depends on how IndexTagWrapper compares for equality. Other wrappers are found
        /// by their raw tag object in ViewItems. Both collections are null after Dispose.
        /// </summary>
        public int GetItemIndex(TagWrapper item)
        {
            if (item.IsCloned)
                return indexTagWrappers.IndexOf(new IndexTagWrapper(item));
            return ViewItems.IndexOf(item.RawTagObject());
        }

        public int GetSelectedIndex()
        {
            return TagList.SelectedIndex;
        }

        public void SetSelectedIndex(int newIndex)
        {
            TagList.SelectedIndex = newIndex;
        }

        /// <summary>
        /// The sender's name picks the panel: "btTag" means the tag view, any other button means
        /// the alarm view.
        /// </summary>
        private void HandleTagButtonClick(object sender, RoutedEventArgs e)
        {
            bool isTagButton = ((FrameworkElement)sender).Name == "btTag";
            string name = null;
            // The name is looked up only for these property kinds; for any other selection it
            // stays null.
            if (SelectedTProperty is TPropertyTag || SelectedTProperty is ITPropertyWithMembers || SelectedTProperty is TPropertySampleTag)
            {
                // The first pass takes a tag name, either directly from a TPropertyTag or from the
                // selected member of a property with members when that member is a TPropertyTag.
                name = SelectedTProperty switch
                {
                    TPropertyTag tag => tag.TagName.Text,
                    ITPropertyWithMembers withMembers => (withMembers.SelectedMember as TPropertyTag)?.TagName.Text,
                    _ => null
                };
                // Falls back to the alarm settings name of an array, tag manager or sample tag
                // property. For example, a property with members whose selected member is not a
                // TPropertyTag yields null above and, if it is one of these types, gets its
                // settings name here.
                if (name == null)
                {
                    name = SelectedTProperty switch
                    {
                        TPropertyTagArray1Dim array1Dim => array1Dim.GetAlarmsSettingsName(),
                        TPropertyTagArray2Dim array2Dim => array2Dim.GetAlarmsSettingsName(),
                        TPropertyTagArray3Dim array3Dim => array3Dim.GetAlarmsSettingsName(),
                        TPropertyTagManager tagManager => tagManager.GetAlarmsSettingsName(),
                        TPropertySampleTag sampleTag => sampleTag.GetAlarmsSettingsName(),
                        _ => null
                    };
                }
            }
            // Focus or selection happens only after ShowView has switched panels. The alarm view
            // may receive a null name when nothing matched.
            ShowView(isTagButton);
            if (isTagButton)
                FocusSelectedTag();
            else
                AlarmView.SelectItem(name);
        }
    }
}
