/*
 * Decides, for each entry in driverItems, whether its communication settings must be pushed again
 * through UpdateComm. Items that were renamed or removed are checked with IsTagConfigured, and a
 * conflict is not applied at once but recorded as an error for that item. The remaining items are
 * compared with the live tag found through TagManager and updated only when their configuration
 * differs. Any recorded conflicts are shown together in a TagsGridErrors dialog, and the actions
 * the user picks there are then applied. A grid handler validates the current row whenever it
 * changes.
 */
using System;
using ConfigSuite.Internationalization;
using Editors;
using Editors.Controls;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WPFHelpers.Controls;
using WPFHelpers.MockHelper;
using ConfigSuite.ProjectSettings;

namespace DriverEditor
{
    /// <summary>
    /// Interactions logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ICommunicationView
    {
        #region private methods


        public void UpdateCommTags()
        {
            // Each driver item is visited once in the loop, so each key is added at most once.
            Dictionary<IDriverItem, TagsListErrorItem> errors = new Dictionary<IDriverItem, TagsListErrorItem>();
            foreach (IDriverItem i in driverItems)
            {
                TagsListErrorItem tagsListError;
                // The rename check ignores case, so OldTag "tank1" with Tag "TANK1" counts as no
                // rename and falls through to the checks below.
                if (!string.IsNullOrEmpty(i.OldTag) && !i.OldTag.ToUpper().Equals(i.Tag.ToUpper()))
                {
                    // The old communication is removed before the conflict check, so it is gone
                    // even when the update waits for the dialog.
                    RemoveComm(i);
                    if (IsTagConfigured(i))
                    {
                        tagsListError = new TagsListErrorItem() { Tag = new TagsListItem() { Tag = i.Tag, Action = TGAction.OnlyModify } };
                        tagsListError.Message = string.Format(StringTable.TagsGrid_CommConfiguredAnotherServer, i.Tag);
                        errors.Add(i, tagsListError);
                        continue;
                    }
                    else
                    {
                        UpdateComm(i);
                        continue;
                    }
                }
                // A removed item that is not being renamed reaches this branch. A conflict here is
                // offered as Replaced rather than OnlyModify.
                if (RemovedItems.Contains(i))
                {
                    if (IsTagConfigured(i))
                    {
                        tagsListError = new TagsListErrorItem() { Tag = new TagsListItem() { Tag = i.Tag, Action = TGAction.Replaced } };
                        tagsListError.Message = string.Format(StringTable.TagsGrid_CommConfiguredAnotherServer, i.Tag);
                        errors.Add(i, tagsListError);
                        continue;
                    }
                    else
                    {
                        UpdateComm(i);
                        continue;
                    }
                }
                // If the prefixed name yields no tag, the item is skipped without any update.
                TagEnumerator? tn = new GeneralTagEnumerator("@" + i.Tag, null);
                if (!tn.MoveNext())
                {
                    continue;
                }
                string sdriver = ((char)64).ToString();
                // When no manager is found for the main tag and the name starts with the prefix
                // character, the lookup is retried with that first character stripped.
                TagManager? itag = TagManager.GetManagerFromTagName(tn.Current.MainTag);
                if (itag == null && tn.Current.MainTag.StartsWith(sdriver))
                {
                    itag = TagManager.GetManagerFromTagName(tn.Current.MainTag.Substring(1));
                }
                if (itag == null)
                {
                    tn.Dispose();
                    tn = null;
                    continue;
                }
                // The tag lookup uses the same retry: a dummy result for a prefixed name is looked
                // up again without the prefix.
                ITag? realTag = itag.GetTag(i.Tag, false);
                if (TagManager.IsDummyTag(realTag) && i.Tag.StartsWith(sdriver))
                {
                    realTag = itag.GetTag(i.Tag.Substring(1), false);
                }
                // Items whose configuration matches the live tag are left untouched.
                if (i.hasChangeConfig(realTag))
                {
                    UpdateComm(i);
                    continue;
                }
            }
            if (errors.Count > 0)
            {
                TagsGridErrors tagsGrid = new TagsGridErrors(errors.Values.ToList());
                // No owner window is set when running under unit tests.
                if (!ProjectSettingsHandler.IsUnitTest)
                {
                    tagsGrid.Owner = Mock.MainWindow;
                    tagsGrid.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                Mock.notification.genericWindow = tagsGrid;
                bool? result = Mock.notification.GenericShowDialog();
                // A null or false dialog result counts as cancel, and none of the chosen actions
                // is applied.
                if (result.GetValueOrDefault())
                {
                    foreach (object item in Mock.notification.updateCommItems)
                    {
                        TagsListItem tagsListItem = (TagsListItem)item;
                        // Each row picked in the dialog is traced back to its driver item: first
                        // the error entry with the same tag name, then the dictionary pair that
                        // holds that entry.
                        TagsListErrorItem? errorItem = errors.Values.FirstOrDefault(x => x.Tag.Tag == tagsListItem.Tag);
                        KeyValuePair<IDriverItem, TagsListErrorItem> errorEntry = errors.FirstOrDefault(x => x.Value == errorItem);
                        if (tagsListItem.Action == TGAction.OnlyModify || tagsListItem.Action == TGAction.Replaced)
                        {
                            UpdateComm(errorEntry.Key);
                            continue;
                        }
                        if (tagsListItem.Action == TGAction.Write)
                        {
                            // Write drops the first driver item whose Tag equals the row's tag,
                            // and this comparison is case-sensitive.
                            IDriverItem? driverItem = driverItems.FirstOrDefault(x => x.Tag == tagsListItem.Tag);
                            if (driverItem != null)
                            {
                                driverItems.Remove(driverItem);
                            }
                        }
                    }
                }
                // The errors are cleared after the dialog whatever its result.
                errors.Clear();
            }
        }

        private void OnGridCurrentItemChanged(object sender, RoutedEventArgs e)
        {
            // The current row is validated only when a grid and a current item both exist.
            DataGridFix dg = GetGrid();
            if (dg != null)
            {
                if (dg.CurrentItem != null)
                {
                    ValidateUpdateItem(dg.CurrentItem as IDriverItem);
                }
            }
        }
        #endregion private methods
    }
}
