/*
 * Keeps one column of the data grid in step with a combo-box item, in both directions. The first
 * method writes a tag's integer value into the ComboBox inside each row's cell and records the
 * chosen item's text as the item's Expression. The second method writes that Expression into each
 * cell's ComboBox and stores the resulting index as text. Both walk this.rows and position each
 * row on the column. Each then finds the row container, its cells presenter, the cell and the
 * ComboBox, skipping any row where one is missing.
 */
namespace Graphics.Objects
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Kernel.Tag;
    using Graphics.Objects.ItemObjects;
    using Graphics.Objects.Properties;
    using WPFHelpers;

    #region MultiTagViewer

	public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
	{
        #region بروزرسانی سلول ها
        /// <summary>
        /// بروزرسانی مقدار نمایش 
        /// </summary>
        private void ApplyTagValueToGrid(ITagProperty tagProp, GItemComboBox comboBox, int selectedIndex)
        {
            // A null tag or combo box leaves everything unchanged.
            if (tagProp == null || comboBox == null)
                return;

            // The loop holds the lock on rows for its whole run.
            lock (this.rows)
            {
                foreach (MultiTagViewerRow row in this.rows)
                {
                    // Each row is reset and then advanced selectedIndex + 1 times, so index 2
                    // means three MoveNext calls.
                    row.Reset();
                    for (int j = 0; j <= selectedIndex; j++)
                        row.MoveNext();

                    // WPF returns null for rows without a generated container, such as virtualized
                    // rows, and those rows are skipped.
                    DataGridRow dataGridRow = (DataGridRow)this.dataGrid.ItemContainerGenerator.ContainerFromItem(row);
                    if (dataGridRow == null)
                        continue;

                    var cellsPresenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                    if (cellsPresenter == null)
                    {
                        // Forcing a layout pass applies pending templates, so the second search
                        // can find the presenter.
                        this.dataGrid.UpdateLayout();
                        cellsPresenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                        if (cellsPresenter == null)
                            continue;
                    }

                    var cell = MockHelper.Mock.ContainerFromIndex(cellsPresenter.ItemContainerGenerator, selectedIndex, true) as DataGridCell;
                    if (cell == null)
                        continue;

                    var viewrComboBox = WPFHelper.FindVisualChild<ComboBox>(cell);
                    if (viewrComboBox == null)
                        continue;

                    // ValueInt is used directly as the list index.
                    viewrComboBox.SelectedIndex = tagProp.ValueInt;
                    if (viewrComboBox.SelectedIndex >= 0 && viewrComboBox.SelectedItem is ListBoxItem)
                    {
                        // Every row overwrites Expression, so it ends with the text from the last
                        // row processed. Text is taken only from ListBoxItem content, and anything
                        // else gives an empty string.
                        comboBox.SelectedItem.Expression =
                            ((viewrComboBox.SelectedItem as ListBoxItem).Content).ToString();
                    }
                    else
                        comboBox.SelectedItem.Expression = "";
                }
            }
        }

        /// <summary>
        /// بروزرسانی مقدار کمبوباکس
        /// </summary>
        private void ReadGridValuesIntoTags(GItemComboBox comboBox, int selectedIndex)
        {
            if (comboBox == null)
                return;

            foreach (MultiTagViewerRow row in this.rows)
            {
                row.Reset();
                for (int i = 0; i <= selectedIndex; i++)
                    row.MoveNext();

                DataGridRow dataGridRow = (DataGridRow)this.dataGrid.ItemContainerGenerator.ContainerFromItem(row);
                if (dataGridRow == null)
                    continue;

                var cellsPresenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                if (cellsPresenter == null)
                {
                    this.dataGrid.UpdateLayout();
                    cellsPresenter = WPFHelper.FindVisualChild<DataGridCellsPresenter>(dataGridRow);
                    if (cellsPresenter == null)
                        continue;
                }

                var cell = MockHelper.Mock.ContainerFromIndex(cellsPresenter.ItemContainerGenerator, selectedIndex, true) as DataGridCell;
                if (cell == null)
                    continue;

                var viewrComboBox = WPFHelper.FindVisualChild<ComboBox>(cell);
                if (viewrComboBox == null)
                    continue;

                // The value is compared as text, and null counts as different, so SelectedValue is
                // reassigned only when it changes.
                if (viewrComboBox.SelectedValue == null
                    || viewrComboBox.SelectedValue.ToString() != comboBox.SelectedItem.Expression)
                {
                    viewrComboBox.SelectedValue = comboBox.SelectedItem.Expression;
                }
                // If the Expression matches no item, the selection is cleared and "-1" is stored.
                // The last row processed decides the final value.
                comboBox.SelectedIndex.Expression =
                    (viewrComboBox.SelectedIndex).ToString();
            }
        }

        #endregion
    }
    #endregion
}
