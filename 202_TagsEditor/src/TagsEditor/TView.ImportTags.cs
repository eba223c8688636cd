/*
 * Imports tags from a user-chosen CSV file into the tag list, running the import dialog against a
 * clone of the document's tag manager so the import writes to the copy. The clone's tags then fill
 * the alarm view, paired with the alarms of the first alarm document found through a tag's root
 * manager. New tags, and existing ones when overwrite is set, are gathered; replaced rows are
 * removed and the new tags inserted at position 0, all inside one composed memento so undo treats
 * the import as a single step. The progress popup is closed and focus returned to the list even if
 * the import throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kernel.Tag;
using System.Collections;
using Editors;
using AlarmsEditor;
using System.Windows.Controls.Primitives;
using TagsEditor.Controls;
using System.ComponentModel.DataAnnotations;
using TagsEditor.Controls.TagsList;
using WPFHelpers.DataVirtualization;
using Kernel.Helpers;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using WPFHelpers;
using Kernel;
using System.ComponentModel.Design;
using WPFHelpers.Dialogs;
using ConfigSuite.Internationalization;

namespace TagsEditor
{
    public partial class TView : Grid, IView
    {
        private void ImportTags()
        {
            TagManager clone = (((TDocument)Document).Manager as AbstractTypeString).Clone() as TagManager;
            // Names are upper-cased so matching against imported tags ignores case; a name's
            // position here is later used as the row index of that tag in the virtualizing
            // collection.
            IList<string> tagNames = new List<string>();
            foreach (object tag in ((TDocument)Document).Manager.Tags)
            {
                tagNames.Add(((ITypeString)tag).AtomicName.ToUpper());
            }
            ImportExport importExport = new ImportExport(clone, false);
            importExport.Owner = System.Windows.Application.Current.MainWindow;
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = String.Format("Exported Tag (*.csv) |*.csv");
            openFileDialog.InitialDirectory = Paths.TagsPath;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // ImportClick reads the file name from _file, so it must be set before the
                    // call.
                    importExport._file = openFileDialog.FileName;
                    IList<string> addedTags = new List<string>();
                    // Fills the clone with the imported tags and collects added names in
                    // addedTags.
                    importExport.ImportClick(Document.Name, Document.Path, ref addedTags);
                    AlarmsEditor.ADocument aDocument = new AlarmsEditor.ADocument();
                    // If the clone has no tags, aDocument stays the freshly created ADocument;
                    // otherwise it holds the first non-null lookup result, or null when every
                    // lookup fails.
                    foreach (object tag in clone.Tags)
                    {
                        AbstractTag abstractTag = tag as AbstractTag;
                        if (abstractTag == null)
                            continue;
                        TagManager manager = abstractTag.Parent;
                        if (manager == null)
                            continue;
                        // Climbs to the root manager, because the alarm document is looked up by
                        // the root manager's name.
                        while (manager.GetParent() != null)
                            manager = (TagManager)((AbstractTypeString)manager).GetParent();
                        aDocument = AlarmsEditor.Util.AlarmsUtil.GetAlarmDocument(manager.Name);
                        if (aDocument != null)
                            break;
                    }
                    // With no alarm document, the view is filled with an empty alarm list.
                    AlarmView.FillView(clone.Tags, aDocument != null ? aDocument.Alarms : new List<AlarmItem>());
                    AlarmView.RegisterItemsPropertyChanged(AlarmsPropertyChanged);
                    AlarmView.RegisterItemsPropertyChanging(AlarmsPropertyChanging);
                    document.IsDirty = importExport.DialogResult;
                    ProgressBarPopup.UpdateDescription(StringTable.SplashDescr_LoadingFinish);
                    BeginComposedMemento();
                    List<object> newTags = new List<object>();
                    List<int> newTagIndexes = new List<int>();
                    List<int> delTagIndexes = new List<int>();
                    List<TagWrapper> delTags = new List<TagWrapper>();
                    VirtualizingCollection<TagWrapper> tagObservableCollection = TagList.GetVirtualizingCollection();
                    int index = 0;
                    while (index < clone.Tags.Count)
                    {
                        object tag = clone.Tags[index];
                        int tagIndex = tagNames.IndexOf(((ITypeString)tag).AtomicName.ToUpper());
                        // Example: existing names A and B, imported b and C; without overwrite
                        // only C is kept, with overwrite b also replaces row 1 and both are added.
                        if (tagIndex < 0 || ImportExport.toOverWrite)
                        {
                            if (tagIndex >= 0)
                            {
                                // Both lists are inserted at the front together, so delTagIndexes
                                // and delTags stay paired entry by entry.
                                delTagIndexes.Insert(0, tagIndex);
                                if (tagObservableCollection != null)
                                {
                                    delTags.Insert(0, tagObservableCollection[tagIndex].Data);
                                }
                            }
                            newTagIndexes.Add(index);
                            newTags.Add(tag);
                        }
                        ++index;
                    }
                    if (delTags.Count > 0)
                    {
                        // Records the rows about to be removed, with their indexes, before
                        // RemoveMany takes them out of the collection.
                        InsertManyTagMementos.InsertManyTagMemento mementoInsert = new InsertManyTagMementos.InsertManyTagMemento(delTagIndexes, delTags);
                        PushTagMemento(mementoInsert);
                        tagObservableCollection.RemoveMany(delTagIndexes, delTags);
                    }
                    // Records the positions of the tags being added so the insertion can be
                    // undone.
                    RemoveManyTagMementos.RemoveManyTagMemento mementoRemove = new RemoveManyTagMementos.RemoveManyTagMemento(newTagIndexes);
                    PushTagMemento(mementoRemove);
                    // Imported tags go to the top of the list, at index 0.
                    InsertTags(newTags, 0);
                    EndComposedMemento();
                }
                finally
                {
                    ProgressBarPopup.Close();
                    this.TagList.Focus();
                }
            }
        }

        /// <summary>
        /// True only when the wrapper and its TagObject are non-null and the wrapper reports
        /// IsCloned.
        /// </summary>
        private bool CloneTag(TagWrapper TW) => ForceClone(TW);

        /// <summary>
        /// Gives the row its own copy of the tag (reading TagObject clones it once).
        /// </summary>
        private static bool ForceClone(TagWrapper wrapper)
        {
            // The null check short-circuits before TagObject is touched, and TagObject is read
            // before IsCloned is tested.
            return wrapper != null && wrapper.TagObject != null && wrapper.IsCloned;
        }

        [Serializable]
        private sealed class DelegateCache
        {
            public static readonly DelegateCache Default = new DelegateCache();
            public static Func<UIElement, bool> VisibilityFilter;
            public static Func<int, int> IndexSelector;
            public static Func<TagWrapper, bool> TagChangedFilter;

            internal bool IsElementVisible(UIElement oElement)
            {
                // Both must hold: the element's own Visibility is Visible and WPF's IsVisible is
                // true, so Hidden or Collapsed returns false.
                if (oElement.Visibility == Visibility.Visible)
                    return oElement.IsVisible;
                return false;
            }

            internal int GetIndex(int index)
            {
                // Identity mapping: each index is returned unchanged.
                return index;
            }

            internal bool MarkTagTypesChanged(TagWrapper wrapper)
            {
                // Flags the "TagTypes" property as changed and passes on SetChanged's result.
                return wrapper.SetChanged("TagTypes");
            }
        }

        /// <summary>
        /// Carries the values and the view together as one object.
        /// </summary>
        private sealed class DispatchContext
        {
            public object[] Values;
            public TView View;
        }
    }
}
