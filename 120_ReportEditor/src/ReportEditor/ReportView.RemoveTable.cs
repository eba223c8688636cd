/*
 * Removes table figures from the report's rich text document. RemoveTable matches the figure
 * holding the currently selected table, deletes that table and tidies up the emptied figure and a
 * following blank run. When the given figure is not the selected one, it searches figures nested
 * inside table cells recursively. RemoveTableForUndoRedo instead finds a table by its numeric ID
 * through its generated name, drops the ID from reportDocument's lookup tables and deletes the
 * whole top-level block that holds it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Threading;
using Editors;
using Graphics;
using Microsoft.Win32;
using WPFHelpers;

namespace ReportEditor
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : System.Windows.Controls.ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        #region Table

        /// <summary>
        /// Returns true once the selected table has been removed, either from oFigure or from a
        /// figure nested in its table's cells; block is the paragraph holding oFigure and is used
        /// to reach the paragraph after it.
        /// </summary>
        bool RemoveTable(Block block, Figure oFigure)
        {
            if (oFigure == null)
                return (false);

            // This is a reference comparison, so only the figure recorded with the selected table
            // is edited here; any other figure is searched for nested tables below.
            if (_selectedTable._figure == oFigure)
            {
                foreach (Block b in (oFigure as AnchoredBlock).Blocks)
                    if (b is Table)
                        if (!string.IsNullOrEmpty((b as Table).Name))
                            if ((b as Table).Name == _selectedTable.Name)
                            {
                                (oFigure as AnchoredBlock).Blocks.Remove(b);
                                // Stops at the first matching table, so a repeated name removes
                                // only one table, and the enumeration does not go on over the
                                // collection it just changed.
                                break;
                            }

                // A following paragraph is cleared only when it holds exactly one inline and that
                // inline is an empty Run; any text or a second inline leaves it unchanged.
                if (block.NextBlock is Paragraph)
                    if ((block.NextBlock as Paragraph).Inlines.Count == 1)
                        if ((block.NextBlock as Paragraph).Inlines.FirstInline is Run)
                            if (((block.NextBlock as Paragraph).Inlines.FirstInline as Run).Text == "")
                                (block.NextBlock as Paragraph).Inlines.Remove((block.NextBlock as Paragraph).Inlines.FirstInline);

                // A figure left with no blocks is detached from its parent paragraph; a figure
                // whose parent is not a Paragraph stays in place.
                if ((oFigure as AnchoredBlock).Blocks.Count == 0)
                {
                    if ((oFigure.Parent as Paragraph) != null)
                    {
                        (oFigure.Parent as Paragraph).Inlines.Remove(oFigure);
                    }
                }

                return (true);
            }

            // Only the figure's first block is inspected; if it is not a Table there is nothing
            // nested to search.
            Table oTable = (oFigure as AnchoredBlock).Blocks.FirstBlock as Table;

            if (oTable == null)
                return (false);

            // Depth-first search over the figures in every cell paragraph, with the cell paragraph
            // passed as block; the first successful removal returns out of all loops at once,
            // before any enumerator moves past the change.
            foreach (TableRowGroup oTableRowGroup in oTable.RowGroups)
                foreach (TableRow oTableRow in oTableRowGroup.Rows)
                    foreach (TableCell oTableCell in oTableRow.Cells)
                        foreach (Block oBlock in oTableCell.Blocks)
                            if (oBlock is Paragraph)
                                foreach (Inline oInline in (oBlock as Paragraph).Inlines)
                                    if (oInline is Figure)
                                        if (RemoveTable(oBlock, oInline as Figure))
                                            return (true);

            return (false);
        }

        /// <summary>
        /// This method removes the table from RTBReport used in undo-redo opertaions
        /// </summary>
        /// <param name="TableID">Unique ID of the table</param>
        public void RemoveTableForUndoRedo(int TableID)
        {
            if (RTBReport.Document == null) return;

            // Only top-level blocks are scanned, and a List contributes only the first paragraph
            // of its first list item.
            foreach (Block blk in RTBReport.Document.Blocks)
            {
                Paragraph Para = null;

                if (blk is List)
                {
                    Para = (blk as List).ListItems.FirstListItem.Blocks.FirstBlock as Paragraph;
                }
                else
                {
                    Para = blk as Paragraph;
                }

                if (Para != null)
                {
                    foreach (Inline INLine in Para.Inlines)
                    {

                        if (INLine is Figure)
                        {
                            if ((INLine as Figure).Blocks.FirstBlock is Table)
                            {
                                // IDs map to names by prefix, e.g. TableID 12 matches a table
                                // named Table12. On a match the ID leaves both reportDocument
                                // dictionaries and the entire enclosing top-level block is
                                // removed, not just the figure; returning at once stops the outer
                                // foreach over the changed Blocks collection.
                                if ((INLine as Figure).Blocks.FirstBlock.Name == "Table" + TableID.ToString())
                                {
                                    reportDocument.TableIDToTableVisual.Remove(TableID);
                                    reportDocument.TableDictionary.Remove(TableID);
                                    RTBReport.Document.Blocks.Remove(blk);
                                    return;
                                }
                            }
                        }
                        else if (INLine is Span)
                        {
                            // Spans are searched one level deep by following NextInline from the
                            // first child, so figures inside spans nested within this span are not
                            // reached.
                            Inline Inl = (INLine as Span).Inlines.FirstInline;
                            while (Inl != null)
                            {
                                if ((Inl is Figure) == true && ((Inl as Figure).Blocks.FirstBlock is Table == true))
                                {
                                    if ((Inl as Figure).Blocks.FirstBlock.Name == "Table" + TableID.ToString())
                                    {
                                        reportDocument.TableIDToTableVisual.Remove(TableID);
                                        reportDocument.TableDictionary.Remove(TableID);
                                        RTBReport.Document.Blocks.Remove(blk);
                                        return;
                                    }
                                }

                                Inl = Inl.NextInline;
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
