/*
 * Handles key presses in the history view's data grid. Delete removes selected records, F3 leaves
 * cell editing, plain character keys start editing the current cell, and Ctrl+C, Ctrl+X and Ctrl+V
 * copy, cut and paste records as tab-separated lines of tag and dead band. Keys are acted on only
 * while keyboard focus is the grid or an element inside it. A paste is grouped into one compound
 * undo step: it overwrites rows from the selection onward, appends the rest and marks the document
 * dirty. Copy, cut and paste then end with ValidateItems.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using WPFHelpers;

namespace HistoryEditor
{
    /// <summary>
    /// Interaction logic for HistoryView.xaml
    /// </summary>
    public partial class HistoryView : ScrollViewer
    {
        /// <summary>
        /// The shared isCellEditing flag decides whether Delete, cut and paste act on whole records
        /// or leave the keys to the cell being edited.
        /// </summary>
        private void HandleClipboardKeys(object sender, KeyEventArgs e)
        {
            if (Keyboard.FocusedElement == null)
            {
                return;
            }

            // Focus is usually on a cell or its editor, not on the grid itself, so the visual
            // parents are searched for a DataGrid.
            if (!(Keyboard.FocusedElement is DataGrid))
            {
                if (WPFHelper.GetVisualParent<DataGrid>(Keyboard.FocusedElement as System.Windows.Media.Visual) == null)
                {
                    return;
                }
            }

            // Delete removes the selected records
            if (e.Key == Key.Delete)
            {
                if (!isCellEditing)
                {
                    RemoveHistory();
                }
                return;
            }

            // F3 leaves the cell that is being edited
            if (e.Key == Key.F3 && isCellEditing)
            {
                // The cell is found from the current item's row index and the current column's
                // display index, so its editing state can be cleared.
                DataGridCell dataGridCell = DataGridHelper.GetCell(dgHistoryItems, dgHistoryItems.Items.IndexOf(dgHistoryItems.CurrentItem as HistoryItem), dgHistoryItems.CurrentColumn.DisplayIndex);

                if (dataGridCell != null)
                {
                    dataGridCell.IsEditing = false;
                }

                // Clearing the flag lets Delete, cut and paste act on records again, and
                // CancelEdit throws away the cell value that was not committed.
                isCellEditing = false;
                dgHistoryItems.CancelEdit();
                return;
            }

            // Only Control on its own passes this check. Ctrl+Shift+V gives Control|Shift, which
            // is not equal to Control, so it returns here without pasting.
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                // Typing a character starts editing the current cell
                if (Keyboard.Modifiers != ModifierKeys.Alt &&
                    ((e.Key >= Key.D0 && e.Key <= Key.Z) || (e.Key >= Key.NumPad0 && e.Key <= Key.Divide) || (e.Key >= Key.Oem1 && e.Key <= Key.Oem102)))
                {
                    // Editing starts only when no cell is already being edited and a column is
                    // current.
                    if (!isCellEditing && dgHistoryItems.CurrentColumn != null)
                    {
                        DataGridCell dataGridCell = DataGridHelper.GetCell(dgHistoryItems, dgHistoryItems.Items.IndexOf(dgHistoryItems.CurrentItem as HistoryItem), dgHistoryItems.CurrentColumn.DisplayIndex);

                        if (dataGridCell != null)
                        {
                            BeginCellEdit(dataGridCell);
                        }
                    }
                }
                // Every key without Control ends here, and no validation runs.
                return;
            }

            // ctrl-c / ctrl-x copy the selected records to the clipboard
            if (e.Key == Key.C || e.Key == Key.X)
            {
                string s = "";
                foreach (HistoryItem record in dgHistoryItems.SelectedItems)
                {
                    // A record with tag A.B and dead band 0.5 becomes "A.B\t0.5\r\n". A
                    // parameterless ToString uses the current culture.
                    s += record.Tag + '\t' + record.TagChangeDeadBand.ToString() + "\r\n";
                }
                Clipboard.SetText(s);

                // Text is copied in both cases, but records are removed only when no cell is being
                // edited.
                if (e.Key == Key.X && !isCellEditing)
                {
                    RemoveHistory();
                }
            }
            // ctrl-v used to paste from excel
            else if (e.Key == Key.V)
            {
                if (Clipboard.ContainsText())
                {
                    // EndCompoundDo sits outside the editing check so that the two calls always
                    // stay paired.
                    undoHistory.BeginCompoundDo();

                    if (!isCellEditing)
                    {
                        bool invalidTag = false;
                        // Turning CRLF into LF first lets both line endings split the same way. A
                        // trailing newline gives an empty last line, which is dropped because its
                        // tag is empty and its limit is 0.
                        string[] splitText = Clipboard.GetText().Replace("\r\n", "\n").Split('\n');
                        int i = 0;

                        List<HistoryItem> newRecords = new List<HistoryItem>();

                        while (i < splitText.Length)
                        {
                            // A line without a tab is a tag with "@" removed, and its limit is 0.
                            // With a tab, the text before the first tab is the tag and the rest is
                            // parsed as the limit, which stays 0 if parsing fails. For example,
                            // "Pump1\t2.5" gives Pump1 and 2.5.
                            string tag = splitText[i].Replace("@", "");
                            double limit = 0;

                            if (splitText[i].Contains("\t"))
                            {
                                tag = splitText[i].Substring(0, splitText[i].IndexOf("\t"));
                                double.TryParse(splitText[i].Substring(splitText[i].IndexOf("\t") + 1), out limit);
                            }

                            Regex regex = new Regex("^[a-zA-Z0-9_.\\[\\]]+$");

                            if (!regex.IsMatch(tag) && !string.IsNullOrEmpty(tag))
                            {
                                invalidTag = true;
                            }

                            // A line is kept if its tag is valid or its limit is nonzero.
                            // "Bad-Tag\t3" gives a record with an empty tag and a limit of 3.
                            if ((tag != "" && regex.IsMatch(tag)) || limit != 0)
                            {
                                HistoryItem record = new HistoryItem(Document);
                                record.Tag = regex.IsMatch(tag) ? tag : "";
                                record.TagChangeDeadBand = limit;
                                newRecords.Add(record);
                            }

                            i++;
                        }

                        if (invalidTag)
                        {
                            Logger.Log(LogLevel.MessageSeverity.Error,
                                         new MessageData(StringTable.Hist_Error_PasteInvalidTagName, Document.FullNameDocument, Document.GetEditorReference()));
                        }

                        // Pasting starts at the selected row and overwrites rows in order; once
                        // past the last row, new records are appended. With three rows, row 1
                        // selected and three pasted lines, rows 1 and 2 are overwritten and one
                        // record is added. With no selection (-1) every record is appended.
                        int selectedIndex = dgHistoryItems.SelectedIndex < 0 ? dgHistoryItems.Items.Count : dgHistoryItems.SelectedIndex;

                        foreach (HistoryItem record in newRecords)
                        {
                            // selectedIndex is checked against the grid's item count but used as
                            // an index into historyItems.
                            if (selectedIndex >= dgHistoryItems.Items.Count)
                            {
                                // Appended records are hooked to the view's change handlers before
                                // they are added. Overwritten rows are changed in place on the
                                // existing objects.
                                record.RegisterOnPropertyChanged(OnDocumentPropertyChanged);
                                record.RegisterOnPropertyChanging(OnItemPropertyChanging);

                                historyItems.Add(record);
                            }
                            else
                            {
                                historyItems[selectedIndex].Tag = record.Tag;
                                historyItems[selectedIndex].TagChangeDeadBand = record.TagChangeDeadBand;
                            }
                            selectedIndex++;
                        }

                        try
                        {
                            // Any exception from Refresh is ignored, so the paste still completes.
                            dgHistoryItems.Items.Refresh();
                        }
                        catch
                        { }

                        if (newRecords.Count > 0)
                        {
                            // The document is marked dirty only when at least one line made a
                            // record.
                            document.IsDirty = true;
                        }
                    }

                    undoHistory.EndCompoundDo();
                }
            }
            else
            {
                return;
            }

            // Copy, cut and paste reach this call, while other Control keys return above.
            ValidateItems(null);
        }
    }
}
