/*
 * Handles keyboard input for the alarms grid. Ctrl+V pastes and Ctrl+C copies the selection. A
 * typing key on one selected cell in an editable column opens that cell's editor. Space toggles
 * alarms on every selected cell. Holding Tab sets IsEditingEnabled, and releasing Tab clears it,
 * so HandleGridKeyDown and HandleGridKeyUp share that flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using WPFHelpers;

namespace TagsEditor.Controls
{
    public partial class AlarmsObject : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged, System.IDisposable
    {
        /// <summary>
        /// Checks run in order, and each matching branch returns, so later branches never see
        /// Ctrl+V or Ctrl+C.
        /// </summary>
        private void HandleGridKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                PasteFromClipboard();
                e.Handled = true;

                return;
            }

            if (e.Key == System.Windows.Input.Key.C && Keyboard.Modifiers == ModifierKeys.Control)
            {
                // When the single selected cell is already in edit mode, the method returns
                // without setting Handled, so the editor keeps the key for its own text copy.
                if (gridTags.SelectedCells.Count == 1 && gridTags.CurrentColumn != null)
                {
                    DataGridCell current = DataGridHelper.GetCell(gridTags, gridTags.Items.IndexOf(gridTags.CurrentItem), gridTags.CurrentColumn.DisplayIndex);
                    if (current != null && current.IsEditing)
                        return;
                }

                CopyGridSelection();
                e.Handled = true;

                return;
            }

            if (gridTags.SelectedCells != null && gridTags.SelectedCells.Count == 1)
            {
                string column = gridTags.CurrentColumn.SortMemberPath;

                // These are substring matches, so any sort path containing one of these words,
                // such as "HighLimit", counts as editable.
                bool editableColumn = column.Contains("Limit")
                    || column.Contains("Message")
                    || column.Contains("Priority")
                    || column.Contains("DeviationVariance")
                    || column.Contains("DeviationTimeToLevelUp")
                    || column.Contains("FreezeDeadband")
                    || column.Contains("FreezeTime")
                    || column.Contains("WatchDogTime")
                    || column.Contains("DaysToKeep");

                // These ranges depend on the order of the Key enum: D0 to Z covers digits and
                // letters, NumPad0 to Divide covers keypad digits and operators, and the Oem range
                // covers punctuation.
                bool typingKey = (e.Key >= System.Windows.Input.Key.D0 && e.Key <= System.Windows.Input.Key.Z)
                    || (e.Key >= System.Windows.Input.Key.NumPad0 && e.Key <= System.Windows.Input.Key.Divide)
                    || (e.Key >= System.Windows.Input.Key.OemSemicolon && e.Key <= System.Windows.Input.Key.OemBackslash)
                    || e.Key == System.Windows.Input.Key.Return
                    || e.Key == System.Windows.Input.Key.F3;

                if (editableColumn
                    && Keyboard.Modifiers != ModifierKeys.Control
                    && Keyboard.Modifiers != ModifierKeys.Alt
                    && e.Key != System.Windows.Input.Key.Delete
                    && typingKey)
                {
                    DataGridCell cell = DataGridHelper.GetCell(gridTags, gridTags.Items.IndexOf(gridTags.CurrentItem), gridTags.CurrentColumn.DisplayIndex);
                    if (cell == null)
                        return;

                    // Return or F3 on a cell that is editing ends the edit, and F3 also cancels
                    // the grid's pending edit. On a cell that is not editing, these keys fall
                    // through and open the editor.
                    if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.F3)
                    {
                        if (cell.IsEditing)
                        {
                            cell.IsEditing = false;

                            if (e.Key == System.Windows.Input.Key.F3)
                                gridTags.CancelEdit();

                            return;
                        }
                    }

                    // Handled is left false, so the typed key still reaches the grid after focus
                    // moves to the editor.
                    FocusCellEditor(cell);
                    return;
                }
            }

            if (e.Key == System.Windows.Input.Key.Space)
            {
                foreach (DataGridCellInfo cellInfo in gridTags.SelectedCells)
                {
                    // The header text chooses which alarm gets toggled, so cells in columns
                    // without a header are skipped.
                    if (cellInfo.Column.Header == null)
                        continue;

                    TagAlarmItem item = cellInfo.Item as TagAlarmItem;
                    if (item != null)
                        ApplyAlarmToggle(item, cellInfo.Column.Header.ToString());
                }

                return;
            }

            if (e.Key == System.Windows.Input.Key.Tab)
            {
                IsEditingEnabled = true;
                return;
            }
        }

        #region Grid handlers

        /// <summary>
        /// Clears the flag that the Tab press set in HandleGridKeyDown.
        /// </summary>
        private void HandleGridKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                IsEditingEnabled = false;
            }
        }


        #endregion
    }
}
