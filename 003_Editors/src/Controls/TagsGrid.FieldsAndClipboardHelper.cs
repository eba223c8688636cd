using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Kernel;
using Kernel.Tag;
using Kernel.Helpers;

namespace Editors.Controls
{
    public partial class TagsGrid
    {
        #region Fields
        // The document (group) and server whose tags the grid shows.
        private string currentGroup = "";
        private string currentServer;
        // Rows loaded but not shown yet; ShowClonedItems moves them into oTagsList in batches.
        private List<TagsListItem> pendingItems = new List<TagsListItem>();
        // An unmodified clone of the row being edited.
        private TagsListItem itemOldValue = new TagsListItem();
        private List<TagsListItem> updatedItems = new List<TagsListItem>();
        private int oldSelectedIndex = -1;
        // Set by a paste when a row was added or left out, so the next row keeps the same index.
        private bool keepRowIndex;
        private bool FK6PcB3jse4;
        private bool suspendDeleteUpdates;
        private bool suspendCellTracking;
        private bool _FcancelChange;
        // False while the selection is set in code, so the host is not told of it.
        private bool notifySelectionChange = true;
        // Tells the host which tag the current row holds.
        private Action<string, object> currentTagNotifier = delegate { };
        #endregion

        #region Methods
        /// <summary>
        /// A key typed on a cell that is not being edited starts editing it; the key goes on to the
        /// cell's editor.
        /// </summary>
        private void BeginEditOnKey(DataGridCell cell, string key)
        {
            cell.Focus();
            BeginEdit();
        }

        private void DeleteCOMItems(List<TagsListItem> items)
        {
            foreach (TagsListItem item in items)
                DeleteCOM(item, null);
        }

        /// <summary>
        /// A pending row that is not among the document's tags yet is shown when it names a tag.
        /// </summary>
        private bool HasTagName(TagsListItem item)
        {
            return !string.IsNullOrEmpty(item.Tag);
        }

        /// <summary>
        /// Removes the communication of the row's tag (or dynamic vector); its manager is saved and
        /// its views updated by the next save.
        /// </summary>
        private void DeleteCOM(TagsListItem item, ITag tag)
        {
            if (item == null || string.IsNullOrEmpty(item.Tag))
                return;

            using (var enumerator = new GeneralTagEnumerator("@" + item.Tag, null))
            {
                if (!enumerator.MoveNext())
                    return;

                TagManager manager = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
                if (manager == null)
                    return;

                lock (manager)
                {
                    if (tag == null)
                        tag = manager.GetTag(item.Tag, false);

                    if (!TagManager.IsDummyTag(tag))
                    {
                        using (var commUri = new CommURI(""))
                        {
                            tag.Comm.Value = "";
                            tag.CommUri.Uri = commUri.Uri;
                        }
                        if (!typeStrings.Contains(tag))
                            typeStrings.Add(tag);
                    }
                    else if (enumerator.FindTag(enumerator.Current) is DynamicVector vector)
                    {
                        using (var commUri = new CommURI(""))
                        {
                            vector.Comm = commUri.Uri;
                        }
                        if (!typeStrings.Contains(vector))
                            typeStrings.Add(vector);
                    }
                }

                if (!tagManagers.ContainsKey(manager.Name))
                    tagManagers.Add(manager.Name, manager);
            }
        }

        /// <summary>
        /// Saves the tag managers changed by the grid and updates the views of the changed tags.
        /// </summary>
        private void SaveScadaBase()
        {
            RefreshOpenedViews();
            UpdateListedViews();
        }

        /// <summary>
        /// True when the tag already has the communication the row gives it.
        /// </summary>
        private bool ItemMatchesTag(TagsListItem item, ITag tag)
        {
            if (TagManager.IsDummyTag(tag))
                return false;

            return tag.CommUri.Server == currentServer
                && tag.CommUri.Group == currentGroup
                && tag.CommUri.Item == item.Item;
        }

        /// <summary>
        /// An element of a dynamic vector ("V[2]") also updates the views of its vector.
        /// </summary>
        private void AddImplicitTags(TagsListItem item, ITag tag)
        {
            if (item == null || string.IsNullOrEmpty(item.Tag) || !item.Tag.EndsWith("]"))
                return;

            using (var enumerator = new GeneralTagEnumerator("@" + item.Tag.Substring(0, item.Tag.LastIndexOf('[')), null))
            {
                if (enumerator.MoveNext() && enumerator.FindTag(enumerator.Current) is DynamicVector vector && !typeStrings.Contains(vector))
                    typeStrings.Add(vector);
            }
        }

        private void bTagGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Called by hand with no event when a row is removed; there is then no cell to edit.
            if (e != null)
                OnBeginningEdit(sender, e);
        }

        /// <summary>
        /// The tag picker of the cell keeps the edit open while its tag browser is shown.
        /// </summary>
        private void ConfigureCellTemplate(DataGridCell cell, DataTemplate template)
        {
            TagPicker picker = WPFHelpers.WPFHelper.FindVisualChild<TagPicker>(cell);
            if (picker == null)
                return;

            picker.RegisterOnTagBrowserShow(OnTagBrowserShow);
            picker.RegisterOnTagBrowserClosed(OnTagBrowserClose);
        }

        /// <summary>
        /// Builds the grid's columns from the control's description: one text column per entry.
        /// </summary>
        private void GenerateTagsGrid(DataGrid grid, ControlData control)
        {
            grid.Columns.Clear();
            foreach (KeyValuePair<string, string> column in control.Columns)
                grid.Columns.Add(new DataGridTextColumn { Header = column.Key, Binding = new System.Windows.Data.Binding(column.Value) });
        }
        #endregion
    }

    /// <summary>
    /// The columns of a tags grid: header and the TagsListItem property each column shows.
    /// </summary>
    public class ControlData
    {
        public List<KeyValuePair<string, string>> Columns = new List<KeyValuePair<string, string>>();
    }

    /// <summary>
    /// Clipboard text in the CF_HTML format (the header with the offsets of the HTML and of the
    /// fragment that Windows expects before the HTML of copied cells).
    /// </summary>
    public static class ClipboardHelper
    {
        private const string HeaderFormat = "Version:1.0\r\nStartHTML:{0:0000000000}\r\nEndHTML:{1:0000000000}\r\nStartFragment:{2:0000000000}\r\nEndFragment:{3:0000000000}\r\n";
        private const string HtmlStart = "<HTML>\r\n<BODY>\r\n<!--StartFragment-->";
        private const string HtmlEnd = "<!--EndFragment-->\r\n</BODY>\r\n</HTML>";

        /// <summary>
        /// Wraps the HTML rows of the copied cells in a table and the CF_HTML header whose byte
        /// offsets locate the document and the fragment.
        /// </summary>
        public static void GetClipboardContentForHtml(StringBuilder content)
        {
            content.Insert(0, "<TABLE>");
            content.Append("</TABLE>");
            int headerLength = string.Format(HeaderFormat, 0, 0, 0, 0).Length;
            int fragmentLength = Encoding.UTF8.GetByteCount(content.ToString());
            int startHtml = headerLength;
            int startFragment = startHtml + Encoding.UTF8.GetByteCount(HtmlStart);
            int endFragment = startFragment + fragmentLength;
            int endHtml = endFragment + Encoding.UTF8.GetByteCount(HtmlEnd);

            content.Insert(0, string.Format(HeaderFormat, startHtml, endHtml, startFragment, endFragment) + HtmlStart);
            content.Append(HtmlEnd);
        }
    }
}
