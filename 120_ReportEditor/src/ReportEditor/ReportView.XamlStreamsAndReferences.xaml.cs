/*
 * Builds the text of a report selection with its embedded placeholder markers kept.
 * GetTextWithReferences copies the report document, cuts the copy down to the selected range,
 * reads its text through SearchInBlocks and finds each span from "\v<Insert" to the next ">". It
 * then returns the slice whose text outside those spans matches the selection. It falls back to
 * the selection's plain text when no "\v<InsertPasted" marker is present or any step throws.
 * LoadXamlStreams separately parses every report object stream with XamlReader.
 */
#nullable disable
using Editors;
using Insertion;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using System.Xml;

namespace ReportEditor
{
    /// <summary>
    /// Interaktionslogik für ReportView.xaml
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView, ISelectable, IDisposable
    {
        /// <summary>
        /// Each object is cast with "as", so an object that is not a MemoryStream reaches
        /// XamlReader.Load as null; the parsed result is not stored.
        /// </summary>
        private void LoadXamlStreams(ReportContainer container)
        {
            foreach (var p in container.GetReportObjects())
            {
                XamlReader.Load(p as MemoryStream);
            }
        }

        public string GetTextWithReferences(TextSelection selection)
        {
            if (selection == null)
                return null;
            try
            {
                if (selection.Start == null || selection.End == null)
                    return null;

                // The report document is round-tripped through XAML into a separate RichTextBox,
                // so the deletions below never touch the live report.
                RichTextBox rtb = new RichTextBox();
                XmlDocument xamlDocument = new XmlDocument();

                xamlDocument.LoadXml(XamlWriter.Save(this.rtbReport.Document));

                rtb.Document = (FlowDocument)XamlReader.Load(new XmlNodeReader(xamlDocument));

                // Offsets come from rtbReport.Selection, not from the selection argument, and are
                // reapplied to the copy, whose structure matches the original.
                var offset = this.rtbReport.Document.ContentStart.GetOffsetToPosition(this.rtbReport.Selection.Start);
                var endOffset = this.rtbReport.Document.ContentStart.GetOffsetToPosition(this.rtbReport.Selection.End);

                // Content after the selection end is deleted first, so the start offset still
                // points to the same place when the leading part is deleted next.
                rtb.Selection.Select(rtb.Document.ContentStart.GetPositionAtOffset(endOffset) ?? rtb.Document.ContentEnd, rtb.Document.ContentEnd);
                rtb.Selection.Text = "";

                rtb.Selection.Select(rtb.Document.ContentStart, rtb.Document.ContentStart.GetPositionAtOffset(offset) ?? rtb.Document.ContentStart);
                rtb.Selection.Text = "";

                rtb.SelectAll();

                // With no paragraph at the start of the remaining content, there is nothing for
                // SearchInBlocks to search.
                if (rtb.Selection.Start.Paragraph == null)
                    return selection.Text;

                string text;
                Figure figure = new Figure();

                // Inside a table, the paragraph from the original selection is searched instead of
                // the one in the trimmed copy.
                if (GetTable(selection.Start, ref figure) != null)
                    text = SearchInBlocks(selection.Start.Paragraph);
                else
                    text = SearchInBlocks(rtb.Selection.Start.Paragraph);

                if (!text.Contains("\v<InsertPasted"))
                    return selection.Text;

                // Keys are each marker start and values the index of the closing ">". Starts are
                // found in ascending order, so key and value lists pair up by position.
                var placeholders = new Dictionary<int, int>();
                var index = text.IndexOf("\v<Insert");
                while (index >= 0)
                {
                    var end = text.IndexOf(">", index);
                    if (end >= 0)
                        placeholders.Add(index, end);
                    index = text.IndexOf("\v<Insert", index + 1);
                }

                List<int> start = placeholders.Keys.ToList();
                List<int> end2 = placeholders.Values.ToList();

                // For a blank selection, only characters inside markers and spaces are kept, for
                // example "a \v<InsertX> b" becomes " \v<InsertX> ".
                if (string.IsNullOrWhiteSpace(selection.Text))
                {
                    var result2 = "";
                    for (int i = 0; i < text.Length; i++)
                    {
                        bool outside = true;
                        for (int j = 0; j < placeholders.Count; j++)
                        {
                            if (i >= start[j] && i <= end2[j])
                                outside = false;
                        }

                        if (!outside || text[i].ToString() == " ")
                            result2 = result2.Insert(result2.Length, text[i].ToString());
                    }

                    if (selection.Text == " ")
                        return result2.Trim();
                    return result2;
                }

                // In "ab\v<InsertPasted>cd" the single marker spans 2 to 16, so head is
                // "ab\v<InsertPasted>" and tail is "\v<InsertPasted>cd".
                var lastEnd = end2[end2.Count - 1];
                string head;
                if (lastEnd != text.Length - 1)
                    head = text.Remove(lastEnd + 1);
                else
                    head = text;

                var tail = text.Remove(0, start[0]);

                var stripped = head;
                // Markers are removed from last to first so earlier start indices stay valid after
                // each removal.
                for (int i = placeholders.Count - 1; i >= 0; i--)
                {
                    stripped = stripped.Remove(start[i], end2[i] - start[i] + 1);
                }

                // Spaces are ignored in both comparisons; in the example, a selection "ab" returns
                // head.
                if (stripped.Replace(" ", "").Equals(selection.Text.Replace(" ", "")))
                    return head;

                // This cuts everything from the first marker start through the last marker end,
                // leaving "cd" in the example.
                if (tail.Remove(0, lastEnd - start[0] + 1).Replace(" ", "").Equals(selection.Text.Replace(" ", "")))
                    return tail;

                return text;
            }
            catch (Exception)
            {
                // Any failure while copying or slicing yields the unmodified selection text.
                return selection.Text;
            }
        }
    }
}
