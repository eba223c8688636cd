/*
 * Keeps an inline autocomplete box in step with the tag being typed in the report's rich text box,
 * and writes the chosen item back into the document. SyncAutoComplete exits early while restoring
 * or dragging, or when no token start is found before the caret. Otherwise it creates the box on
 * the first call. With PtrTextChanged false it only refreshes the box's text and items. With it
 * true it replaces the typed text with the selected item. The code shares autoCompleteBox,
 * objectItems, savedCaretPosition, currentFilter and hasFailed, and a non-null savedCaretPosition
 * is always the last caret position set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Automation.Peers;
using WPFHelpers;
using System.Printing;
using System.Windows.Interop;
using Memento;
using System.ComponentModel;
using System.Windows.Xps.Packaging;
using OpenHtmlToPdf;
using RtfPipe;
using System.Windows.Xps.Serialization;
using System.Xml.Linq;

namespace ReportEditor
{
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, Editors.IView, Editors.ISelectable, IDisposable
    {
        #region AutoComplete Code

        /// <summary>
        /// PtrTextChanged chooses between refreshing the box (false) and committing the selection
        /// into the text (true); every return path leaves hasFailed set to true.
        /// </summary>
        private void SyncAutoComplete(bool PtrTextChanged)
        {
            TextRange range;
            // the start of the tag that is being typed
            TextPointer startPos;
            // the string between startPos and the caret
            string line;

            if (isRestoring || isDragging)
            {
                hasFailed = true;
                return;
            }
            if (!CaretTextEndsTrimmed())
            {
                hasFailed = true;
                return;
            }

            // A saved caret position takes precedence over the live caret when locating the token
            // start.
            startPos = FindTokenStart(savedCaretPosition ?? rtbReport.CaretPosition);
            if (startPos == null)
            {
                if (autoCompleteBox != null)
                {
                    // With no token but an open box, the inline after the one next to the caret is
                    // removed if it is a Run whose background is LightBlue, then the box is
                    // closed.
                    var nextElement = rtbReport.CaretPosition.GetAdjacentElement(LogicalDirection.Forward) as Inline;
                    if (nextElement != null && nextElement.NextInline is Run)
                    {
                        range = new TextRange(rtbReport.CaretPosition, nextElement.NextInline.ContentEnd);
                        if (range.GetPropertyValue(TextElement.BackgroundProperty) is SolidColorBrush background
                            && background.Color == Colors.LightBlue
                            && nextElement.NextInline.Parent is Paragraph paragraph)
                        {
                            paragraph.Inlines.Remove(nextElement.NextInline);
                        }
                    }
                    _kill();
                }
                hasFailed = true;
                return;
            }

            range = new TextRange(startPos, RTBReport.CaretPosition);
            line = range.Text;

            if (autoCompleteBox == null)
            {
                SetupAutoComplete(startPos);
                // Moves the caret to the end of the inline that follows currentInline, if there is
                // one.
                if (currentInline.NextInline != null)
                {
                    rtbReport.CaretPosition = currentInline.NextInline.ContentEnd;
                }
            }
            // Set unconditionally, so later returns, including the one when no tag start is found,
            // also leave hasFailed true.
            hasFailed = true;

            // Setup produced no box: the caret is restored, and an empty item list closes
            // everything and returns focus to the editor.
            if (autoCompleteBox == null)
            {
                if (savedCaretPosition != null)
                {
                    rtbReport.CaretPosition = savedCaretPosition;
                }
                if (objectItems != null && objectItems.Count == 0)
                {
                    _kill();
                    rtbReport.Focus();
                }
                return;
            }

            // Runs from the token start to the paragraph end; the table branch below compares and
            // replaces against this span.
            var paragraphRange = new TextRange(startPos, startPos.Paragraph.ContentEnd);
            CollectTagsInRange(startPos, savedCaretPosition ?? rtbReport.CaretPosition);
            // The filter runs from the token start to the end of the whole document, not just to
            // the caret.
            currentFilter = new TextRange(startPos, rtbReport.Document.ContentEnd).Text;

            // If no tag start matches the filter, fontSizeText is tried and the result is moved
            // one insertion position forward; if neither matches, the method returns without
            // editing.
            TextPointer tagStart = GetTagStartPosition(startPos, currentFilter);
            if (tagStart == null)
            {
                tagStart = GetTagStartPosition(startPos, fontSizeText);
                if (tagStart == null)
                    return;
                tagStart = tagStart.GetNextInsertionPosition(LogicalDirection.Forward);
            }
            range = new TextRange(rtbReport.CaretPosition, tagStart);

            if (!PtrTextChanged)
            {
                // A line without "@" gets one prepended, so "abc" becomes "@abc"; typed is
                // whatever follows the prefix returned by TextBeforeMarker.
                if (!line.Contains("@"))
                {
                    line = "@" + line;
                }
                var prefix = TextBeforeMarker(line);
                var typed = line.Substring(prefix.Length);
                // The box text and items are only reset when the text differs and there is at
                // least one item.
                if (autoCompleteBox.Text != typed && objectItems != null && objectItems.Count > 0)
                {
                    autoCompleteBox.Text = typed;
                    autoCompleteBox.ItemsSource = objectItems;
                }
                if (savedCaretPosition != null)
                {
                    rtbReport.CaretPosition = savedCaretPosition;
                }
                if (objectItems != null && objectItems.Count == 0)
                {
                    _kill();
                    rtbReport.Focus();
                }
                return;
            }

            var tagReplaced = false;
            var figure = new Figure();
            var selectionStart = rtbReport.Selection?.Start ?? rtbReport.CaretPosition;
            var table = GetTable(selectionStart, ref figure);
            // With nothing selected, the first entry of objectItems is wrapped as the selection;
            // it stays null if the list is null or empty.
            autoCompleteBox.AdapterSelectedItem = autoCompleteBox.AdapterSelectedItem
                ?? (objectItems != null && objectItems.Count > 0
                    ? new WPFHelpers.Controls.AutoCompleteItem(objectItems[0].ToString())
                    : null);

            var paragraphText = paragraphRange.Text;
            object selected = autoCompleteBox.AdapterSelectedItem;
            // The table rules apply only when the paragraph text from the token start has no
            // carriage return, line feed or tab.
            if (table != null && !paragraphText.Contains("\r") && !paragraphText.Contains("\n") && !paragraphText.Contains("\t"))
            {
                if (selected != null && selected.ToString().StartsWith(range.Text))
                {
                    paragraphRange.Text = selected.ToString();
                }
                else if (selected != null && selected.ToString().StartsWith(range.Text[0].ToString()))
                {
                    var suffix = "";
                    var typedText = range.Text;
                    // Characters move from the end of the typed text into suffix until the rest is
                    // a case-insensitive prefix of the selection; for selection "Name" and text
                    // "Nax", "x" moves out, "Na" matches, and the range becomes "Namex".
                    for (var index = range.Text.Length - 1; index >= 0; index--)
                    {
                        suffix = suffix.Insert(0, typedText[index].ToString());
                        typedText = typedText.Remove(typedText.Length - 1);
                        if (selected.ToString().StartsWith(typedText, StringComparison.InvariantCultureIgnoreCase))
                        {
                            range.Text = selected.ToString() + suffix;
                            break;
                        }
                    }
                }
                else if (selected != null && selected.ToString().StartsWith(paragraphRange.Text, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Marks the replacement so the caret is later placed at the end of the
                    // paragraph range.
                    paragraphRange.Text = selected.ToString();
                    tagReplaced = true;
                }
                else if (selected != null && selected.ToString().StartsWith(paragraphRange.Text[0].ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    var suffix = "";
                    var remaining = paragraphRange.Text;
                    // Same trimming as above, applied to the paragraph range, but the prefix test
                    // here is case-sensitive.
                    for (var index = paragraphRange.Text.Length - 1; index >= 0; index--)
                    {
                        suffix = suffix.Insert(0, remaining[index].ToString());
                        remaining = remaining.Remove(remaining.Length - 1);
                        if (selected.ToString().StartsWith(remaining))
                        {
                            paragraphRange.Text = selected.ToString() + suffix;
                            tagReplaced = true;
                            break;
                        }
                    }
                }
                else if (objectItems != null && objectItems.Count > 0
                    && objectItems[0].ToString().StartsWith(range.Text, StringComparison.InvariantCultureIgnoreCase))
                {
                    range.Text = objectItems[0].ToString();
                }
            }
            else
            {
                // Outside a table, the range is widened from the token start to the next context
                // position after the tag start.
                var tagEnd = tagStart.GetNextContextPosition(LogicalDirection.Forward);
                if (tagEnd != null)
                {
                    range = new TextRange(startPos, tagEnd);
                }
                var prefix = TextBeforeMarker(range.Text);
                var typed = range.Text.Substring(prefix.Length);
                // An AutoCompleteItem selection is written by its Name, regardless of what was
                // typed.
                if (selected is WPFHelpers.Controls.AutoCompleteItem item)
                {
                    range.Text = item.Name;
                }
                else if (selected != null && selected.ToString().StartsWith(typed, StringComparison.InvariantCultureIgnoreCase))
                {
                    range.Text = selected.ToString();
                }
                else if (objectItems != null && objectItems.Count > 0
                    && objectItems[0].ToString().StartsWith(typed, StringComparison.InvariantCultureIgnoreCase))
                {
                    range.Text = objectItems[0].ToString();
                }
                else if (selected != null && typed.Length > 1)
                {
                    // Reached only when no prefix match exists and more than one character was
                    // typed.
                    range.Text = ReplaceCommonPrefix(typed, selected.ToString());
                }
                // Whitespace-only prefix text is put back in front of the replacement; any other
                // prefix is dropped with the replaced range.
                if (prefix.Trim() == "")
                {
                    range.Text = prefix + range.Text;
                }
            }

            // The caret moves to the range end, then to the paragraph end if the tag was replaced,
            // and a saved caret position overrides both.
            rtbReport.CaretPosition = range.End;
            if (tagReplaced)
            {
                rtbReport.CaretPosition = paragraphRange.End;
            }
            if (savedCaretPosition != null)
            {
                rtbReport.CaretPosition = savedCaretPosition;
            }
            // The box is closed on every commit; the empty-list check below calls _kill and Focus
            // a second time.
            _kill();
            rtbReport.Focus();
            if (objectItems != null && objectItems.Count == 0)
            {
                _kill();
                rtbReport.Focus();
            }
        }

        #endregion

    }
}
