/*
 * Builds the grid's column header style and refreshes its preview. RefreshPreview reads the depth
 * value, rebuilds the columns, applies colors and line style, and shows or hides the panel based
 * on the data source tag. When subscribed, it then runs updates driven by the depth, column and
 * row index tag expressions.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ConfigSuite.AttributeHelper;
using Editors;
using Graphics.Objects.Properties;
using Kernel.Logic;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region Methods

        /// <summary>
        /// Each call returns a new Style, with the header background and foreground brushes read
        /// when the style is built.
        /// </summary>
        private Style CreateColumnHeaderStyle()
        {
            Style style = null;

            if (style == null)
            {
                // Create style
                style = new Style();

                // Center text
                Setter horizAlignment = new Setter(DataGridColumnHeader.HorizontalContentAlignmentProperty, System.Windows.HorizontalAlignment.Center);
                // Set colors
                Setter background = new Setter(DataGridColumnHeader.BackgroundProperty, columnHeaderBackground.SelectedBrush);
                Setter foreground = new Setter(DataGridColumnHeader.ForegroundProperty, columnHeaderFgd.SelectedBrush);
                // The border is a fixed light gray at 0.5 thickness, whatever colors are chosen.
                Setter borderBrush = new Setter(DataGridColumnHeader.BorderBrushProperty, Brushes.LightGray);
                Setter borderThickness = new Setter(DataGridColumnHeader.BorderThicknessProperty, new Thickness(0.5));

                // Add setter
                style.Setters.Add(horizAlignment);
                style.Setters.Add(background);
                style.Setters.Add(foreground);
                style.Setters.Add(borderBrush);
                style.Setters.Add(borderThickness);
            }

            return style;
        }

        public void RefreshPreview()
        {
            if (dataGrid == null)
                return;

            // The depth is parsed only when subscribed and the expression is non-empty. TryParse
            // writes 0 on failure, so "3" gives 3 and "abc" gives 0.
            if (IsSubscribed && !string.IsNullOrEmpty(depthIndex.Expr))
            {
                int.TryParse(depthIndex.Expression, out DepthValue);
            }
            else
            {
                DepthValue = 0;
            }

            // DepthValue is assigned before the columns are rebuilt.
            this.CreateColumns();

            ApplyColorStyles();

            // set the line style
            SetLineStyle();

            ValidateDataSourceTag();

            if (IsSubscribed)
            {
                UpdateTagExpressions();
            }
        }

        /// <summary>
        /// The three updates are checked independently, in the order depth, column, row. Each runs
        /// only if its index has a logical expression that contains a tag expression.
        /// </summary>
        private void UpdateTagExpressions()
        {
            if (depthIndex != null && depthIndex.LogicalExpr != null && depthIndex.LogicalExpr.HasTagExpression)
            {
                ApplyDepthTagSizes();
            }

            if (columnIndex != null && columnIndex.LogicalExpr != null && columnIndex.LogicalExpr.HasTagExpression)
            {
                SelectCellFromExpressions();
            }

            if (rowIndex != null && rowIndex.LogicalExpr != null && rowIndex.LogicalExpr.HasTagExpression)
            {
                UpdateExpressionsFromSelection();
            }
        }

        private void ValidateDataSourceTag()
        {
            // Only in design mode
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                return;

            // At runtime this method returns early, so the panel's visibility is left unchanged.
            string dataSource = this.dataSource.Tag;

            // The panel is shown only when a tag is named and GetTagSize reports a size above
            // zero.
            if (!string.IsNullOrEmpty(dataSource) && Kernel.Tag.TagManager.GetTagSize(dataSource, 2) > 0)
                SetPanelVisible(true);
            else
                SetPanelVisible(false);
        }
        #endregion Methods
    }
}
