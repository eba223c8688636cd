/*
 * Copies the grid's selected log rows to the clipboard in HTML, text, Unicode text and CSV form,
 * moves queued incoming logs into a capped display queue, and exposes a pause event and the
 * all-sources setting. CopySelectedRows builds clipboard args for each selected LogDataSet and
 * relies on OnCopyingRowClipboardContent to fill the Source, Description and TimeStamp cells, then
 * formats them once per format. RefreshWindow drains incomingLogs through PassesSourceFilter into
 * logQueue. The SourceAll setter stores the value in project settings, raises property-change
 * notifications and then runs any pending runtime-logger update.
 */
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace OutputTabs
{
    /// <summary>
    /// Interaction logic for LogWindow.xaml
    /// </summary>

    public partial class LogWindow
    {
        private void CopySelectedRows(object sender, EventArgs e)
        {
            var formats = new Collection<string>(new List<string>
            {
                DataFormats.Html,
                DataFormats.Text,
                DataFormats.UnicodeText,
                DataFormats.CommaSeparatedValue
            });

            // Dictionaries for storing clipboardcell contents for a certain format
            var contentStringsPerFormats = new Dictionary<string, StringBuilder>(formats.Count);

            foreach (var format in formats)
            {
                contentStringsPerFormats[format] = new StringBuilder();
            }

            // Loop through selected items
            for (int i = 0; i < SelectedItems.Count; i++)
            {
                // Selected items that are not LogDataSet are skipped and add nothing to any
                // format.
                LogDataSet item = SelectedItems[i] as LogDataSet;
                if (item == null)
                    continue;

                // Display indices 0 to 3 are passed; OnCopyingRowClipboardContent starts one past
                // the start, so cells come from columns 1, 2 and 3 and column 0 is left out.
                DataGridRowClipboardEventArgs args = new DataGridRowClipboardEventArgs(item, 0, 3, false);
                OnCopyingRowClipboardContent(args);

                foreach (var format in formats)
                {
                    // FormatClipboardCellValues turns this row's cells into text in the given
                    // format, which is appended after the rows already gathered for that format.
                    contentStringsPerFormats[format].Append(args.FormatClipboardCellValues(format));
                }

                // Copy contents to clipboard
                try
                {
                    // The clipboard is replaced on each pass with everything gathered so far, so
                    // after the last selected row it holds all copied rows; a failure to set it is
                    // ignored and the loop carries on.
                    DataObject dataObject = new DataObject();
                    foreach (var format in formats)
                    {
                        dataObject.SetData(format, contentStringsPerFormats[format].ToString(), true);
                    }

                    Clipboard.SetDataObject(dataObject);
                }
                catch (Exception) { }
            }
        }

        protected void OnCopyingRowClipboardContent(DataGridRowClipboardEventArgs args)
        {
            // With start 0 and end 3 from CopySelectedRows, i runs 1, 2, 3.
            for (int i = args.StartColumnDisplayIndex + 1; i <= args.EndColumnDisplayIndex; i++)
            {
                DataGridColumn column = Grid.ColumnFromDisplayIndex(i);
                object value = null;

                // Index 1 maps to Source, 2 to Description, and any other index, here 3, to
                // TimeStamp; an item that is not a LogDataSet yields an empty string.
                if (i == 1)
                {
                    var Source = "";
                    if (args.Item is LogDataSet item)
                    {
                        Source = item.Source;
                    }

                    value = Source;
                }
                else if (i == 2)
                {
                    var Description = "";
                    if (args.Item is LogDataSet item)
                    {
                        Description = item.Description;
                    }

                    value = Description;
                }
                else
                {
                    var TimeStamp = "";
                    if (args.Item is LogDataSet item)
                    {
                        TimeStamp = item.TimeStamp;
                    }

                    value = TimeStamp;
                }

                // Each cell pairs the item with the column at that display index, so cells are
                // added in display order.
                args.ClipboardRowContent.Add(new DataGridClipboardCellContent(args.Item, column, value));
            }
        }

        public void RefreshWindow()
        {
            if (incomingLogs.IsEmpty)
                return;

            // Nothing is dequeued while the helper reports that secondary threads can't run, so
            // incoming logs stay queued for a later call.
            if (!ThreadHelper.CanExecuteSecondaryThreads)
                return;

            while (incomingLogs.TryDequeue(out LogDataSet log))
            {
                // Logs that fail the source filter have already been taken out of incomingLogs, so
                // they are dropped.
                if (!PassesSourceFilter(log))
                    continue;

                // Keeps at most 1000 entries by dropping the oldest first: at 1000, one is removed
                // and the new log brings the count back to 1000.
                while (logQueue.Count >= 1000)
                    logQueue.Dequeue();

                logQueue.Enqueue(log);
            }
        }

        public static event OutputWindow.PauseChanged PauseChangedEvent
        {
            add
            {
                // Lock-free add: read the current delegate, build the combined one, and swap it in
                // only if the field still holds what was read; otherwise another thread changed it
                // and the loop retries.
                OutputWindow.PauseChanged handler, newHandler;
                do
                {
                    handler = pauseChangedHandler;
                    newHandler = (OutputWindow.PauseChanged)Delegate.Combine(handler, value);
                } while (handler != Interlocked.CompareExchange(ref pauseChangedHandler, newHandler, handler));
            }
            remove
            {
                OutputWindow.PauseChanged handler, newHandler;
                do
                {
                    handler = pauseChangedHandler;
                    // Same retry loop for removal; removing a handler that isn't subscribed leaves
                    // the delegate list unchanged.
                    newHandler = (OutputWindow.PauseChanged)Delegate.Remove(handler, value);
                } while (handler != Interlocked.CompareExchange(ref pauseChangedHandler, newHandler, handler));
            }
        }

        public bool SourceAll
        {
            get
            {
                // The value is kept in project settings rather than in this window.
                return
                    ProjectSettingsHandler.RuntimeLoggerSourceAll
                    ;
            }

            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceAll = value;
                // Turning all sources on notifies every per-source property; turning it off
                // notifies only SourceAll.
                if (value)
                {
                    SetChanged("SourceAlarm");
                    SetChanged("SourceAudit");
                    SetChanged("SourceDatabase");
                    SetChanged("SourceDriver");
                    SetChanged("SourceDriverAll");
                    SetChanged("SourceDriverProtocolAnalyzer");
                    SetChanged("SourceDriverRead");
                    SetChanged("SourceDriverWrite");
                    SetChanged("SourceGraphics");
                    SetChanged("SourceHistory");
                    SetChanged("SourceOPC");
                    SetChanged("SourceOPCRead");
                    SetChanged("SourceOPCWrite");
                    SetChanged("SourceOPCHDA");
                    SetChanged("SourceOpcUaClient");
                    SetChanged("SourceOpcUaServer");
                    SetChanged("SourceUserMessage");
                    SetChanged("SourcePI");
                    SetChanged("SourcePIRead");
                    SetChanged("SourcePIWrite");
                    SetChanged("SourceRecipe");
                    SetChanged("SourceReport");
                    SetChanged("SourceRuleBasedSystem");
                    SetChanged("SourceRuleBasedSystemAdvanced");
                    SetChanged("SourceRuleBasedSystemAll");
                    SetChanged("SourceSecurity");
                    SetChanged("SourceService");
                    SetChanged("SourceSystem");
                    SetChanged("SourceTags");
                    SetChanged("SourceTrigger");
                    SetChanged("SourceTunneling");
                    SetChanged("SourceViewer");
                    SetChanged("SourceVXL");
                    SetChanged("SourceWeb");
                }

                SetChanged("SourceAll");
                // The field is read once into a local so the null check and the call use the same
                // delegate even if the field is changed in between.
                UpdateRuntimeLoggerDelegate handler = pendingRuntimeUpdate;
                if (handler is not null)
                    handler();
            }
        }
    }
}
