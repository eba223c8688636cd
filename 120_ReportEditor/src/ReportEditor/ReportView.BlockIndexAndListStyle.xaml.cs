using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using Editors;

namespace ReportEditor
{
    /// <summary>
    /// Логика взаимодействия для ReportView.xaml
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        #region Document Editor

        //Index of the block where the caret is
        private int GetSelectedBlockIndex()
        {
            // Returns the value last set by UpdateSelectedBlockIndex, so that method must run
            // first.
            return activeIndex;
        }

        //Get the index of the top-level block where the caret is
        private void UpdateSelectedBlockIndex()
        {
            // A paragraph inside a List or ListItem is not a top-level block, so IndexOf returns
            // -1 and the enclosing block is searched for instead.
            activeIndex = rtbReport.Document.Blocks.ToList().IndexOf(rtbReport.Selection.Start.Paragraph);

            if (activeIndex >= 0) return;

            //The paragraph may be inside a list
            Block block = FindList(rtbReport.Selection.Start.Paragraph);

            if (block != null)
            {
                activeIndex = rtbReport.Document.Blocks.ToList().IndexOf(block);
                return;
            }

            block = FindParagraph(rtbReport.Selection.Start.Paragraph);
            activeIndex = rtbReport.Document.Blocks.ToList().IndexOf(block);
        }

        //We will use a universal general purpose method to create lists
        private void ApplyListStyle(TextMarkerStyle style)
        {
            TextPointer start = rtbReport.Selection.Start;
            TextPointer end = rtbReport.Selection.End;

            //We solve the problem through the index of the beginning and end as numbers (strange but working approach)
            int offsetStart = rtbReport.Document.ContentStart.GetOffsetToPosition(rtbReport.Selection.Start);
            int offsetEnd = rtbReport.Document.ContentStart.GetOffsetToPosition(rtbReport.Selection.End);

            UpdateSelectedBlockIndex();

            //Whether the selection is numbered
            bool selectionNumbering = IsNumberingChecked();

            //Whether the selection is bulleted
            bool selectionBullet = IsBulletChecked();

            //The selection spans several paragraphs
            if (!string.IsNullOrEmpty(rtbReport.Selection.Text) && rtbReport.Selection.Text.Contains("\n"))
            {
                if (activeIndex < 0) return;

                // One pass per line of the selected text, counted from the block under the caret.
                // For example "a\nb\nc" gives three passes over blocks activeIndex to
                // activeIndex+2.
                int lineCount = rtbReport.Selection.Text.Split('\n', StringSplitOptions.None).Length;

                for (int i = 0; i < lineCount; i++)
                {
                    int index = i + activeIndex;

                    // Lines can reach past the last block, and those are skipped.
                    if (index >= rtbReport.Document.Blocks.Count) continue;

                    Paragraph paragraph = rtbReport.Document.Blocks.ElementAt(index) as Paragraph;

                    if (paragraph != null)
                    {
                        //Converting this paragraph to a list
                        rtbReport.Document.Blocks.Remove(paragraph);
                        List newList = new List(new ListItem(paragraph));
                        newList.MarkerStyle = style;
                        SetListStyle(newList);

                        // The paragraph has already been removed, so the index now points at the
                        // block that followed it. Inserting before that block puts the list back
                        // in the same slot, and when none follows, the list is appended at the
                        // end.
                        if (rtbReport.Document.Blocks.Count == 0)
                            rtbReport.Document.Blocks.Add(newList);
                        else if (index < rtbReport.Document.Blocks.Count)
                            rtbReport.Document.Blocks.InsertBefore(rtbReport.Document.Blocks.ElementAt(index), newList);
                        else
                            rtbReport.Document.Blocks.InsertAfter(rtbReport.Document.Blocks.ElementAt(rtbReport.Document.Blocks.Count - 1), newList);

                        // The first paragraph holds the selection start, so the List and ListItem
                        // start tags in front of it shift the start offset by two.
                        if (i == 0) offsetStart += 2;
                        // Each converted paragraph gains four symbols before the selection end:
                        // List start and ListItem start before the text, their end tags after it.
                        // The last one gains only two, as its end tags lie past the selection end.
                        // Only the first one moves the start, by two.
                        offsetEnd += i == lineCount - 1 ? 2 : 4;
                        continue;
                    }

                    List list = rtbReport.Document.Blocks.ElementAt(index) as List;
                    if (list == null) continue;

                    //If the list already has this style - convert it back to a paragraph
                    if ((style == TextMarkerStyle.Decimal & selectionNumbering) || (style == TextMarkerStyle.Disc & selectionBullet))
                    {
                        Paragraph restored = FindDescendantParagraph(list);
                        // The paragraph must be detached from its ListItem before it can be
                        // inserted at top level, because a block can belong to only one parent.
                        FindListItem(restored).Blocks.Clear();
                        rtbReport.Document.Blocks.Remove(list);
                        list.ListItems.Clear();

                        if (rtbReport.Document.Blocks.Count == 0)
                            rtbReport.Document.Blocks.Add(restored);
                        else if (index < rtbReport.Document.Blocks.Count)
                            rtbReport.Document.Blocks.InsertBefore(rtbReport.Document.Blocks.ElementAt(index), restored);
                        else
                            rtbReport.Document.Blocks.InsertAfter(rtbReport.Document.Blocks.ElementAt(rtbReport.Document.Blocks.Count - 1), restored);

                        // Unwrapping reverses the conversion: two symbols fewer before the start,
                        // four fewer before the end, or two for the last one.
                        if (i == 0) offsetStart -= 2;
                        offsetEnd -= i == lineCount - 1 ? 2 : 4;
                    }
                    else
                    {
                        list.MarkerStyle = style;
                    }
                }

                //Restore the selection
                TextPointer startMulti = rtbReport.Document.ContentStart.GetPositionAtOffset(offsetStart);
                TextPointer endMulti = rtbReport.Document.ContentStart.GetPositionAtOffset(offsetEnd);
                rtbReport.Selection.Select(startMulti, endMulti);

                // Renumbering starts at the first affected block, so the lists after it follow on
                // in order.
                RenumberLists(activeIndex);
                return;
            }

            if (activeIndex < 0) return;
            if (activeIndex > rtbReport.Document.Blocks.Count) return;

            Paragraph pp = rtbReport.Document.Blocks.ElementAt(activeIndex) as Paragraph;

            if (pp != null)
            {
                //Converting this paragraph to a list
                rtbReport.Document.Blocks.Remove(pp);
                List p = new List(new ListItem(pp));
                p.MarkerStyle = style;
                SetListStyle(p);

                if (rtbReport.Document.Blocks.Count == 0)
                    rtbReport.Document.Blocks.Add(p);
                else if (activeIndex < rtbReport.Document.Blocks.Count)
                    rtbReport.Document.Blocks.InsertBefore(rtbReport.Document.Blocks.ElementAt(activeIndex), p);
                else
                    rtbReport.Document.Blocks.InsertAfter(rtbReport.Document.Blocks.ElementAt(rtbReport.Document.Blocks.Count - 1), p);

                // The new List and ListItem start tags push the caret two symbols further from the
                // content start, so both ends move by two.
                TextPointer start2 = rtbReport.Document.ContentStart.GetPositionAtOffset(offsetStart + 2);
                TextPointer end2 = rtbReport.Document.ContentStart.GetPositionAtOffset(offsetEnd + 2);
                rtbReport.Selection.Select(start2, end2);

                RenumberLists(activeIndex);
                return;
            }

            List pparent = rtbReport.Document.Blocks.ElementAt(activeIndex) as List;
            if (pparent == null) return;

            //If the list already has this style - convert it back to a paragraph
            if ((style == TextMarkerStyle.Decimal & selectionNumbering) || (style == TextMarkerStyle.Disc & selectionBullet))
            {
                Paragraph restored = FindDescendantParagraph(pparent);
                FindListItem(restored).Blocks.Clear();
                rtbReport.Document.Blocks.Remove(pparent);
                pparent.ListItems.Clear();

                if (rtbReport.Document.Blocks.Count == 0)
                    rtbReport.Document.Blocks.Add(restored);
                else if (activeIndex < rtbReport.Document.Blocks.Count)
                    rtbReport.Document.Blocks.InsertBefore(rtbReport.Document.Blocks.ElementAt(activeIndex), restored);
                else
                    rtbReport.Document.Blocks.InsertAfter(rtbReport.Document.Blocks.ElementAt(rtbReport.Document.Blocks.Count - 1), restored);

                // Removing the List and ListItem wrappers takes away two symbols before the caret,
                // so both ends move back by two.
                TextPointer start3 = rtbReport.Document.ContentStart.GetPositionAtOffset(offsetStart - 2);
                TextPointer end3 = rtbReport.Document.ContentStart.GetPositionAtOffset(offsetEnd - 2);
                rtbReport.Selection.Select(start3, end3);
            }
            else
            {
                //Only the marker changes
                pparent.MarkerStyle = style;
                // Only the marker changes and the text symbols stay the same, so the original
                // pointers can be reused.
                rtbReport.Selection.Select(start, end);
            }

            RenumberLists(activeIndex);
        }
        #endregion
    }
}
