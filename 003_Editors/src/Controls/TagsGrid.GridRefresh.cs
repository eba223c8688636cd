/*
 * Keeps the tag list behind the grid in step with edits and with tag changes made elsewhere. Typed
 * or pasted text is pushed into a cell's editor and committed, and a new row can be added. The
 * Group part of each listed tag's comm address can be rewritten and saved, and a deleted tag can
 * be dropped from the list. The grid is rebuilt through a static delegate, and any tag missing
 * after the rebuild is logged. The steps share oTagsList, itemOldValue and keepRowIndex.
 */
using Kernel;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers;
using WPFHelpers.Controls;
using Media = System.Windows.Media;

namespace Editors.Controls
{
    /// <summary>
    /// Class that handles de user interface for adding,editing, deleting and grouping tags.
    /// </summary>
    public partial class TagsGrid : DataGridFix, IDisposable
    {
        #region Methods

        // Private Methods

        /// <summary>
        /// Edit the next cell in grid.
        /// </summary>
        /// <param name="grid">DataGrid to edit the cell.</param>
        /// <param name="currentRow">Number of current row in the grid.</param>
        /// <param name="currentColumn">Number of current columns in the grid.</param>
        /// <param name="text">New value for the cell.</param>
        private bool HandleManualKeyEdit(TagsGrid grid, int currentRow, int currentColumn, string text)
        {
            // Empty or null text returns false at once, so no cell goes into edit mode and no row
            // is added.
            if (String.IsNullOrEmpty(text))
            {
                return false;
            }
            // Applying the template and updating layout first means the cell's visual children
            // exist before GetCell and the later FindVisualChild lookups run.
            grid.ApplyTemplate();
            grid.UpdateLayout();
            DataGridCell oSelectedCell = DataGridHelper.GetCell(grid, currentRow, currentColumn);

            if (oSelectedCell != null)
            {
                oSelectedCell.IsEditing = true;
                ContentPresenter m_selectedObject = oSelectedCell.Content as ContentPresenter;
                m_selectedObject.ApplyTemplate();
                m_selectedObject.UpdateLayout();

                // The cell's previous Tag and Item are kept in itemOldValue. A cell with no
                // TagsListItem gets a new empty item, which is appended to oTagsList and recorded
                // with empty old values; the check after the commit depends on those empty values.
                if (m_selectedObject.Content is TagsListItem)
                {
                    itemOldValue.Tag = (m_selectedObject.Content as TagsListItem).Tag;
                    itemOldValue.Item = (m_selectedObject.Content as TagsListItem).Item;
                }
                else
                {
                    m_selectedObject.Content = new TagsListItem();
                    oTagsList.Add(m_selectedObject.Content as TagsListItem);
                    itemOldValue.Tag = "";
                    itemOldValue.Item = "";
                }

                // Column 0 is filled through a TagPicker and column 1 through a PhiTextBox. Any
                // other column index changes nothing but still goes through the commit below.
                if (currentColumn == 0)
                {
                    TagPicker tPicker = WPFHelper.FindVisualChild<TagPicker>(m_selectedObject);

                    if (tPicker != null)
                    {
                        (m_selectedObject.Content as TagsListItem).Tag = text;
                        tPicker.IsPasting = true;
                        tPicker.NameTag = text;
                    }
                }
                else if (currentColumn == 1)
                {
                    PhiTextBox pbdTags = WPFHelper.FindVisualChild<PhiTextBox>(m_selectedObject);
                    if (pbdTags != null)
                    {
                        pbdTags.Focus();
                        pbdTags.Valor = text;
                    }
                }

                // Leaving edit mode and then calling OnCellEditEnding with Commit runs the grid's
                // own end-of-edit handling, as if the user had committed this cell.
                oSelectedCell.IsEditing = false;
                DataGridRow oRow = DataGridHelper.GetRow(grid, currentRow);
                grid.OnCellEditEnding(new DataGridCellEditEndingEventArgs(oSelectedCell.Column, oRow, m_selectedObject, DataGridEditAction.Commit));

                // While keepRowIndex is set, a row that started empty and still has an Item of ""
                // after the commit is taken out of oTagsList again. Any other outcome clears
                // keepRowIndex.
                if (keepRowIndex && (m_selectedObject.Content as TagsListItem).Item == "" && itemOldValue.Tag == "")
                {
                    oTagsList.Remove(m_selectedObject.Content as TagsListItem);
                }
                else
                {
                    keepRowIndex = false;
                }
            }
            // TryAddNewItem runs even when no cell was found. The result is true only while
            // keepRowIndex is still set; otherwise FK6PcB3jse4 is returned.
            TryAddNewItem();
            if (!keepRowIndex)
            {
                return FK6PcB3jse4;
            }
            return true;
        }

        // Public Methods

        /// <summary>
        /// Update the grouping name for multiple tags
        /// </summary>
        /// <param name="groupName"></param>
        public void UpdateGroupName(string groupName)
        {
            // A single CommURI is reused for every tag and disposed once at the end. For each tag,
            // Server and Item are copied from its current address and only Group is replaced
            // before the tag's manager saves.
            ICommURI nCommUri = new CommURI("");
            GeneralTagEnumerator tagListWithEsclavos = null;
            for (int i = 0; i < this.oTagsList.Count; i++)
            {
                tagListWithEsclavos = new GeneralTagEnumerator("@" + this.oTagsList[i].Tag, null);
                if (tagListWithEsclavos.MoveNext())
                {
                    TagManager TManager = TagManager.GetManagerFromTagName(tagListWithEsclavos.Current.MainTag);
                    // A missing manager ends the whole update at that tag, so later tags in the
                    // list keep their old group.
                    if (TManager == null)
                    {
                        return;
                    }
                    var itemGroup = TManager.GetTag(this.oTagsList[i].Tag, false);
                    nCommUri.Server = itemGroup.CommUri.Server;
                    nCommUri.Group = groupName;
                    nCommUri.Item = itemGroup.CommUri.Item;
                    itemGroup.Comm.Value = nCommUri.Uri;
                    TManager.Save();
                }
                tagListWithEsclavos.Dispose();
                tagListWithEsclavos = null;
            }
            if (nCommUri != null)
            {
                nCommUri.Dispose();
                nCommUri = null;
            }
        }

        /// <summary>
        /// Update grid rows when a tag has been deleted.
        /// </summary>
        /// <param name="tag">Tag to remove.</param>
        /// <param name="oldGroup">Group name wehere the tag has been removed.</param>
        public void UpdateGrid(ITag tag, string oldGroup)
        {
            // While suspendDeleteUpdates is set, deletions are not reflected in the grid.
            if (suspendDeleteUpdates)
            {
                return;
            }
            if (tag != null)
            {
                // The tag name is resolved with an "@" prefix and matched against list entries
                // with CompareTo. Only the first match is removed before the view refreshes.
                var mainTagEnum = new GeneralTagEnumerator("@" + tag.Name.ValueString, null);
                if (mainTagEnum.MoveNext())
                {
                    for (int i = 0; i < this.oTagsList.Count; i++)
                    {
                        if (this.oTagsList[i].Tag.CompareTo(mainTagEnum.Current.TagName) == 0)
                        {
                            oTagsList.RemoveAt(i);
                            this.Items.Refresh();
                            break;
                        }
                    }
                }
                mainTagEnum.Dispose();
                mainTagEnum = null;
            }
        }

        /// <summary>
        /// Method for refreshing the grid if the selected group or driver has been remove during 
        /// the user session.
        /// </summary>
        public void RefreshTGrid()
        {
            // Nothing is rebuilt when no refresh handler is registered, while a cell is being
            // edited, or during a paste, so an edit in progress is not replaced.
            if (refreshEventInvokeList == null)
            {
                return;
            }
            if (IsEditingCell)
            {
                return;
            }
            if (IsPasting)
            {
                return;
            }

            // The snapshot is taken before the rebuild and holds each non-empty name without "@"
            // and trimmed. For example, " @Pump1" is stored as "Pump1".
            List<string> newList = new List<string>();
            foreach (TagsListItem tag in oTagsList)
            {
                if (!string.IsNullOrEmpty(tag.Tag))
                {
                    newList.Add(tag.Tag.Replace("@", "").Trim());
                }
            }

            // InitializeTagsGrid refills oTagsList from currentGroup and currentServer.
            InitializeTagsGrid(currentGroup, currentServer);
            this.Items.Refresh();

            ///Here is where we check if a tag has been removed.
            ///
            foreach (string repTag in newList)
            {
                // The comparison is case-insensitive because both sides are upper-cased. If the
                // snapshot has "Pump1" and no rebuilt entry equals "PUMP1" after upper-casing, an
                // Info message naming "@Pump1" and the group is logged.
                string upperTag = repTag.ToUpper();
                if ((oTagsList.ToList<TagsListItem>().Find(t => t.Tag.ToUpper() == upperTag)) == null)
                {
                    Logger.Log(MessageSeverity.Info, new MessageData(string.Format(StringTable.DriverView_TagHasBeenRemoved, "@" + repTag, currentGroup), currentGroup));
                }
            }
        }

        /// <summary>
        /// Static entry point that forwards to whatever handler refreshEventInvokeList holds.
        /// </summary>
        public static void RefreshGrid()
        {
            // Does nothing when no handler is assigned.
            if (refreshEventInvokeList != null)
            {
                refreshEventInvokeList();
            }
        }

        /// <summary>
        /// The argument is cast to TagsListItem only when a handler exists; any other object then
        /// throws InvalidCastException.
        /// </summary>
        public void OnInsertNewTag(object oTag)
        {
            if (insertNewTagEventInvokeList != null)
                insertNewTagEventInvokeList((TagsListItem)oTag);
        }

        /// <summary>
        /// Reads and writes the canOrder field directly.
        /// </summary>
        public bool CanOrderCollection
        {
            get { return this.canOrder; }
            set { canOrder = value;} 
        }

        #endregion Methods 
    }
}
