/*
 * Refreshes the text boxes inside cells of the tag-monitor data grid. Each row in the shared rows
 * collection is an enumerator over its items, and ClearChangedItemsFor and UpdateRowCell lock that
 * collection. UpdateTextCells and UpdateRowCell select rows and hand them to UpdateCell.
 * UpdateCell walks the visual tree from the row container to the cell's TextBox and writes text
 * chosen from the GItemText settings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Tag;
using WPFHelpers;
using WPFHelpers.Controls;
using Graphics.Objects.ItemObjects;

namespace Graphics.Objects
{
    /// <summary>
    /// Класс таблицы "Монитор тегов".
    /// </summary>
    public partial class MultiTagViewer : AbstractObjectWithItems, System.ICloneable, IEventHandler, INumberOfDecimals
    {

        #region Cтроки таблицы "Монитор тегов".

        /// <summary>
        /// Clears the changed mark, by setting it to an empty string, only on items whose multi-tag
        /// item belongs to graphicObject. Afterwards every row enumerator is left at its end.
        /// </summary>
        private void ClearChangedItemsFor(AbstractItemGraphicObject graphicObject)
        {
            lock (rows)
            {
                foreach (MultiTagViewerRow i in rows)
                {
                    // Rewinds first, because the row enumerator may still hold a position left by
                    // an earlier walk.
                    i.Reset();
                    while (i.MoveNext())
                    {
                        var j = i.Current;
                        if (!((j.Value.MultiTagItem.GraphicObject).Equals(graphicObject)))
                            continue;

                        j.Value.SetChanged("");
                    }
                }
            }
        }

        private void UpdateTextCells(GItemText itemText, int columnIndex)
        {
            if (itemText == null)
                return;
            foreach (MultiTagViewerRow i in rows)
            {
                i.Reset();
                int j = 0;
                // Calls MoveNext columnIndex+1 times so that Current is the item at columnIndex.
                // For example, columnIndex 2 takes three calls and lands on the third item.
                while (j <= columnIndex)
                {
                    i.MoveNext();
                    j++;
                }
                UpdateCell(itemText, columnIndex, i);
            }
        }

        private void UpdateRowCell(GItemText itemText, int indexCol, int indexRow)
        {
            lock (rows)
            {
                // A row index outside the collection is ignored without error.
                if (rows.Count <= indexRow)
                    return;
                UpdateCell(itemText, indexCol, rows[indexRow]);
            }
        }
        private void UpdateCell(GItemText itemText, int indexCol, MultiTagViewerRow rowResolver)
        {
            // Each lookup below returns quietly when its element has not been generated, such as a
            // row container that does not exist yet.
            if (rowResolver == null) return;
            System.Windows.Controls.DataGridRow el = (System.Windows.Controls.DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromItem(rowResolver);
            if (el == null) return;
            System.Windows.Controls.Primitives.DataGridCellsPresenter p = WPFHelper.FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(el);
            // Forces one layout pass and searches again, because the row's template may not be
            // applied yet.
            if (p == null) 
            {
                dataGrid.UpdateLayout();
                p = WPFHelper.FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(el);
            }
            if (p == null) return;
            DataGridCell c = MockHelper.Mock.ContainerFromIndex(p.ItemContainerGenerator, indexCol, true) as DataGridCell;
            if (c == null) return;
            TextBox txt = WPFHelper.FindVisualChild<TextBox>(c);
            if (txt == null) return;

            // Shows the property value of whatever item the row enumerator currently points to, so
            // the caller must have positioned it.
            if (itemText.WasDefaulColumn)
            {
                var f = rowResolver.Current;
                if (f.Value == null || f.Value.Prop == null)
                    return;
                txt.Text = f.Value.Prop.ValueString;
                return;
            }
            // The expression "----" leaves the existing text unchanged.
            if (itemText.Text.Expression == "----")
                return;

            if (itemText.Text.LogicalExpr == null)
            {
                txt.Text = itemText.Text.Expression;
                return;
            }

            // Expressions that mention val or index are evaluated against the property bound
            // through the TextBox's Tag and the row's index. Any other expression is shown as
            // plain text.
            if (itemText.Text.LogicalExpr.SourceCode.Contains("val"))
            {
                txt.Text = itemText.Text.ExecuteExpression((txt.Tag as MultiTagViewerRowItemWrapper).Prop.Type, (txt.Tag as MultiTagViewerRowItemWrapper).Prop, rowResolver.Index).ToString();
                return;
            }
            if (itemText.Text.LogicalExpr.SourceCode.Contains("index"))
            {
                txt.Text = itemText.Text.ExecuteExpression((txt.Tag as MultiTagViewerRowItemWrapper).Prop.Type, (txt.Tag as MultiTagViewerRowItemWrapper).Prop, rowResolver.Index).ToString();
                return;
            }
            txt.Text = itemText.Text.Expression;
        }
        #endregion Cтроки таблицы "Монитор тегов".
    }
}
