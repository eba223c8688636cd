/*
 * Flattens a flow-document block chain into one plain string by walking each block and its later
 * siblings through NextBlock. Lists, table cells inside figures and figure blocks are handled by
 * recursing into SearchInBlocks on a first block, and that call's own sibling walk covers the
 * rest. Text runs are copied as they are, while named chart and image containers become numbered
 * insert markers wrapped in vertical-tab characters. Sibling blocks are joined with CRLF, and
 * errors inside list items and figures are swallowed so that one bad item does not stop the walk.
 */
using Graphics;
using System;
using System.Windows.Controls;
using System.Windows.Documents;
using Editors;

namespace ReportEditor
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : ScrollViewer, System.ComponentModel.INotifyPropertyChanged, Editors.IView, Editors.ISelectable, System.IDisposable
    {
        /// <summary>
        /// Returns the text of the given block and of every block after it at the same level, so a
        /// null block gives an empty string. Text from nested lists and tables is appended at the
        /// point where the containing block sits.
        /// </summary>
        public string SearchInBlocks(Block block)
        {
            var tmpString = "";

            // The loop ends when NextBlock runs out, so passing the first block of a collection
            // yields the whole collection.
            while (block != null)
            {
                if (block is List)
                {
                    // Each list item is visited in order through NextListItem, and an item with no
                    // blocks adds nothing.
                    var listItem = ((List)block).ListItems.FirstListItem;
                    while (listItem != null)
                    {
                        // Any exception while reading one item is discarded, and the walk still
                        // moves on to the next item.
                        try
                        {
                            var Blocks = listItem.Blocks.GetEnumerator();
                            if (Blocks.MoveNext())
                            {
                                // Recurses into the first block of the list item; its sibling
                                // walk covers the item's other blocks.
                                tmpString += SearchInBlocks(Blocks.Current);
                            }
                        }
                        catch
                        {
                        }
                        listItem = listItem.NextListItem;
                    }
                }
                else if (block is Paragraph)
                {
                    var inline = (block as Paragraph).Inlines.FirstInline;
                    while (inline != null)
                    {
                        // The successor is read before the current inline is handled, and the loop
                        // advances with this saved value.
                        var nextInline = inline.NextInline;
                        if (inline is Run)
                        {
                            tmpString += ((Run)inline).Text;
                        }
                        else if (inline is InlineUIContainer
                            && (inline as InlineUIContainer).Child is MyChart
                            && ((inline as InlineUIContainer).Child as MyChart).Name.ToString().Contains("Chart"))
                        {
                            // The name's first five characters are dropped and the rest is parsed
                            // as the number, so a chart named Chart7 gives 7 and the marker
                            // "\v<InsertPastedChart7>\v0". A non-numeric remainder makes
                            // Convert.ToInt32 throw, and this branch has no catch.
                            var counterChart = Convert.ToInt32((((inline as InlineUIContainer).Child as MyChart).Name.ToString().Substring(5)));
                            tmpString += "\v<InsertPastedChart" + counterChart + ">\v0";
                        }
                        else if (inline is InlineUIContainer
                            && (inline as InlineUIContainer).Child is Image
                            && ((inline as InlineUIContainer).Child as Image).Name.ToString().Contains("Image"))
                        {
                            // This follows the same scheme as charts, so an image named Image3
                            // yields 3 and the marker "\v<InsertPastedImage3>\v0".
                            var counterImage = Convert.ToInt32((((inline as InlineUIContainer).Child as Image).Name.ToString().Substring(5)));
                            tmpString += "\v<InsertPastedImage" + counterImage + ">\v0";
                        }
                        else if (inline is Figure)
                        {
                            // Errors anywhere in the figure walk are swallowed, and text gathered
                            // before the failure stays in the result.
                            try
                            {
                                // This is set after the first non-table block is recursed into, so
                                // that later non-table blocks are not visited a second time, once
                                // by this loop and once by that recursion's sibling walk.
                                bool walked = false;
                                foreach (var block1 in ((Figure)inline).Blocks)
                                {
                                    // For a table, the walk goes row group by row group, then row
                                    // by row and cell by cell, and recurses into each cell's first
                                    // block, whose sibling walk covers the rest of the cell. Any
                                    // other block type is recursed into directly.
                                    if (block1 is Table)
                                    {
                                        var RowsList = ((Table)block1).RowGroups.GetEnumerator();
                                        while (RowsList.MoveNext())
                                        {
                                            var RowGroup = RowsList.Current.Rows.GetEnumerator();
                                            while (RowGroup.MoveNext())
                                            {
                                                var CellList = RowGroup.Current.Cells.GetEnumerator();
                                                while (CellList.MoveNext())
                                                {
                                                    var TCell = CellList.Current.Blocks.GetEnumerator();
                                                    // Only the cell's first block is passed in. An empty
                                                    // cell contributes nothing, and no separator is
                                                    // added between cells.
                                                    if (TCell.MoveNext())
                                                    {
                                                        tmpString += SearchInBlocks(TCell.Current);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (!walked)
                                    {
                                        // The first block's sibling walk covers the figure's later blocks.
                                        tmpString += SearchInBlocks(block1);
                                        walked = true;
                                    }

                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (inline is Span)
                        {
                            // Run and Figure children of a Span are visited. Other inlines
                            // inside a Span add nothing here.
                            var inline1 = (inline as Span).Inlines.FirstInline;
                            // Only the Span's direct children are scanned. A Span nested inside
                            // this one adds nothing, and neither do containers holding charts or
                            // images.
                            while (inline1 != null)
                            {
                                if (inline1 is Run)
                                    tmpString += ((Run)inline1).Text;
                                else if (inline1 is Figure)
                                {
                                    try
                                    {
                                        bool walked = false;
                                        // This mirrors the figure handling above, for figures
                                        // found directly inside a Span.
                                        foreach (var block1 in ((Figure)inline1).Blocks)
                                        {
                                            if (block1 is Table)
                                            {
                                                var RowsList = ((Table)block1).RowGroups.GetEnumerator();
                                                while (RowsList.MoveNext())
                                                {
                                                    var RowGroup = RowsList.Current.Rows.GetEnumerator();
                                                    while (RowGroup.MoveNext())
                                                    {
                                                        var CellList = RowGroup.Current.Cells.GetEnumerator();
                                                        while (CellList.MoveNext())
                                                        {
                                                            var TCell = CellList.Current.Blocks.GetEnumerator();
                                                            if (TCell.MoveNext())
                                                            {
                                                                tmpString += SearchInBlocks(TCell.Current);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else if (!walked)
                                            {
                                                tmpString += SearchInBlocks(block1);
                                                walked = true;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                inline1 = inline1.NextInline;
                            }
                        }
                        inline = nextInline;
                    }
                }
                // A CRLF separator goes between siblings but not after the last one, so paragraphs
                // "a" and "b" yield "a\r\nb".
                block = block.NextBlock;
                if (block != null)
                    tmpString += "\r\n";
            }
            // Blocks other than List or Paragraph, such as a top-level Section or Table, add no
            // text of their own but still get a separator from their neighbours.
            return tmpString;

        }

    }
}
