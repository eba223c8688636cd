/*
 * Sizes the grid's last column to fill the remaining width when its header is empty, and shows,
 * hides or queries columns by index. Fitting adds visible column widths to the totalColumnWidth
 * field and hidden ones to horizontalOffset, then sets both back to zero after a normal run. A
 * last column with a non-empty header falls back to ComputeColumnWidths. Showing a column
 * reapplies row selection, and hiding one refreshes its cells.
 */
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using Editors;
using global::WPFHelpers;
using global::WPFHelpers.Controls;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.CodeDom;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.Primitives;
using Graphics.Objects.Properties;

namespace Graphics.Objects;

public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
{
    private void FitLastColumnToViewport()
    {
        try
        {
            // A count below one leaves no last column to size.
            if (dataGrid == null || dataGrid.Columns.Count - 1 < 0)
            {
                return;
            }
            DataGridColumn dataGridColumn = dataGrid.Columns[dataGrid.Columns.Count - 1];
            Border border = WPFHelper.FindVisualChild<Border>(dataGrid);
            if (dataGridColumn == null || dataGridColumn.Header.ToString() != string.Empty)
            {
                ComputeColumnWidths();
            }
            else
            {
                // The loop stops before the last column, so only the other columns are summed.
                for (int i = 0; i < dataGrid.Columns.Count - 1; i++)
                {
                    if (dataGrid.Columns[i].Visibility == Visibility.Visible)
                    {
                        totalColumnWidth += dataGrid.Columns[i].Width.Value;
                    }
                    else
                    {
                        horizontalOffset += dataGrid.Columns[i].Width.Value;
                    }
                }
                if (border != null)
                {
                    // Hidden widths are added back. Example: ActualWidth 500, visible 300, hidden
                    // 50, border height 20 gives 500 - 300 + 50 - 20 = 230.
                    double num = dataGrid.ActualWidth - totalColumnWidth + horizontalOffset - border.DesiredSize.Height;
                    // A result of zero or less leaves the column's width unchanged.
                    if (num > 0.0)
                    {
                        dataGridColumn.Width = num;
                    }
                }
            }
            // Both fields accumulate with +=, so they must be zero before the next call.
            totalColumnWidth = 0.0;
            horizontalOffset = 0.0;
        }
        catch (Exception ex)
        {
            // The exception is swallowed, and it is logged only at runtime.
            if (RuntimeConfiguration.Program.IsRuntime)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
            }
        }
    }

    public void SetColumnVisibility(int index, bool isVisible)
    {
        // Indices outside the column range are silently ignored.
        if (index >= 0)
        {
            if (index < dataGrid.Columns.Count)
            {
                if (isVisible)
                {
                    dataGrid.Columns[index].Visibility = Visibility.Visible;
                    ApplyRowSelection(index);
                }
                else
                {
                    dataGrid.Columns[index].Visibility = Visibility.Collapsed;
                    RefreshColumnCells(index);
                }
            }
        }
    }

    public bool IsColumnVisible(int index)
    {
        if (index >= 0 && index < dataGrid.Columns.Count)
        {
            return dataGrid.Columns[index].Visibility == Visibility.Visible;
        }
        // An out-of-range index reports false, the same as a hidden column.
        return false;
    }
}
