/*
 * Places a block into the report's flow document at a text position, and removes images or charts
 * from the current selection. InsertBlock walks the document's top-level blocks in order to find
 * where the pointer falls. RemoveImage and RemoveChart follow the same steps and differ only in
 * the flag passed to GetImage and RemoveInnerImages. Each checks that the selection holds a match,
 * pushes a memento, clears the image references, removes matches from the selection's starting
 * paragraph, then marks the document dirty and notifies chartClickHandler2.
 */
using System;
using System.Windows.Documents;
using Editors;
using ReportEditor.Objects;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using WPFHelpers;
using Kernel;

namespace ReportEditor
{
    public partial class ReportView
    {
        public void InsertBlock(Block blockToInsert, TextPointer insertPointer)
        {
            // An empty document has no block to compare against, so the block is simply added.
            if (reportDocument.Editor.Document.Blocks.Count == 0)
            {
                reportDocument.Editor.Document.Blocks.Add(blockToInsert);
                return;
            }

            bool requiresParagraph = false;

            // Blocks are checked in document order, and the first block the pointer does not lie
            // past decides placement. For example, with the pointer inside the second paragraph,
            // the first block is skipped because the pointer is beyond its ContentEnd, so the new
            // block goes after the second.
            foreach (Block block in reportDocument.Editor.Document.Blocks)
            {
                // A pointer at or before this block's start puts the new block ahead of it.
                if (insertPointer.CompareTo(block.ContentStart) <= 0)
                {
                    reportDocument.Editor.Document.Blocks.InsertBefore(block, blockToInsert);
                    requiresParagraph = true;
                    break;
                }
                else if (insertPointer.CompareTo(block.ContentEnd) <= 0)
                {
                    reportDocument.Editor.Document.Blocks.InsertAfter(block, blockToInsert);
                    requiresParagraph = true;
                    break;
                }
            }

            // No match means the pointer lies past every block, so the block is appended at the
            // end.
            if (!requiresParagraph)
            {
                reportDocument.Editor.Document.Blocks.Add(blockToInsert);
            }
        }
        public void RemoveImage()
        {
            if (rtbReport.Selection == null)
                return;
            // Nothing changes and no memento is pushed unless the selection holds at least one
            // match for the false flag.
            if (reportDocument.GetImage(rtbReport.Selection.Start, rtbReport.Selection.End, false).Count == 0)
                return;
            // The memento is pushed before any change, so it holds the state from before the
            // removal.
            PushReportMemento(null);
            firstKeyDown = true;
            _selectedImage = null;
            activeImage = null;
            try
            {
                if (rtbReport.Selection.Start == null)
                    return;
                if (rtbReport.Selection.End == null)
                    return;
                Paragraph paragraph = null;
                if (rtbReport.Selection.Start.Paragraph != null)
                {
                    paragraph = rtbReport.Selection.Start.Paragraph;
                    // Removal works on the paragraph that holds the selection start, not on the
                    // selection range itself.
                    RemoveInnerImages(paragraph, false);
                }
            }
            catch (Exception ex)
            {
            }
            reportDocument.IsDirty = true;
            // Listeners receive the result of getPropertyForDoc, with null as the second argument.
            if (chartClickHandler2 != null)
                chartClickHandler2(getPropertyForDoc(), null);
        }
        public void RemoveChart()
        {
            if (rtbReport.Selection == null)
                return;
            // This passes true to GetImage and RemoveInnerImages where RemoveImage passes false;
            // every other step is the same.
            if (reportDocument.GetImage(rtbReport.Selection.Start, rtbReport.Selection.End, true).Count == 0)
                return;
            PushReportMemento(null);
            firstKeyDown = true;
            _selectedImage = null;
            activeImage = null;
            try
            {
                if (rtbReport.Selection.Start == null)
                    return;
                if (rtbReport.Selection.End == null)
                    return;
                Paragraph paragraph = null;
                if (rtbReport.Selection.Start.Paragraph != null)
                {
                    paragraph = rtbReport.Selection.Start.Paragraph;
                    RemoveInnerImages(paragraph, true);
                }
            }
            catch (Exception ex)
            {
            }
            reportDocument.IsDirty = true;
            if (chartClickHandler2 != null)
                chartClickHandler2(getPropertyForDoc(), null);
        }
    }
}
