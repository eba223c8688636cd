/*
 * Moves keyboard focus and the text selection to the spot in the report that an editor reference
 * points at. The reference's info string picks the target: "Enable" goes to the expression
 * control, "Trigger" to the trigger picker's text box, and any info containing "Table" searches
 * table cells for "@" plus the reference name. Separately, a positive Position finds a block by
 * 1-based line and selects the name match at the given 1-based column. The checks are not
 * exclusive, so later ones overwrite ObjToFocus and the selection. The dirty flag is saved first
 * and restored last.
 */
using Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ReportEditor
{
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        public void Highlight(Kernel.Messages.EditorReference reference)
        {
            // The direct cast throws InvalidCastException for any other reference type.
            Kernel.Messages.ReportEditorReference me = (Kernel.Messages.ReportEditorReference)reference;
            // Captured before any selection changes so it can be put back at the end.
            bool wasDirty = Document.IsDirty;

            if (me.GetReferenceInfo() == "Enable")
            {
                System.Windows.Input.FocusManager.SetFocusedElement(this, BControl.expContent());
                BControl.FocusTagExpression();
                ObjToFocus = BControl;
            }

            if (me.GetReferenceInfo() == "Trigger")
            {
                System.Windows.Input.FocusManager.SetFocusedElement(this, m_oTagPickerTrigger.GetTextObj());
                // Selecting all the text lets typing replace the whole trigger tag.
                m_oTagPickerTrigger.GetTextObj().SelectAll();
                ObjToFocus = m_oTagPickerTrigger.GetTextObj();
            }

            // Contains rather than equality, so any info text mentioning Table takes this path.
            if (me.GetReferenceInfo().Contains("Table"))
            {
                foreach (Block block in rtbReport.Document.Blocks)
                {
                    Paragraph paragraph = block as Paragraph;
                    if (paragraph == null)
                    {
                        continue;
                    }

                    foreach (Inline inline in paragraph.Inlines)
                    {
                        if (!(inline is Figure))
                        {
                            continue;
                        }

                        foreach (Block figureBlock in (inline as Figure).Blocks)
                        {
                            if (!(figureBlock is Table))
                            {
                                continue;
                            }

                            Table tableBlock = figureBlock as Table;

                            // The same RowGroup, Row and Cell indexes are applied to every table
                            // found inside a figure in any paragraph.
                            foreach (Block cellBlock in tableBlock.RowGroups[me.RowGroup].Rows[me.Row].Cells[me.Cell].Blocks)
                            {
                                TextRange cell = new TextRange(cellBlock.ContentStart, cellBlock.ContentEnd);

                                // Brackets in me.Name are escaped in the pattern. Each match replaces the
                                // previous selection, so the last match in the cell stays
                                // selected.
                                foreach (Match m in new Regex(("@" + me.Name).Replace("[", "\\[").Replace("]", "\\]"), RegexOptions.IgnoreCase | RegexOptions.Compiled).Matches(cell.Start.GetTextInRun(LogicalDirection.Forward)))
                                {
                                    // Cleared before each selection change made by this search.
                                    EnableMementoDuringHighlight = false;

                                    this.rtbReport.Selection.Select(cell.Start.GetPositionAtOffset(m.Index, LogicalDirection.Forward),
                                        cell.Start.GetPositionAtOffset((m.Index + m.Length), LogicalDirection.Forward));
                                }
                            }
                        }
                    }
                }

                ObjToFocus = rtbReport;
            }

            if (me.Position > 0)
            {
                System.Windows.Input.FocusManager.SetFocusedElement(this, rtbReport);

                // Line is 1-based; the search below uses a 0-based count.
                int line = me.Line - 1;
                int i = -1;
                int count = 0;

                // Find the block that holds the referenced line; every list item counts as a line of its own
                foreach (Block block in rtbReport.Document.Blocks)
                {
                    if (block is List)
                    {
                        int itemCount = (block as List).ListItems.Count;
                        if (count + itemCount > line)
                        {
                            i++;
                            break;
                        }
                        count += itemCount;
                    }
                    else
                    {
                        if (count == line)
                        {
                            i++;
                            break;
                        }
                        count++;
                    }

                    // If no block matches, the loop ends with i at the last block's index, so a
                    // line past the end targets the last block.
                    i++;
                }

                if (this.rtbReport.Document.Blocks.Count > i)
                {
                    Block tempBlock = this.rtbReport.Document.Blocks.ElementAt(i);

                    TextRange block_range = new TextRange(tempBlock.ContentStart, tempBlock.ContentEnd);

                    // Matches are taken from the text run at the block's start; for a list that is
                    // its first item, while selection offsets below are applied from the target
                    // item's start.
                    foreach (Match m in new Regex(("@" + me.Name).Replace("[", "\\[").Replace("]", "\\]"), RegexOptions.IgnoreCase | RegexOptions.Compiled).Matches(block_range.Start.GetTextInRun(LogicalDirection.Forward)))
                    {
                        // Column is 1-based, so only a match whose 0-based index plus one equals
                        // Column is selected.
                        if (string.IsNullOrEmpty(m.Value) || m.Index + 1 != me.Column)
                        {
                            continue;
                        }

                        if (tempBlock is List)
                        {
                            // This guard keeps a computed item index that falls outside the list
                            // from reaching ElementAt.
                            if (line - count >= 0 && (tempBlock as List).ListItems.Count > line - count)
                            {
                                ListItem listItem = (tempBlock as List).ListItems.ElementAt(line - count);
                                TextRange item_range = new TextRange(listItem.ContentStart, listItem.ContentEnd);

                                this.rtbReport.Selection.Select(item_range.Start.GetPositionAtOffset(m.Index, LogicalDirection.Forward),
                                    item_range.Start.GetPositionAtOffset((m.Index + m.Length), LogicalDirection.Forward));
                            }
                        }
                        else
                        {
                            this.rtbReport.Selection.Select(block_range.Start.GetPositionAtOffset(m.Index, LogicalDirection.Forward),
                                block_range.Start.GetPositionAtOffset((m.Index + m.Length), LogicalDirection.Forward));
                        }
                    }
                }

                ObjToFocus = rtbReport;
            }

            // This runs after all branches, so ObjToFocus holds whatever the last branch that ran
            // assigned.
            this.setFocus();

            // Moving the selection must not change whether the report is marked as changed.
            Document.IsDirty = wasDirty;

            return;
        }
    }
}
