/*
 * Handles pasting delimited text into the driver grid and checking that tags are unique.
 * GetSelected turns the grid's selected cells into a column range per row. PasteValues splits the
 * text and passes each piece, one column at a time, to TrySetCellValue, which writes it into an
 * entry of driverItems. Write failures are logged as warnings rather than thrown, except for a
 * null grid. IsTagValid compares one item's tag against the shared Items list, then reports a
 * clash with a dialog and a red border on the cell.
 */
using Editors;
using Editors.Controls;
using Editors.Controls.Validation;
using Kernel;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using WPFHelpers.Dialogs;
using ConfigSuite.Internationalization;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView
    {
        #region Private Methods

        /// <summary>
        /// Maps each row index (its position in grid.Items) that has selected cells to the lowest
        /// and highest selected column display indices. Returns an empty map when nothing is
        /// selected.
        /// </summary>
        private Dictionary<int, KeyValuePair<int, int>> GetSelected(DataGrid grid)
        {
            Dictionary<int, KeyValuePair<int, int>> res = new Dictionary<int, KeyValuePair<int, int>>();

            if (grid.SelectedCells.Count > 0)
            {
                // i counts every row in grid.Items order, so the keys are row positions, and rows
                // without a selected cell leave gaps in the keys.
                int i = 0;
                foreach (IDriverItem r in grid.Items)                
                {
                    foreach (DataGridCellInfo c in grid.SelectedCells)
                    {
                        if (r == c.Item)
                        {                           
                            // This is the display index, so a reordered column maps to where the
                            // user sees it. Example: selected cells at display indices 3 and 1 in
                            // row 2 give 2 → (1, 3).
                            int col = c.Column.DisplayIndex;

                            // A further selected cell in the same row widens the range.
                            if (res.ContainsKey(i))
                            {
                                KeyValuePair<int, int> val = res[i];
                                val = new KeyValuePair<int, int>(Math.Min(val.Key, col), Math.Max(val.Value, col));
                                res[i] = val;
                            }
                            else
                            {
                                KeyValuePair<int, int> val = new KeyValuePair<int, int>(col, col);
                                res.Add(i, val);
                            }
                        }
                    }
                    i++;
                }
            }

            return res;
        }

        private void PasteValues(DataGrid grid, int targetrow, int targetcolumn, string text, char separator)
        {
            if (grid == null)
                throw new ArgumentNullException("grid");

            try
            {
                // When targetrow is one past the last row, the items are refreshed first.
                // TrySetCellValue still rejects that index unless driverItems then holds more than
                // targetrow entries.
                if (grid.Items.Count == targetrow)
                    RefreshItems(false);

                // Both tab and the separator split the text, so "A\tB;C" with ';' writes three
                // values to targetcolumn, targetcolumn+1 and targetcolumn+2. A failed cell returns
                // false, but the loop and the column counter keep going.
                foreach (string val in text.Split(new char[] { '\t', separator }).ToList())
                {
                    TrySetCellValue(grid, targetrow, targetcolumn, val);
                    targetcolumn++;
                }
            }
            catch (Exception ex)
            {
                // This catches failures outside the per-cell writes, such as splitting a null
                // text, which ends the paste.
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, "An error occurred while pasting values to the datagrid row. ERROR: " + ex.Message);
            }
        }

        bool TrySetCellValue(DataGrid grid, int targetrow, int targetcolumn, string val)
        {
            if (grid == null)
                throw new ArgumentNullException("grid");

            try
            {                
                IDriverItem item = null;
                // The row index is taken as a position in driverItems, not in grid.Items.
                if (targetrow >= 0 && driverItems != null && driverItems.Count > targetrow)
                {
                    item = driverItems[targetrow];
                }
                else
                {
                    throw new ArgumentOutOfRangeException("row", "Row index is out of range or items list is null.");
                }

                if (item == null)
                    throw new InvalidCastException($"Unable to cast item at datagrid row {targetrow} [{val}] to IDriverItem.");

                // Column 0 holds the tag and goes through tag validation. Every other column is
                // part of the Item string.
                if (targetcolumn == 0)
                {
                    if (tagValidationRules == null)
                        tagValidationRules = new TagsValidationRules();

                    // Validation sees the tag with a leading '@' added if it is missing, so
                    // "Pump1" is checked as "@Pump1". The stored value is still the pasted text.
                    // If ValidateScript throws, nothing is assigned and the error is logged.
                    string tag = val.StartsWith('@') ? val : string.Concat("@", val);
                    tagValidationRules.ValidateScript(tag, false, true, true);

                    item.Tag = val;
                    return true;
                }
                else 
                {
                    // The column index is passed unchanged as the element position in the
                    // '¨'-delimited Item string.
                    item.Item = StringLine.SetElement(item.Item, targetcolumn, val, '¨');
                }
                
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, $"Error pasting value to cell at row {targetrow}, column {targetcolumn} to datagrid. ERROR: {ex.Message}");
                return false;
            }
            
        }

        /// <summary>
        /// The method returns false only when the check cannot run: there is no item, grid, current
        /// item or row index, or an exception occurs. An empty tag or a duplicate tag returns true,
        /// so a clash shows up as a dialog and a border, not as the result.
        /// </summary>
        bool IsTagValid(IDriverItem item)
        {            
            if (item == null)
                return false;

            DataGrid grid = GetGrid();
            if(grid == null)
                return false;

            if (string.IsNullOrEmpty(item.Tag))
                return true;

            if (grid.CurrentItem == null)
                return false;

            int i = FindItemIndex(grid, item);
            if (i < 0)
                return false;

            bool tagused = false;                        
            try
            {
                // The comparison is case-insensitive and skips the item's own row. A null Tag on
                // another entry throws in ToUpper, and the method then returns false.
                for (int j = 0; j < Items.Count; j++)
                {                                
                    if ((Items[j].Tag.ToUpper() == item.Tag.ToUpper()) && j != i)
                    {
                        tagused = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            // OldTag is cleared as soon as any entry in Items carries that old tag again, compared
            // case-insensitively.
            if (Items.Count > i && Items[i].OldTag != null)
            {
                for (int j = 0; j < Items.Count; j++)
                {
                    if (Items[j].Tag != null && Items[j].Tag.ToUpper() == Items[i].OldTag.ToUpper())
                    {
                        Items[i].OldTag = null;
                        break;
                    }
                }
            }

            if (tagused && !allowDuplicateTags)
                WPFHelpers.Dialogs.CustomMessageBox.Show(String.Format(StringTable.TagsGrid_TagAlreadyInUse, item.Tag));

            DataGridCell cell = WPFHelpers.MockHelper.Mock.GetCell(grid, i, 0);
            if (cell == null)
                return true;

            TagPicker editor = WPFHelpers.MockHelper.Mock.FindVisualChild<TagPicker>(cell.Content as Visual);
            if (editor == null)
                return true;

            // A duplicate gets a red border one pixel wide. A unique tag gets a black brush with
            // zero thickness, so no border is visible.
            cell.BorderThickness = new Thickness(1);
            if (tagused)
            {
                cell.BorderBrush = Brushes.Red;
            }
            else
            {
                cell.BorderBrush = Brushes.Black;
                cell.BorderThickness = new Thickness(0);
            }

            // Only a unique tag goes on to leave edit mode. This happens only when the TagPicker
            // has an empty error message and no error flag.
            if (cell.BorderBrush != Brushes.Black)
                return true;

            if (editor.ErrorMessage == "" && !editor.TPHasError)
                cell.IsEditing = false;

            return true;
        }

        #endregion
    }
}
