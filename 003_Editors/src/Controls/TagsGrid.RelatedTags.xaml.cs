/*
 * Clears the communication binding of tags behind grid rows and removes selected rows.
 * GetRelatedTags looks up a row's tag through a "@"-prefixed enumerator and finds its TagManager.
 * It then resets either a real tag's Comm, group, server and URI, or the Comm of a dummy tag's
 * DynamicVector. Both paths record the manager in tagManagers by name and the changed object in
 * typeStrings, each at most once. ProcessSelectedItemsStructure gathers selected rows and passes
 * them to RemoveItemsList in one call.
 */
using Kernel;
using Kernel.Tag;
using Kernel.Helpers;
using WPFHelpers;
using WPFHelpers.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Dialogs;
using System.Collections.Generic;
using WPFHelpers.Utils;
using System.Windows.Controls.Primitives;
using System.Linq;

namespace Editors.Controls
{
    public partial class TagsGrid : DataGridFix, IDisposable
    {
        /// <summary>
        /// Resolves the tag named by cur through its related entry, resets its communication
        /// settings and records it with its manager; a non-dummy tag is changed only when its group
        /// equals currentGroup.
        /// </summary>
        private void GetRelatedTags(TagsListItem cur, ITag dataTag = null)
        {
            using (var enumerator = new GeneralTagEnumerator("@" + cur.Tag, null))
            {
                // No match flags the edit for cancellation through _FcancelChange and tells the
                // user before returning.
                if (!enumerator.MoveNext())
                {
                    string msg = string.Format(ConfigSuite.Internationalization.StringTable.TagsGrid_TagPropertyError, dataTag.AtomicName);
                    _FcancelChange = true;
                    CustomMessageBox.Show(msg, "Tag is UDT");
                    return;
                }

                TagManager manager = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
                if (manager == null)
                    return;

                // A caller-supplied dataTag is used as is; only when none is given is it fetched
                // from the manager by the row's tag name.
                if (dataTag == null) dataTag = manager.GetTag(cur.Tag, false);

                if (!TagManager.IsDummyTag(dataTag))
                {
                    // Tags bound to another group are left untouched and not recorded.
                    if (currentGroup != dataTag.CommUri.Group)
                        return;

                    // The Uri of an empty CommURI is copied onto the tag, and the CommURI is
                    // disposed once copied.
                    using (var commUri = new CommURI(""))
                    {
                        dataTag.Comm.Value = "";
                        _FcancelChange = false;
                        dataTag.CommUri.Group = "";
                        dataTag.CommUri.Server = ServerType.None.ToString();
                        dataTag.CommUri.Uri = commUri.Uri;
                    }

                    if (tagManagers == null) tagManagers = new Dictionary<string, TagManager>();

                    if (!tagManagers.ContainsKey(manager.Name)) tagManagers.Add(manager.Name, manager);

                    if (!typeStrings.Contains(dataTag))
                    {
                        typeStrings.Add(dataTag);
                    }
                    return;
                }

                // A dummy tag's binding is reset on the DynamicVector that the enumerator finds
                // for the current entry, so that object is reset and recorded instead.
                var v = enumerator.FindTag(enumerator.Current) as DynamicVector;
                if (v == null)
                    return;

                using (var commUri = new CommURI(""))
                {
                    v.Comm = commUri.Uri;

                    // tagManagers is created only in the non-dummy branch, so this branch
                    // assumes an earlier call has created it.
                    if (!tagManagers.ContainsKey(manager.Name))
                    {
                        tagManagers.Add(manager.Name, manager);
                    }

                    if (!typeStrings.Contains(v))
                    {
                        typeStrings.Add(v);
                    }
                }
            }
        }

        private void ProcessSelectedItemsStructure(System.Windows.Controls.DataGrid dataGrid)
        {
            var removeList = new System.Collections.Generic.List<TagsListItem>();
            foreach (object item in dataGrid.SelectedItems)
            {
                if (item is TagsListItem tagsListItem)
                {
                    // The row at the last index of Items is never collected, so it survives the
                    // removal.
                    if (Items.IndexOf(item) < Items.Count - 1)
                    {
                        removeList.Add(tagsListItem);
                    }
                }
            }
            // Removal runs after the loop, so the selection is not changed while it is being
            // enumerated.
            RemoveItemsList(removeList);
        }

    }
}
