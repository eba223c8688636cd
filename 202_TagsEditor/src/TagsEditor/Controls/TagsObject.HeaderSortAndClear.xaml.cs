/*
 * Handles the tag grid's header actions: matching names against a wildcard filter, clearing a
 * filter box, and sorting by a column. Each sort handler gets the header's column text from
 * ResolveCellKey, maps it to a property name with GetColumnKey, and replaces the sort on itemsView
 * with one on "Data.<key>". Before sorting, it ends any grid edit, clears the selection and
 * commits any pending add or edit in the view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Text.RegularExpressions;
using ConfigSuite.Internationalization;
using WPFHelpers.Controls;

namespace TagsEditor.Controls
{
    /// <summary>
    /// Interaction logic for TagsObject.xaml
    /// </summary>
    public partial class TagsObject
    {
        #region Private Methods

        /// <summary>
        /// Turns the filter into an anchored regex where '*' matches any run of characters and '?'
        /// matches exactly one. If either argument is null, the result is false. No RegexOptions
        /// are passed, so matching is case-sensitive.
        /// </summary>
        private bool IsWildcardMatch(string filterBy, string name)
        {
            string pattern;

            if (filterBy == null || name == null)
                return false;

            if (!filterBy.Contains("*") && !filterBy.Contains("?"))
            {
                // A filter with no wildcards becomes a contains test. For example, "ab" becomes
                // "*ab*", then "^.*ab.*$", which matches "xaby".
                filterBy = "*" + filterBy + "*";
            }

            pattern = "^";

            for (int j = 0; j < filterBy.Length; j++)
                if (filterBy[j] == '*')
                {
                    pattern = pattern + ".*";
                }
                else if (filterBy[j] == '?')
                {
                    pattern = pattern + ".";
                }
                else
                {
                    // Each literal character is escaped so that '.', '+' or '('
                    // in a filter is matched as itself.
                    pattern = pattern + Regex.Escape(filterBy[j].ToString());
                }

            // The trailing "$" forces the whole name to match, so "a?" matches "ab" but not "abc".
            Regex regexFromPattern = new Regex(pattern + "$");

            return regexFromPattern.IsMatch(name);
        }

        private void OnClearClicked(object sender, RoutedEventArgs e)
        {

            Button positionerTextBoxButton = sender as Button;
            PhiTextBox tbxBinding = null;

            if (positionerTextBoxButton == null)
                return;

            // If no filter box is found for the button, nothing is cleared.
            tbxBinding = FindFilterBox(positionerTextBoxButton);
            if (tbxBinding != null)
                tbxBinding.Valor = "";
        }

        private void OnSortAscendingClicked(object sender, RoutedEventArgs e)
        {
            FrameworkElement headerElement = sender as FrameworkElement;
            string columnName;

            if (headerElement == null)
                return;

            columnName = ResolveCellKey(headerElement);

            if (string.IsNullOrEmpty(columnName))
                return;

            // A collection view does not allow SortDescriptions to change during an AddNew or
            // EditItem transaction, so edits are closed or committed first.
            dgTags.CancelEdit();
            dgTags.UnselectAll();
            dgTags.UnselectAllCells();

            if (itemsView.IsAddingNew)
            {
                itemsView.CommitNew();
            }

            if (itemsView.IsEditingItem)
            {
                itemsView.CommitEdit();
            }

            // Clearing first means only one sort key is ever active, so clicking another column
            // replaces the previous sort.
            itemsView.SortDescriptions.Clear();
            itemsView.SortDescriptions.Add(new SortDescription("Data." + GetColumnKey(columnName), ListSortDirection.Ascending));

            UpdateSortIcons();

            // Scrolls to the first row once the new order is applied; the count check keeps an
            // empty grid from being indexed.
            if (dgTags.Items.Count > 0)
            {
                dgTags.ScrollIntoView(dgTags.Items[0]);
            }
        }

        /// <summary>
        /// Same steps as the ascending handler, with only the sort direction changed.
        /// </summary>
        private void OnSortDescendingClicked(object sender, RoutedEventArgs e)
        {
            FrameworkElement headerElement = sender as FrameworkElement;
            string columnName;

            if (headerElement == null)
                return;

            columnName = ResolveCellKey(headerElement);

            if (string.IsNullOrEmpty(columnName))
                return;

            dgTags.CancelEdit();
            dgTags.UnselectAll();
            dgTags.UnselectAllCells();

            if (itemsView.IsAddingNew)
            {
                itemsView.CommitNew();
            }

            if (itemsView.IsEditingItem)
            {
                itemsView.CommitEdit();
            }

            itemsView.SortDescriptions.Clear();
            itemsView.SortDescriptions.Add(new SortDescription("Data." + GetColumnKey(columnName), ListSortDirection.Descending));

            UpdateSortIcons();

            if (dgTags.Items.Count > 0)
            {
                dgTags.ScrollIntoView(dgTags.Items[0]);
            }
        }

        private string GetColumnKey(string prop)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(prop))
                return prop;

            // Matches the header's localized caption against StringTable entries; for example, the
            // ColumnX caption gives "Size1", so the sort path is "Data.Size1". Text that matches
            // no entry is returned as is and used directly as the property name.
            if (prop == StringTable.TagsObject_Name) prop = "Name";
            else if (prop == StringTable.TagsObject_Type) prop = "Type";
            else if (prop == StringTable.TagsObject_Array) prop = "Dimension";
            else if (prop == StringTable.TagsObject_ColumnX) prop = "Size1";
            else if (prop == StringTable.TagsObject_RowY) prop = "Size2";
            else if (prop == StringTable.TagsObject_PlainZ) prop = "Size3";
            else if (prop == StringTable.TagsObject_Dynamic) prop = "Dynamic";

            return prop;
        }

        #endregion  Private Methods
    }
}
