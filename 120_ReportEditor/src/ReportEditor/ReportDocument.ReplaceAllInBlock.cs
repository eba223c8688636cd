/*
 * Replaces a search string with a replacement string in the text of one flow-document block,
 * recursing into the blocks nested inside figures, list items and table cells. Within a paragraph
 * it walks each chain of adjacent Run elements, replacing matches found inside a single run
 * directly. It also collects the text of the runs that did not match and hands it, together with
 * the chain's first run, to replaceRunMultiline. Spans get the same chain treatment starting from
 * their first inline, and a run directly after an InlineUIContainer gets its own direct
 * replacement. Blocks of any other type are left untouched, and the method keeps no state outside
 * its locals.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Editors;
using Kernel;
using Kernel.Tag;
using WPFHelpers;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace ReportEditor
{
    public partial class ReportDocument : AbstractDocument, IReferencedObject
    {
        #region Other Stuff
        /// <summary>
        /// A null block matches none of the type checks, so the call simply does nothing; every
        /// branch edits Run.Text in place rather than adding or removing elements.
        /// </summary>
        public void ReplaceAllInBlock(Block oBlock, string input, string replacement)
        {
            // Locals are declared once and reused across loop iterations, so each branch resets
            // the accumulator it relies on before walking a chain.
            Paragraph oParagraph = null;
            int iCount = 0;
            Run oRun = null;
            string strExistingText = null;
            Span oSpan = null;
            Run oSpanRun = null;
            string strMultilineText = string.Empty;
            Figure oFigure = null;
            int iBlockCount = 0;
            Block oBlockChild = null;
            InlineUIContainer oInlineReference = null;
            Run oInlineReferenceRun = null;
            List oList = null;
            int iListItemCount = 0;
            ListItem oListItem = null;
            int iSubBlockCount = 0;
            int iListItemIndex = 0;
            Block oListItemBlock = null;

            if (oBlock is Paragraph)
            {
                oParagraph = oBlock as Paragraph;
                // The count is taken once; changing Run.Text never adds or removes inlines, so
                // indexes stay valid for the whole loop.
                iCount = oParagraph.Inlines.Count;
                for (int i = 0; i < iCount; i++)
                {
                    Inline oPossibleRun = oParagraph.Inlines.ElementAt(i);
                    // Runs whose previous sibling is a Run are skipped here because the walk that
                    // started at the head of their chain has already visited them.
                    if (oPossibleRun is Run && !(oPossibleRun.PreviousInline is Run))
                    {
                        // The walk starts at the Run found at index i, and only when that Run
                        // begins a chain of runs, so each chain is scanned once.
                        oRun = oPossibleRun as Run;
                        // Starts empty and gathers the text of runs that did not contain the
                        // input; it becomes null as soon as any run in the chain matched directly,
                        // and stays null for the rest of that chain.
                        strExistingText = string.Empty;
                        if (oRun != null)
                        {
                            if (oRun.PreviousInline is InlineUIContainer)
                            {
                                // A run right after a container got its direct replacement
                                // in the container branch, which counts as a direct match.
                                strExistingText = oRun.Text.Contains(replacement) ? null : oRun.Text;
                            }
                            else if (oRun.Text.Contains(input))
                            {
                                oRun.Text = oRun.Text.Replace(input, replacement);
                                strExistingText = null;
                            }
                            else
                            {
                                strExistingText = oRun.Text;
                            }
                        }
                        // The walk stops at the end of the paragraph or at the first following
                        // inline that is not a Run, so a span or container ends the chain.
                        while (oRun != null && oRun.NextInline != null)
                        {
                            oRun = oRun.NextInline as Run;
                            if (oRun == null)
                                break;
                            if (oRun.Text.Contains(input))
                            {
                                oRun.Text = oRun.Text.Replace(input, replacement);
                                strExistingText = null;
                            }
                            else if (strExistingText != null)
                            {
                                // Example: runs "Hel" and "lo" with input "Hello" both fail the
                                // Contains test, so the collected text becomes "Hello", which no
                                // single run holds.
                                strExistingText += oRun.Text;
                            }
                        }
                        // Receives either the concatenated unmatched text or null when a direct
                        // match already happened, plus the chain's first run as the anchor.
                        replaceRunMultiline(strExistingText, input, replacement, oPossibleRun as Run);
                    }
                    if (oPossibleRun is Span)
                    {
                        oSpan = oPossibleRun as Span;
                        // Only a chain that begins at the span's first inline is scanned; if that
                        // inline is not a Run, nothing inside the span is examined.
                        oSpanRun = oSpan.Inlines.FirstInline as Run;
                        strMultilineText = string.Empty;
                        if (oSpanRun != null)
                        {
                            if (oSpanRun.Text.Contains(input))
                            {
                                oSpanRun.Text = oSpanRun.Text.Replace(input, replacement);
                                strMultilineText = null;
                            }
                            else
                            {
                                strMultilineText = oSpanRun.Text;
                            }
                        }
                        while (oSpanRun != null && oSpanRun.NextInline != null)
                        {
                            oSpanRun = oSpanRun.NextInline as Run;
                            if (oSpanRun == null)
                                break;
                            if (oSpanRun.Text.Contains(input))
                            {
                                oSpanRun.Text = oSpanRun.Text.Replace(input, replacement);
                                strMultilineText = null;
                            }
                            else if (strMultilineText != null)
                            {
                                strMultilineText += oSpanRun.Text;
                            }
                        }
                        // The span's first inline is read again because oSpanRun has been advanced
                        // to the end of the chain by the loop above.
                        replaceRunMultiline(strMultilineText, input, replacement, oSpan.Inlines.FirstInline as Run);
                    }

                    //Handles an image placed inside a figure
                    if (oPossibleRun is Figure)
                    {
                        oFigure = oPossibleRun as Figure;
                        iBlockCount = oFigure.Blocks.Count;

                        //Replace text inside the figures blocks
                        for (int j = 0; j < iBlockCount; j++)
                        {
                            oBlockChild = oFigure.Blocks.ElementAt(j);
                            // Each block inside the figure is processed recursively, so
                            // paragraphs, lists and tables nested in a figure are handled the same
                            // way.
                            ReplaceAllInBlock(oBlockChild, input, replacement);
                        }
                    }

                    //Handles a run that follows an inline UI container (e.g. an image)
                    if (oPossibleRun is InlineUIContainer)
                    {
                        oInlineReference = (InlineUIContainer)oPossibleRun;
                        // Only the inline immediately after the container is considered. Because
                        // the container sits at a lower index, this replacement runs before that
                        // Run's own turn, which is why the Run branch tests for the replacement
                        // text.
                        oInlineReferenceRun = oInlineReference.NextInline as Run;

                        if (oInlineReferenceRun != null)
                        {
                            if (oInlineReferenceRun.Text.Contains(input))
                            {
                                oInlineReferenceRun.Text = oInlineReferenceRun.Text.Replace(input, replacement);
                            }
                        }
                    }
                }
            }

            //Recursion for list items
            if ((oBlock is List))
            {
                oList = oBlock as List;
                iListItemCount = oList.ListItems.Count;

                // An empty list returns at once; nothing later could apply anyway, since a List is
                // never a Table.
                if (iListItemCount > 0)
                {
                    for (int i = 0; i < iListItemCount; i++)
                    {
                        oListItem = oList.ListItems.ElementAt(i);

                        if (oListItem != null)
                        {
                            // Reset for each list item so it always mirrors x and indexes that
                            // item's own block collection from zero.
                            iListItemIndex = 0;

                            //Go through the subblocks
                            if (oListItem.Blocks.Count > 0)
                            {
                                iSubBlockCount = oListItem.Blocks.Count;
                                for (int x = 0; x < iSubBlockCount; x++)
                                {
                                    oListItemBlock = oListItem.Blocks.ElementAt(iListItemIndex);
                                    // Recursion lets nested lists, paragraphs and tables inside an
                                    // item be handled at any depth.
                                    ReplaceAllInBlock(oListItemBlock, input, replacement);

                                    iListItemIndex++;
                                }
                            }
                        }
                    }
                }
                else
                {
                    //No items, cant carry out recursion
                    return;
                }


            }

            //Support for tables
            if ((oBlock is Table))
            {
                // Every block in every cell of every row of every row group is processed
                // recursively; the cell's block count is read before its loop starts.
                foreach (TableRowGroup oRowGroup in ((Table)oBlock).RowGroups)
                {
                    foreach (TableRow oRow in oRowGroup.Rows)
                    {
                        foreach (TableCell oTableCell in oRow.Cells)
                        {
                            int iElementCount = oTableCell.Blocks.Count;

                            for (int i = 0; i < iElementCount; i++)
                            {
                                Block oTableCellBlock = oTableCell.Blocks.ElementAt(i);
                                ReplaceAllInBlock(oTableCellBlock, input, replacement);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
