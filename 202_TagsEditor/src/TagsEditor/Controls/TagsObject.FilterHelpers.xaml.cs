/*
 * Filters the tags grid by per-column text. Helpers walk up from an element's templated parent to
 * find the column header text or menu label that names the column. StoreEditedValue commits any
 * pending cell edit, then records or clears the filter text for that name in tagLookup, refreshes
 * View and updates the sort icons. MatchesTagData tests one wrapped tag against every stored
 * filter. Filter keys are localized column titles, so storing and matching must use the same
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ConfigSuite;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.DataVirtualization;
using TagsEditor.Controls.TagsList;

namespace TagsEditor.Controls
{
    public partial class TagsObject : UserControl, IDisposable
    {
        /// <summary>
        /// Returns null unless the element's templated parent is a ContentPresenter. Otherwise the
        /// key comes from the header or menu that owns the presenter.
        /// </summary>
        private string ResolveCellKey(FrameworkElement element)
        {
            if (element != null)
            {
                if (element.TemplatedParent is ContentPresenter ret)
                    return CustomFilterColumnTitle(ret);
            }
            return null;
        }
        private string CustomFilterColumnTitle(ContentPresenter topicPresenter)
        {
            if (topicPresenter != null)
            {
                // For a grid header, the key is the header content's ToString(). An empty header
                // content yields null.
                if (topicPresenter.TemplatedParent is DataGridColumnHeader column)
                {
                    if (column.Content != null)
                        return column.Content.ToString();
                }
                else if (topicPresenter.TemplatedParent is MenuItem menuItem)
                    return ResolveMenuLabel(menuItem);
            }
            return null;
        }

        private string ResolveMenuLabel(MenuItem item)
        {
            if (item != null)
            {
                Menu menu = null;
                // Handles an item nested one level under another MenuItem, or placed directly
                // under a Menu. Deeper nesting leaves menu null, so the method returns null.
                if (item.Parent is MenuItem menuItem)
                    menu = menuItem.Parent as Menu;
                else if (item.Parent is Menu parentMenu)
                    menu = parentMenu;
                // The label is the Grid's first child, and only when that child is a TextBlock. An
                // empty Grid or any other first child yields null.
                if (menu != null && menu.Parent is Grid grid)
                    if (grid.Children.Count > 0 && grid.Children[0] is TextBlock text)
                        return text.Text;
            }
            return null;
        }

        private PhiTextBox FindFilterBox(FrameworkElement element)
        {
            if (element != null)
                if (element.TemplatedParent is ContentPresenter content)
                    if (content.ContentTemplate.FindName("ptbFilter", content) is PhiTextBox filterText)
                        return filterText;
            return null;
        }

        private void StoreEditedValue(string columnName, string filterName)
        {
            // Finishes an in-progress cell edit and commits it before the filter set changes and
            // the view refreshes.
            if (dgTags != null && dgTags.CurrentItem != null && dgTags.CurrentColumn != null)
            {
                DataGridCell cell = DataGridHelper.GetCell(dgTags, Items.IndexOf(dgTags.CurrentItem), dgTags.CurrentColumn.DisplayIndex);
                if (cell != null && cell.IsEditing)
                {
                    cell.IsEditing = false;
                    dgTags.CommitEdit();
                }
            }
            if (tagLookup == null)
                tagLookup = new Dictionary<string, string>();
            // A null or empty filter removes the column's entry, and any other text adds or
            // replaces it. For example, "" for Name deletes the Name filter, while "AB" stores or
            // overwrites it.
            if (tagLookup.ContainsKey(columnName))
            {
                if (string.IsNullOrEmpty(filterName))
                    tagLookup.Remove(columnName);
                else
                    tagLookup[columnName] = filterName;
            }
            else if (!string.IsNullOrEmpty(filterName))
                tagLookup.Add(columnName, filterName);
            // Re-evaluates the view against the new filter set, returns focus to the grid and
            // updates the sort icons.
            View.Refresh();
            dgTags.Focus();
            UpdateSortIcons();
        }

        private bool MatchesTagData(object item)
        {
            // The item passes when tagLookup is null or the item is not a DataWrapper<TagWrapper>.
            // Otherwise every filter must match.
            bool ret = true;
            if (tagLookup == null)
                return ret;
            if (item is DataWrapper<TagWrapper> wrapper)
                foreach (KeyValuePair<string, string> filter in tagLookup)
                {
                    // The filter text is uppercased, and so are the text fields it is compared
                    // with, so those comparisons ignore case. A Name of "abc" is compared as
                    // "ABC". Numeric sizes are compared as plain digit strings.
                    string filterString = filter.Value.ToUpper();
                    if (filter.Key == ConfigSuite.Internationalization.StringTable.TagsObject_ColumnX)
                        ret = IsWildcardMatch(filterString, wrapper.Data.Size1.ToString());
                    else if (filter.Key == ConfigSuite.Internationalization.StringTable.TagsObject_RowY)
                        ret = IsWildcardMatch(filterString, wrapper.Data.Size2.ToString());
                    else if (filter.Key == ConfigSuite.Internationalization.StringTable.TagsObject_PlainZ)
                        ret = IsWildcardMatch(filterString, wrapper.Data.Size3.ToString());
                    else if (filter.Key == ConfigSuite.Internationalization.StringTable.TagsObject_Dynamic)
                        ret = IsWildcardMatch(filterString, wrapper.Data.Dynamic.ToString().ToUpper());
                    else if (filter.Key == ConfigSuite.Internationalization.StringTable.TagsObject_Name)
                        ret = IsWildcardMatch(filterString, wrapper.Data.Name.ToUpper());
                    else if (filter.Key == ConfigSuite.Internationalization.StringTable.TagsObject_Type)
                        ret = IsWildcardMatch(filterString, wrapper.Data.Type.ToUpper());
                    else if (filter.Key == ConfigSuite.Internationalization.StringTable.TagsObject_Array)
                    {
                        string dimensionString;
                        // Dimensions 0 to 3 map to the uppercased TagComboBoxDim0–3 strings. Any
                        // other value is compared as its number, so 5 becomes "5".
                        switch (wrapper.Data.Dimension)
                        {
                            case 0:
                                dimensionString = ConfigSuite.Internationalization.StringTable.TagComboBoxDim0.ToUpper();
                                break;
                            case 1:
                                dimensionString = ConfigSuite.Internationalization.StringTable.TagComboBoxDim1.ToUpper();
                                break;
                            case 2:
                                dimensionString = ConfigSuite.Internationalization.StringTable.TagComboBoxDim2.ToUpper();
                                break;
                            case 3:
                                dimensionString = ConfigSuite.Internationalization.StringTable.TagComboBoxDim3.ToUpper();
                                break;
                            default:
                                dimensionString = wrapper.Data.Dimension.ToString();
                                break;
                        }
                        ret = IsWildcardMatch(filterString, dimensionString);
                    }
                    // Stops at the first filter that fails. A key that matches no known column
                    // leaves ret at its previous value.
                    if (!ret)
                        break;
                }
            return ret;
        }
    }
}
