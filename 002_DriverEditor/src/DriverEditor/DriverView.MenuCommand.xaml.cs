/*
 * Dispatches the editor's menu commands for a driver grid: the save variants, inserting and
 * removing rows, undo, redo and tag integration. A save removes empty rows, validates each item
 * and refuses tags that appear more than once. It then saves the document, persists the collected
 * tag managers and refreshes the views of changed tags. Finally it clears the pending change lists
 * and reloads the grid.
 */
using System.Windows.Controls;
using Kernel.Helpers.Drivers;
using System.Linq;
using System.Collections.Generic;
using Editors.Controls;
using ConfigSuite.Internationalization;
using Kernel.Tag;

namespace DriverEditor
{
    public partial class DriverView
    {
        public void MenuCommand(string cmd)
        {
            if (cmd == "Save" || cmd == "SaveAll" || cmd == "SaveAs")
            {
                RemoveEmptyItems();
                RefreshItems(true);
                SetDriverKeyProperties();

                foreach (var driverItem in Items)
                {
                    ValidateUpdateItem(driverItem);

                    // The check runs inside the loop, so earlier items are already validated when
                    // the first duplicate stops the save; empty tags may repeat.
                    if (Items.Count(x => x.Tag == driverItem.Tag) > 1 && !string.IsNullOrEmpty(driverItem.Tag))
                    {
                        WPFHelpers.MockHelper.Mock.notification.Show(string.Format(StringTable.DriverTagConfigTwice, driverItem.Tag), StringTable.Warning);
                        return;
                    }
                }

                if (!CanSaveDocuments(Document.Editor.Container))
                    return;

                bool savedAs = false;

                if (cmd == "Save" || cmd == "SaveAll")
                    Document.Save();
                else
                {
                    Document.SaveAs();
                    savedAs = true;
                }

                // Returning here leaves AddedItems, RemovedItems and the pending tag lists
                // untouched, so a later save still processes them.
                if (((DriverDocument)Document).SaveCancel)
                    return;

                // After a save-as, every item in driverItems has its OldTag cleared.
                if (savedAs)
                {
                    foreach (var driverItem in driverItems)
                    {
                        driverItem.OldTag = "";
                    }
                }

                // When managersToSave is null it becomes an empty dictionary, so the manager save
                // loop below simply runs zero times.
                if (managersToSave == null)
                    managersToSave = new Dictionary<string, TagManager>();

                foreach (var addedItem in AddedItems)
                {
                    RemoveComm(addedItem);
                }

                UpdateCommTags();

                foreach (var kvp in managersToSave)
                {
                    // Each manager is saved while holding a lock on that manager instance, so the
                    // save waits for any other code locking the same object.
                    lock (kvp.Value)
                    {
                        kvp.Value.Save();
                    }
                }

                for (int i = 0; i < tagsToUpdateView.Count; i++)
                {
                    var tag = tagsToUpdateView[i];
                    ViewUpdater.OnUpdateView(tag, null);

                    string exported = "";

                    if (tag is ITag itag)
                        exported = itag.Name.ValueString;
                    else if (tag is DynamicVector vector)
                        exported = TagManager.GetVectorFullName(vector);

                    // Only the segment after the first slash is kept: "Group/Tag" gives "Tag", and
                    // "a/b/c" gives "b".
                    if (exported.Contains('/'))
                        exported = exported.Split('/')[1];

                    ViewUpdater.OnUpdateOpenedViewGrid(exported, Document.FullNameDocument);
                }

                // These lists are cleared only after a save that was not cancelled. The grid is
                // then reloaded and the undo history is dropped, so undo cannot reach back past a
                // save.
                managersToSave.Clear();
                AddedItems.Clear();
                RemovedItems.Clear();
                tagsToUpdateView.Clear();

                LoadDocumentGrid(Document as DriverDocument);

                undoRedoHistory.Clear();

                contentChanged?.Invoke(this, null);
            }
            else if (cmd == "InsertDriverItem")
            {
                RefreshItems(true);
            }
            else if (cmd == "RemoveDriverItem")
            {
                var rowsIndexes = new List<int>();

                var grid = GetGrid();
                if (grid == null)
                    return;

                // Several selected cells in one row map to the same index, and that index is added
                // only once.
                foreach (DataGridCellInfo itemInfo in grid.SelectedCells)
                {
                    if (rowsIndexes.Contains(FindItemIndex(grid, itemInfo.Item as IDriverItem)))
                        continue;

                    rowsIndexes.Add(FindItemIndex(grid, itemInfo.Item as IDriverItem));
                }

                RemoveSelectedItems(rowsIndexes, false);
                rowsIndexes.Clear();
            }
            else if (cmd == "Undo") Undo();
            else if (cmd == "Redo") Redo();
            else if (cmd == "TagIntegration")
            {
                TagIntegration();
            }
        }
    }
}
