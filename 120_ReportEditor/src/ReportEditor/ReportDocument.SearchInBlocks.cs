/*
 * Walks a chain of flow-document blocks and everything nested in them, adding the names of
 * pictures found to referencedImageNames and removing auto-complete boxes that sit directly in a
 * paragraph. Each call handles the given block and then all of its following siblings, so nested
 * content is entered by passing a first block (table cells, sections) or a single block (list
 * items, figures). List items and figures are walked inside retry loops that start that item or
 * figure again after an InvalidOperationException. referencedImageNames is only added to here, so
 * the caller decides what it holds before the walk starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Editors;
using Graphics;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Window = System.Windows.Window;

namespace ReportEditor
{
    public partial class ReportDocument : AbstractDocument, IReferencedObject
    {
        public void SearchInBlocks(Block block)
        {
            // A null block ends the walk at once, so an empty collection's null FirstBlock can be
            // passed in without a check.
            while (block != null)
            {
                if (block is List)
                {
                    ListItem it1 = (block as List).ListItems.FirstListItem;

                    while (it1 != null)
                    {
                        // A pass is repeated only when removing an auto-complete box changed the
                        // blocks under the enumeration. Any other error reaches the caller, as at
                        // the top level, so no image is dropped from an unfinished walk.
                        bool searched = false;
                        while (!searched)
                        {
                            try
                            {
                                foreach (Block x in it1.Blocks)
                                {
                                    // Each call on x also walks x's later siblings, so the same
                                    // blocks can be searched more than once; image names are then
                                    // added again.
                                    SearchInBlocks(x);
                                }

                                searched = true;
                            }
                            catch (InvalidOperationException)
                            {
                            }
                        }

                        // The walk moves to the next item only after a pass over this item's
                        // blocks finishes without the caught exception.
                        it1 = it1.NextListItem;
                    }
                }
                else if (block is Paragraph)
                {
                    // An empty paragraph has a null FirstInline, so the loop below does not run.
                    Inline it = (block as Paragraph).Inlines.FirstInline;
                    while (it != null)
                    {
                        // The next sibling is read before any removal, because an inline taken out
                        // of the collection no longer leads to the rest of the paragraph.
                        Inline next = it.NextInline;

                        // Inline kinds are tested in this order. A container holding a chart whose
                        // name does not start with "Chart", any other container child, a Run and
                        // other plain inlines match no branch and are left as they are.
                        if (it is InlineUIContainer &&
                            (it as InlineUIContainer).Child is MyChart &&
                            ((it as InlineUIContainer).Child as MyChart).Name.ToString().StartsWith("Chart"))
                        {
                            Convert.ToInt32(((it as InlineUIContainer).Child as MyChart).Name.ToString().Substring(5));
                        }
                        else if (it is InlineUIContainer &&
                                 (it as InlineUIContainer).Child is System.Windows.Controls.Image &&
                                 ((it as InlineUIContainer).Child as System.Windows.Controls.Image).Name.ToString().Contains("Image"))
                        {
                            // The name is tested with Contains, but the number is always read from
                            // index 5 onward. For example, "Image12" gives "12", then 12, and
                            // "Image12" is recorded. "Image007" is recorded as "Image7". A name of
                            // just "Image" gives an empty string, which makes Convert.ToInt32
                            // throw a FormatException that no catch here handles.
                            int i = Convert.ToInt32(
                                ((it as InlineUIContainer).Child as System.Windows.Controls.Image).Name.ToString().Substring(5));
                            referencedImageNames.Add("Image" + (i).ToString());
                        }
                        else if (it is Figure)
                        {
                            bool exit = false;
                            // This loop works the same way as the list-item loop.
                            while (!exit)
                            {
                                try
                                {
                                    // BlockCollection is reached by position through LINQ's
                                    // ToArray, which builds a new array on each access.
                                    Figure figure = it as Figure;
                                    for (int i = 0; i < figure.Blocks.Count; i++)
                                    {
                                        // Tables are searched cell by cell instead of being passed
                                        // whole. Any other block goes back through SearchInBlocks,
                                        // which also covers the blocks that follow it.
                                        if (figure.Blocks.ToArray()[i] is Table)
                                        {
                                            foreach (TableRowGroup group in ((Table)figure.Blocks.ToArray()[i]).RowGroups)
                                            {
                                                foreach (TableRow t in group.Rows)
                                                {
                                                    for (int j = 0; j < t.Cells.Count; j++)
                                                    {
                                                        for (int k = 0; k < t.Cells[j].Blocks.Count; k++)
                                                        {
                                                            SearchInBlocks(t.Cells[j].Blocks.ToArray()[0]);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            SearchInBlocks(figure.Blocks.ToArray()[i]);
                                        }
                                    }

                                    // If the exception was caught, exit stays false and the whole
                                    // figure is searched again from block 0. Pictures met in the
                                    // failed pass are added again.
                                    exit = true;
                                }
                                catch (InvalidOperationException)
                                {
                                }
                            }
                        }
                        else if (it is Span)
                        {
                            // Inside a span, Figure inlines are examined and pictures are recorded.
                            // Charts and auto-complete boxes nested in a span are neither checked
                            // nor removed.
                            Inline spanInline = (it as Span).Inlines.FirstInline;
                            // Only the span's direct inlines are examined. A span nested inside
                            // this one is neither a Figure nor a container, so its contents are
                            // not reached.
                            while (spanInline != null)
                            {
                                if (spanInline is Figure)
                                {
                                    bool exit = false;
                                    // This is the same retry and table walk as for a Figure met
                                    // directly in the paragraph.
                                    while (!exit)
                                    {
                                        try
                                        {
                                            Figure figure = spanInline as Figure;
                                            for (int i = 0; i < figure.Blocks.Count; i++)
                                            {
                                                if (figure.Blocks.ToArray()[i] is Table)
                                                {
                                                    foreach (TableRowGroup group in ((Table)figure.Blocks.ToArray()[i]).RowGroups)
                                                    {
                                                        foreach (TableRow t in group.Rows)
                                                        {
                                                            for (int j = 0; j < t.Cells.Count; j++)
                                                            {
                                                                for (int k = 0; k < t.Cells[j].Blocks.Count; k++)
                                                                {
                                                                    SearchInBlocks(t.Cells[j].Blocks.ToArray()[0]);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    SearchInBlocks(figure.Blocks.ToArray()[i]);
                                                }
                                            }

                                            exit = true;
                                        }
                                        catch (InvalidOperationException)
                                        {
                                        }
                                    }
                                }
                                else if (spanInline is InlineUIContainer &&
                                         (spanInline as InlineUIContainer).Child is System.Windows.Controls.Image &&
                                         ((spanInline as InlineUIContainer).Child as System.Windows.Controls.Image).Name.ToString().Contains("Image"))
                                {
                                    // The name is parsed in the same way as for a picture met
                                    // directly in the paragraph.
                                    int i = Convert.ToInt32(
                                        ((spanInline as InlineUIContainer).Child as System.Windows.Controls.Image).Name.ToString().Substring(5));
                                    referencedImageNames.Add("Image" + (i).ToString());
                                }

                                spanInline = spanInline.NextInline;
                            }
                        }
                        else if (it is InlineUIContainer &&
                                 (it as InlineUIContainer).Child is System.Windows.Controls.AutoCompleteBox)
                        {
                            (block as Paragraph).Inlines.Remove(it);
                        }

                        it = next;
                    }
                }
                else if (block is Table)
                {
                    // Every cell in every row of every row group is searched, whatever the cell's
                    // row or column span.
                    foreach (TableRowGroup group in (block as Table).RowGroups)
                    {
                        foreach (TableRow t in group.Rows)
                        {
                            foreach (TableCell cell in t.Cells)
                            {
                                // Passing only the first block still covers the whole cell,
                                // because the recursive call follows NextBlock through the rest.
                                // An empty cell passes null and returns at once.
                                SearchInBlocks(cell.Blocks.FirstBlock);
                            }
                        }
                    }
                }
                else if (block is System.Windows.Documents.Section)
                {
                    // The section's children are walked as one chain starting from its first
                    // block.
                    SearchInBlocks((block as System.Windows.Documents.Section).Blocks.FirstBlock);
                }

                // Every block is followed by its next sibling. Tables and sections are searched
                // through their cells and child blocks; any other block type is skipped without
                // descending into it.
                block = block.NextBlock;
            }
        }
    }
}
