/*
 * Drives the suggestion drop-down used while typing in the report text box and resolves dotted
 * member paths against tag types. Key presses, drop-down closing, list selection and mouse clicks
 * share a few flags (dropDownWasOpen, isSyncing, isPopulating, isAutoCompleteCreated) and the
 * saved backupDocument. These flags decide whether a handler commits, restores or ignores the
 * current edit. Choosing a suggestion replaces the token at the caret with the chosen text and
 * leaves the caret just after it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using System.Windows.Markup;
using System.Drawing.Printing;
using System.ComponentModel;
using Kernel;
using Kernel.Tag;
using Editors;
using Memento;

namespace ReportEditor
{
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView
    {
        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // After the drop-down had been open, the next key press hands the saved document to
            // PushReportMemento and clears backupDocument, so that backup is used only once.
            if (dropDownWasOpen)
            {
                dropDownWasOpen = false;
                PushReportMemento(backupDocument);
                backupDocument = null;
            }

            // While a sync is pending, the next key press clears the flag and passes
            // backupDocument to ApplyDocumentBackup.
            if (isSyncing)
            {
                isSyncing = false;
                ApplyDocumentBackup(backupDocument);
                backupDocument = null;
            }
        }

        private void HandleSuggestionDropDownClosed(object sender, RoutedEventArgs e)
        {
            // Closing the drop-down during an undo or redo does nothing, so undo and redo do not
            // trigger a sync.
            if (((ReportDocument)Document).InUndoRedo == true)
                return;

            // The sync runs only when the box exists and still reports itself open.
            if ((autoCompleteBox != null) && (autoCompleteBox.IsDropDownOpen == true))
                SyncAutoComplete(false);
        }

        private void HandleSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TextPointer currentCaretPosition = null;

            // Selection changes raised while the list is being filled are ignored.
            if (isPopulating)
                return;

            if (e.AddedItems.Count == 0)
                return;

            // The cast assumes suggestions are strings; an empty one is not inserted.
            if ((string)e.AddedItems[0] == "")
                return;

            if (caretParagraph == null)
                return;

            if (currentInline == null)
                return;

            // A null result means there is no token at the caret to replace.
            currentCaretPosition = FindTokenStart(rtbReport.CaretPosition);

            if (currentCaretPosition == null)
                return;

            // The text from the token start to the document end is what GetTagStartPosition scans;
            // the pointer it returns bounds the range that gets replaced.
            currentFilter = new TextRange(currentCaretPosition, rtbReport.Document.ContentEnd).Text;

            TextPointer nextPointer = GetTagStartPosition(currentCaretPosition, currentFilter);

            if (nextPointer == null)
                return;

            TextRange text = new TextRange(currentCaretPosition, nextPointer);
            // The background is reset to white before the chosen text overwrites the range.
            text.ApplyPropertyValue(TextElement.BackgroundProperty, new SolidColorBrush(Colors.White));
            text.Text = (string)e.AddedItems[0];

            if (objectItems.Count <= 0)
                LoadObjectItems();

            // Both values are recomputed because the replacement changed the document text.
            currentFilter = new TextRange(currentCaretPosition, rtbReport.Document.ContentEnd).Text;
            nextPointer = GetTagStartPosition(currentCaretPosition, currentFilter);

            // When the caret is still before that pointer, it is stepped one insertion position
            // forward, if one exists.
            if (rtbReport.CaretPosition.CompareTo(nextPointer) < 0)
            {
                if (rtbReport.CaretPosition.GetNextInsertionPosition(LogicalDirection.Forward) != null)
                    rtbReport.CaretPosition = rtbReport.CaretPosition.GetNextInsertionPosition(LogicalDirection.Forward);
            }

            currentCaretPosition = FindTokenStart(rtbReport.CaretPosition);

            // If no token start is found, the caret steps forward once and retries; a second
            // failure gives up.
            if (currentCaretPosition == null)
            {
                rtbReport.CaretPosition = rtbReport.CaretPosition.GetNextInsertionPosition(LogicalDirection.Forward);
                currentCaretPosition = FindTokenStart(rtbReport.CaretPosition);

                if (currentCaretPosition == null)
                    return;
            }

            rtbReport.CaretPosition = currentCaretPosition;

            // Starting from the token start, the caret moves one insertion position per character
            // of the suggestion. For "Name" it moves 4 positions, which leaves it right after the
            // inserted word.
            int count = 0;
            while (count < ((string)e.AddedItems[0]).Length)
            {
                RTBReport.CaretPosition = RTBReport.CaretPosition.GetNextInsertionPosition(LogicalDirection.Forward);
                count++;
            }

            RTBReport.Focus();
        }

        private void HandleMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse-down on the view marks the autocomplete as created.
            isAutoCompleteCreated = true;
        }

        private void HandleSuggestionMouseDown(object sender, MouseButtonEventArgs e)
        {
            // This runs only when an item is selected: the view syncs with true and clears the
            // flag. Marking the event handled stops the click from going on to other handlers.
            if (autoCompleteBox != null && autoCompleteBox.AdapterSelectedItem != null)
            {
                SyncAutoComplete(true);
                isAutoCompleteCreated = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks the member path one segment at a time and returns the deepest type reached; depth
        /// reports how many segments after the first were resolved, so a single-part path returns
        /// the input with depth 0.
        /// </summary>
        private ITypeString ResolveMemberPath(ITypeString type, string[] parts, out int depth)
        {
            depth = 0;
            ITypeString current = type;

            // The walk continues only while current is a TagManager or an AbstractVector whose
            // Current is one. For parts ["a","b","c"] at most two lookups happen, so depth reaches
            // at most 2.
            while (depth < parts.Length - 1)
            {
                if (!(current is TagManager))
                {
                    if (!(current is AbstractVector))
                        break;

                    if (!((current as AbstractVector).Current is TagManager))
                        break;
                }

                ITypeString previous = current;
                // Each lookup uses the segment after the one already resolved, so at depth 0
                // the member parts[1] is looked up in the root's type.
                current = TagManager.FindMember(current, parts[depth + 1], depth + 1);

                // A name not found (FindMember gives null, as for a segment still being typed) or
                // an unchanged result means no further member was found; the walk stops at the
                // type reached.
                if (current == null || current == previous)
                {
                    current = previous;
                    break;
                }

                // A lookup on a vector that yields its sample ends the walk without counting that
                // segment in depth.
                if (previous is AbstractVector && current == (previous as AbstractVector).getSample())
                    break;

                depth = depth + 1;
            }

            return current;
        }
    }
}
