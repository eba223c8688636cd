using ConfigSuite.Internationalization;
using DriverEditor;
using Editors;
using Kernel;
using Kernel.ProjectInfo;
using Kernel.Tag;
using Memento;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers;
using WPFHelpers.Dialogs;
using System.Diagnostics;
using TagsEditor.Controls.TagsList;
using WPFHelpers.DataVirtualization;
using ConfigSuite;
using EditorSupport;

namespace TagsEditor
{
    /// <summary>
    /// Interaction logic for TView.xaml
    /// </summary>
    public partial class TView : Grid, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// Verifies, against the license, whether the tags on the tag list can be created
        /// </summary>
        /// <returns>True if they can be created; False otherwise</returns>
        private bool CanCreateTags()
        {
            var tags = 0;
            var index = 0;
            var existing = 0;
            var list = ((TDocument)Document).Manager.Tags;

            foreach (var item in indexTagWrappers)
            {
                TagWrapper tag = item.Wrapper;
                // A row without a wrapper gets one built from the manager's tag at the same
                // position, so index must advance in step with indexTagWrappers.
                if (tag == null) tag = new TagWrapper(this, list[index]);
                tags += TagManager.findNumberOfTags(tag.TagObject);
                index++;
            }

            foreach (var item in ViewItems)
                existing += TagManager.findNumberOfTags(item);

            // Only growth is checked against the license. If the list holds no more tag units than
            // the view already had, nothing new is being created.
            if (tags <= existing) return true;
            if (!document.IsDTE) return LicenseInfo.CanCreateNewTag(tags - existing);

            var structs = TagManager.getTagsWithDataType(Kernel.Helpers.Paths.GetParcialPath(Document.FullName));
            // A value of zero or less means no tags use this data type, so the count cannot grow
            // and no license check is needed.
            if (structs <= 0) return true;

            // In a DTE document each tag counts once per tag using its type, so both totals are
            // scaled by structs. For example, 5 tags against 3 existing with structs 4 asks the
            // license for 8.
            tags *= structs;
            existing *= structs;
            return LicenseInfo.CanCreateNewTag(tags - existing);
        }

        /// <summary>
        /// Verifies if there is any error on the list of tags
        /// </summary>
        /// <returns>True if no, False if yes</returns>
        private bool HasTagErrors()
        {
            for (int i = 0; i < TagList.Items.Count; i++)
            {
                // Rows that are not yet loaded may be null; those are skipped rather than counted
                // as errors.
                var item = (DataWrapper<TagWrapper>)TagList.Items[i];
                if (item != null)
                    if (item.Data.HasErrors)
                    {
                        CustomMessageBox.Show(Window.GetWindow(this), StringTable.Tag_Save_Error_Name);
                        return false;
                    }
            }
            return true;
        }

        /// <summary>
        /// Verifies the data types of the tags on the list for cross references
        /// Generates an error when a tag's data type is cross-referenced
        /// </summary>
        private void VerifyCrossReferences()
        {
            // Only DTE documents are checked; the first tag whose type is cross-referenced aborts
            // the check by throwing with that tag's name.
            if (((TDocument)Document).IsDTE)
                for (int i = 0; i < TagList.Items.Count; i++)
                {
                    if (TagList.Items[i] == null) continue;
                    TagWrapper tag = ((DataWrapper<TagWrapper>)TagList.Items[i]).Data;
                    if (TagManager.VerifyUDTCrossReference(((TDocument)Document).Manager.Name, tag.Type))
                    {
                        throw new NamedException(tag.Name);
                    }
                }
        }

        /// <summary>
        /// Finds the first new tag name not yet used and inserts a tag with it
        /// </summary>
        private void InsertTag()
        {
            // The flag stays raised for the whole insert and is lowered only at the end.
            isCloning = true;

            string name = "";
            int num = 0;
            while (true)
            {
                // Numbering starts at 1 and stops at the first name not taken by the tag map
                // (non-DTE only, matched upper-case), the current list or the renamed names.
                num++;
                name = StringTable.InsertTag_NewTag + num;
                if (!((TDocument)Document).IsDTE)
                    if (TagManager.TagsMap.ContainsKey(name.ToUpper()))
                        continue;
                if (TagNameSet.Contains(name))
                    continue;
                if (ChangedTagNameSet.Contains(name))
                    continue;
                break;
            }

            // Adiciona em memória
            DataWrapper<TagWrapper> wrapper = Insert(null, name);
            // The insert is recorded so that undo removes this last tag.
            this.undoHistory.Do(new LastTagMementos.RemoveLastTagMemento());

            foreach (var item in TagList.Items)
                if (item != null && wrapper.Data.Name == ((DataWrapper<TagWrapper>)item).Data.Name)
                {
                    TagList.SetFocusTagName(TagList.Items.IndexOf(item), true);
                    break;
                }
            document.IsDirty = true;

            isCloning = false;
        }
    }
}
