/*
 * Removes images and charts from the rich text report. It starts at a given paragraph and moves
 * forward through the following sibling paragraphs until one begins at or after the end of the
 * editor selection. Each paragraph's inlines are scanned for image containers, and figures are
 * searched through their tables and paragraphs by recursive calls that keep the same selection
 * bound. Matches are gathered first and removed afterwards. Each removal also drops the backing
 * chart or image object from the report document, chosen by the image element's name.
 */
using Editors;
using ReportEditor.Objects;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace ReportEditor
{
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// The paragraph argument is reassigned to each next sibling, so the caller's paragraph is
        /// only the first of a run.
        /// </summary>
        public void RemoveInnerImages(Paragraph paragraph, bool isChart = false)
        {
            List<Inline> list = new List<Inline>();
            while (paragraph != null)
            {
                // CompareTo returns zero or more when the paragraph starts at or past the
                // selection end. For example, with a selection ending inside the second paragraph,
                // the third paragraph's start compares greater, so the method returns and content
                // after the selection is untouched.
                if (paragraph.ContentStart.CompareTo(rtbReport.Selection.End) >= 0)
                {
                    return;
                }
                // A fresh list per paragraph ties the collected inlines to the collection they are
                // later removed from.
                list = new List<Inline>();
                using (IEnumerator<Inline> enumerator = paragraph.Inlines.GetEnumerator())
                {
                    Inline current;
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        // Only containers hosting an Image are collected; containers with other
                        // child elements are left in place.
                        if (current is InlineUIContainer && (current as InlineUIContainer).Child is Image)
                        {
                            list.Add(current);
                        }
                        else if (current is Figure)
                        {
                            // Any exception thrown while walking the figure is swallowed, so a
                            // failure inside one figure does not stop the scan of the remaining
                            // inlines.
                            try
                            {
                                using (IEnumerator<Block> figureBlocks = (current as Figure).Blocks.GetEnumerator())
                                {
                                    while (figureBlocks.MoveNext())
                                    {
                                        Block figureBlock = figureBlocks.Current;
                                        if (figureBlock is Table)
                                        {
                                            using (IEnumerator<TableRowGroup> rowGroups = (figureBlock as Table).RowGroups.GetEnumerator())
                                            {
                                                while (rowGroups.MoveNext())
                                                {
                                                    using (IEnumerator<TableRow> rows = rowGroups.Current.Rows.GetEnumerator())
                                                    {
                                                        while (rows.MoveNext())
                                                        {
                                                            using (IEnumerator<TableCell> cells = rows.Current.Cells.GetEnumerator())
                                                            {
                                                                while (cells.MoveNext())
                                                                {
                                                                    using (IEnumerator<Block> cellBlocks = cells.Current.Blocks.GetEnumerator())
                                                                    {
                                                                        Block block;
                                                                        while (cellBlocks.MoveNext())
                                                                        {
                                                                            block = cellBlocks.Current;
                                                                            if (block is Paragraph)
                                                                            {
                                                                                // The recursive call handles the cell paragraph and
                                                                                // the sibling paragraphs that follow it, under the
                                                                                // same selection bound.
                                                                                RemoveInnerImages(block as Paragraph);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (figureBlock is Paragraph)
                                        {
                                            RemoveInnerImages(figureBlock as Paragraph);
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (current is Span)
                        {
                            // Span children are walked through FirstInline and NextInline links.
                            // The walk stops at the first Figure, so images after it in the span
                            // are not collected.
                            Inline inline2 = (current as Span).Inlines.FirstInline;
                            while (inline2 is not null)
                            {
                                if (inline2 is InlineUIContainer && (inline2 as InlineUIContainer).Child is Image)
                                {
                                    list.Add(inline2);
                                }
                                else if (inline2 is Figure)
                                {
                                    break;
                                }
                                inline2 = inline2.NextInline;
                            }
                        }
                    }
                }
                // Removal waits until enumeration has finished, because changing paragraph.Inlines
                // while its enumerator is live would invalidate that enumerator.
                using (IEnumerator<Inline> imageInlines = list.GetEnumerator())
                {
                    while (imageInlines.MoveNext())
                    {
                        Inline imageInline = imageInlines.Current;
                        // This check limits removal to inlines found in this paragraph's own
                        // collection.
                        if (paragraph.Inlines.Contains(imageInline))
                        {
                            string text = ((imageInline as InlineUIContainer).Child as Image).Name;
                            // Names starting with "Chart" are looked up as charts, and every other
                            // name is looked up as an RImage. When no object matches the name, the
                            // inline is still removed below.
                            if (text.StartsWith("Chart"))
                            {
                                RChart chartByName = reportDocument.GetChartByName(text);
                                if (chartByName is not null)
                                {
                                    RemoveChart(chartByName);
                                }
                            }
                            else
                            {
                                RImage rimageByName = reportDocument.GetRImageByName(text);
                                if (rimageByName is not null)
                                {
                                    RemoveImage(rimageByName);
                                }
                            }
                            paragraph.Inlines.Remove(imageInline);
                        }
                    }
                }
                // The as cast yields null when the next block is not a paragraph, such as a table,
                // or when there is no next block, and either case ends the loop.
                paragraph = (paragraph.NextBlock as Paragraph);
            }
        }
    }
}
