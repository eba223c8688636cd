/*
 * Moves a matrix grid through the depth layers of a tag and keeps its toolbar and selection in
 * step. Last and UpdateZIndex both call ResetWithoutUpdateZIndex, which sets DepthValue and
 * rebuilds the columns. It then refreshes the navigation buttons, selects the cell named by the
 * row and column index expressions, and can write the depth back to the depth-index expression.
 * Tag names starting with "#" are resolved before the depth count is read.
 */
using ConfigSuite.AttributeHelper;
using Editors;
using Kernel.Tag;
using SWTB.SymbolFactory.API;
using WPFHelpers;


using System;
using System.Runtime.Serialization.Json;
using System.Windows.Controls;


namespace Graphics.Objects
{
    /// <summary>
    /// 简化矩阵表格
    /// </summary>
    public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, Graphics.Objects.Properties.INumberOfDecimals
    {
        public void Last()
        {
            var tagCount = 0;
            var name = CurrentTagName;
            if (CurrentTagName.StartsWith("#"))
                name = ResolveTagReference(CurrentTagName, false);

            // The tag size in dimension 2 is the number of depth layers; for example a size of 5
            // makes the last index 4.
            tagCount = ViewerTagManager.GetTagSize(name, 2);
            ResetWithoutUpdateZIndex(tagCount - 1);
        }

        private void UpdateButtons()
        {
            var tagCount = 0;
            var name = CurrentTagName;
            if (CurrentTagName.StartsWith("#"))
                name = ResolveTagReference(CurrentTagName, false);

            tagCount = ViewerTagManager.GetTagSize(name, 2);
            // The toolbar text box shows the current depth index.
            var tb = MockHelper.Mock.FindVisualChild<TextBox>(toolbarPanel);
            if (tb != null) tb.Text = DepthValue.ToString();            
            foreach (var btn in MockHelper.Mock.FindAllVisualChild<Button>(toolbarPanel))
            {
                var name1 = btn.Name;
                if (name1 == "btnFirst")
                {
                    if (DepthValue == 0)
                        btn.IsEnabled = false;
                    else
                        btn.IsEnabled = true;
                }
                else if (name1 == "btnBefore")
                {
                    if (DepthValue == 0)
                        btn.IsEnabled = false;
                    else
                        btn.IsEnabled = true;
                }
                else if (name1 == "btnNext")
                {
                    // Next and Last are disabled on the final layer, or when there is only one
                    // layer; for example with tagCount 5 and DepthValue 4, both are disabled.
                    if (DepthValue == (tagCount - 1) || tagCount == 1)
                        btn.IsEnabled = false;
                    else
                        btn.IsEnabled = true;
                }
                else if (name1 == "btnLast")
                {
                    if (DepthValue == (tagCount - 1) || tagCount == 1)
                        btn.IsEnabled = false;
                    else
                        btn.IsEnabled = true;
                }
            }
        }

        private void WriteHistoryTag()
        {
            // The depth is written back only when a depth-index expression is configured.
            if (!string.IsNullOrEmpty(depthIndex.Expr))
                depthIndex.Expression = DepthValue.ToString();
        }

        public void UpdateZIndex()
        {
            ResetWithoutUpdateZIndex(DepthValue);
        }

        private void ResetWithoutUpdateZIndex(int newZRef, bool updateHistory = true)
        {
            // Items are detached while DepthValue changes and the columns are rebuilt, and
            // reattached afterwards.
            SubscribeItems(Engine, false);
            DepthValue = newZRef;
            CreateColumns();

            SubscribeItems(Engine, true);
            UpdateButtons();

            //应用索引功能
            var zindex = -1;
            var xindex = -1;
            // If the expression does not parse, int.TryParse sets the index to 0, not -1, so a
            // cell is still selected.
            if (!string.IsNullOrEmpty(columnIndex.Expr))
                int.TryParse(columnIndex.Expression, out xindex);

            if (!string.IsNullOrEmpty(rowIndex.Expr))
                int.TryParse(rowIndex.Expression, out zindex);

            if (zindex != -1 || xindex != -1)
            {
                // If only one index is set, the other defaults to 0; for example a row of 3 with
                // no column selects cell (3, 0).
                if (zindex == -1)
                    zindex = 0;
                if (xindex == -1)
                    xindex = 0;

                var cell = GetCell(zindex, xindex);
                if (cell != null)
                {
                    dataGrid.SelectedCells.Clear();
                    dataGrid.SelectedCells.Add(MockHelper.Mock.CreateDataGridCellInfo(cell));
                }
            }

            // Callers pass false to change the depth without writing history.
            if (updateHistory)
                WriteHistoryTag();
        }
    }
}
