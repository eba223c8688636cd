/*
 * Handles a text change in the report box: if the pending container's first object is a string,
 * that string replaces the selection, the container's XAML streams are loaded, and the inserted
 * span is selected. The container is then cleared, any open compound undo step is closed, the
 * document is marked dirty and object selections are reset.
 */
#region Using
using System;
using System.Windows.Controls;
using System.Windows.Documents;
using Editors;
#endregion

#nullable enable

namespace ReportEditor;

public partial class ReportView : ScrollViewer, IView
{
    private void OnReportTextChanged(object sender, TextChangedEventArgs e)
    {
        savedCaretPosition = rtbReport.CaretPosition;

        // The isUpdating flag keeps the edits below, which raise this event again, from
        // re-entering this block.
        if (dropContainer != null && !isUpdating)
        {
            isUpdating = true;

            if (dropContainer.GetReportObjects().Count > 0 && dropContainer.GetReportObjects()[0] is string)
            {
                try
                {
                    var pointer = rtbReport.Document.ContentStart.GetOffsetToPosition(rtbReport.Selection.Start ?? rtbReport.CaretPosition);
                    var num = rtbReport.Document.ContentStart.GetOffsetToPosition(rtbReport.Selection.End ?? rtbReport.CaretPosition);
                    var i = rtbReport.Document.ContentStart.GetOffsetToPosition(rtbReport.Document.ContentEnd);
                    // The end offset is kept as a distance from the document end, so it stays
                    // valid after the content grows. For example, a selection of 10..20 in a
                    // length of 100 stores 80; if the length becomes 115, the new selection is
                    // 10..35, covering the inserted content.
                    num = i - num;
                    if (!rtbReport.Selection.IsEmpty)
                    {
                        rtbReport.Selection.Text = "";
                    }

                    rtbReport.CaretPosition.InsertTextInRun(dropContainer.GetReportObjects()[0].ToString());
                    LoadXamlStreams(dropContainer);

                    i = rtbReport.Document.ContentStart.GetOffsetToPosition(rtbReport.Document.ContentEnd);
                    rtbReport.Selection.Select(rtbReport.Document.ContentStart.GetPositionAtOffset(pointer),
                        rtbReport.Document.ContentStart.GetPositionAtOffset(i - num));
                    rtbReport.CaretPosition = rtbReport.Selection.End;
                }
                catch
                {
                }
            }

            // Clearing the container makes the insertion run once per pending container.
            dropContainer = null;
            isUpdating = false;

            if (undoManager.IsCompoundindDo)
            {
                PushReportMemento(null);
                undoManager.EndCompoundDo();
            }

            reportDocument.IsDirty = true;
            _selectedChart = null;
            _selectedImage = null;
            _selectedTable = null;
            _selectedDataGrid = null;
            chartList.Clear();
            ClearResizingAdorners();
            chartClickHandler2(getPropertyForDoc(), null);
            rtbReport.Focus();
        }

        // Autocomplete sync is retried only after an earlier attempt failed; another failure sets
        // the flag again.
        if (!hasFailed)
            return;

        hasFailed = false;
        try
        {
            SyncAutoComplete(false);
        }
        catch (Exception)
        {
            hasFailed = true;
        }

        savedCaretPosition = null!;
    }

    private bool CaretTextEndsTrimmed()
    {
        // True only when the paragraph text before the caret has no trailing whitespace; false
        // when the caret has no paragraph.
        if (rtbReport.CaretPosition.Paragraph != null && new TextRange(rtbReport.CaretPosition.Paragraph.ContentStart, rtbReport.CaretPosition).Text is { } text)
            return text.Equals(text.TrimEnd());
        return false;
    }
}
