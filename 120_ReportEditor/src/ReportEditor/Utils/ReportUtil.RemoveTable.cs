/*
 * Takes a given RTable out of the document shown in a RichTextBox and leaves the text "Table" plus
 * a number where it was. The first method walks the top-level List and Paragraph blocks and looks
 * for Figures inside Spans. It hands each Figure to the recursive overload, which searches tables
 * nested in that figure's cells. A match is found by reference identity with rTable's _figure
 * field. One counter, passed by ref through every call, supplies the number used in the
 * placeholder text.
 */
using ReportEditor.Objects;
using System;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ReportEditor.Utils
{
    public abstract partial class ReportUtil
    {
        /// <summary>
        /// Only Figures that sit directly inside a Span of a paragraph's inlines are examined.
        /// After a match the scan goes on with the next inline instead of stopping.
        /// </summary>
        private static void RemoveTable(RTable rTable, RichTextBox richTextBox)
        {
            // Shared across all blocks, so the number keeps rising over the whole document rather
            // than restarting per paragraph.
            int j = 0;
            foreach (Block block in richTextBox.Document.Blocks)
            {
                if (block is List)
                {
                    foreach (ListItem l in ((List)block).ListItems)
                    {
                        // Only the first block of each list item is searched.
                        Paragraph pList = l.Blocks.FirstBlock as Paragraph;
                        foreach (var oInline in pList.Inlines)
                        {
                            if (oInline is Span)
                            {
                                Inline oTest = ((Span)oInline).Inlines.FirstInline;
                                // Siblings are walked through NextInline rather than foreach, so
                                // the span's inline collection can be changed when a match is
                                // found.
                                while (oTest != null)
                                {
                                    if (oTest is Figure)
                                    {
                                        // In a list item the Figure stays in place, and a Run
                                        // carrying the label is added right after it.
                                        if (RemoveTable(rTable, l.Blocks.FirstBlock, (Figure)oTest, ref j))
                                        {
                                            ((Span)oInline).Inlines.InsertAfter(oTest, new Run("Table" + j.ToString()));
                                            // Ends this span's walk once the label has been
                                            // inserted.
                                            break;
                                        }
                                    }
                                    oTest = oTest.NextInline;
                                }
                            }
                        }
                    }
                }
                else if (block is Paragraph)
                {
                    foreach (var oInline in ((Paragraph)block).Inlines)
                    {
                        if (oInline is Span)
                        {
                            Inline oTest = ((Span)oInline).Inlines.FirstInline;
                            while (oTest != null)
                            {
                                if (oTest is Figure)
                                {
                                    // In a plain paragraph the whole Figure holding the table is
                                    // taken out of its Span.
                                    if (RemoveTable(rTable, block, (Figure)oTest, ref j))
                                    {
                                        ((Span)oInline).Inlines.Remove(oTest);
                                        // Needed because oTest has just been removed, so following
                                        // its NextInline would walk a detached element.
                                        break;
                                    }
                                }
                                oTest = oTest.NextInline;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when rTable's figure is oFigure or is found in a table nested inside it. On
        /// a match, count is left unchanged and gives the placeholder number. For example, passing
        /// two non-matching figures that do not start with a Table raises count from 0 to 2, so a
        /// later match is labelled "Table2".
        /// </summary>
        private static bool RemoveTable(RTable rTable, Block block, Figure oFigure, ref int count)
        {
            if (oFigure != null)
            {
                if (rTable._figure == oFigure)
                {
                    // The label paragraph goes inside the matched figure, directly after rTable's
                    // table.
                    oFigure.Blocks.InsertAfter(rTable._table, new Paragraph(new Run("Table" + count.ToString())));
                    return true;
                }
                else
                {
                    // Nested figures are searched only when the figure's first block is a Table.
                    Table tNew = oFigure.Blocks.FirstBlock as Table;
                    if (tNew != null)
                    {
                        foreach (var rowGroup in tNew.RowGroups)
                        {
                            foreach (TableRow row in rowGroup.Rows)
                            {
                                foreach (TableCell cell in row.Cells)
                                {
                                    foreach (var block1 in cell.Blocks)
                                    {
                                        if (block1 is Paragraph)
                                        {
                                            foreach (var inline in ((Paragraph)block1).Inlines)
                                            {
                                                if (inline is Figure)
                                                {
                                                    if (RemoveTable(rTable, block1, (Figure)inline, ref count))
                                                        return true;
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                        // A figure holding a table with no match returns here, so it does not
                        // advance count.
                        return false;
                    }
                }
            }
            else
            {
                // With no figure given, the block that follows the given block is examined
                // instead.
                if (block.NextBlock is Paragraph)
                {
                    // A leading Run with empty text is dropped first, so it does not count toward
                    // the check below.
                    if (((Paragraph)block.NextBlock).Inlines.FirstInline is Run && ((Run)((Paragraph)block.NextBlock).Inlines.FirstInline).Text == "")
                    {
                        ((Paragraph)block.NextBlock).Inlines.Remove(((Paragraph)block.NextBlock).Inlines.FirstInline);
                    }
                    // Only a following paragraph left with exactly one inline is handled.
                    if (((Paragraph)block.NextBlock).Inlines.Count == 1)
                    {
                        if ((object)rTable._figure == block.NextBlock)
                        {
                            block.NextBlock.SiblingBlocks.InsertAfter(block, new Paragraph(new Run("Table" + count.ToString())));
                            return true;
                        }
                        // When there is no match, rTable's table is removed from the given block's
                        // siblings.
                        block.SiblingBlocks.Remove(rTable._table);
                    }
                }
                else if (block.NextBlock is Table)
                {
                    // The same nested-cell search as above, applied to a Table that follows the
                    // given block.
                    foreach (var rowGroup in ((Table)block.NextBlock).RowGroups)
                    {
                        foreach (TableRow row in rowGroup.Rows)
                        {
                            foreach (TableCell cell in row.Cells)
                            {
                                foreach (var block1 in cell.Blocks)
                                {
                                    if (block1 is Paragraph)
                                    {
                                        foreach (var inline in ((Paragraph)block1).Inlines)
                                        {
                                            if (inline is Figure)
                                            {
                                                if (RemoveTable(rTable, block1, (Figure)inline, ref count))
                                                    return true;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }               
            }
            // Reached by non-matching figures without a leading Table and by null-figure calls
            // that find nothing; each such pass adds one.
            count++;
            return false;
        }
    }
}
