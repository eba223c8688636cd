/*
 * Shows find results in a read-only data grid and lets the user copy them or jump to them. Results
 * arrive through static MessageData events and AddOutput, which stage them in the per-instance
 * mTags list. RefreshWindow later moves them into the static oTags list that the grid shows.
 * Double-clicking a row rebuilds a MessageData from its FindDataSet and passes it to any handler
 * subscribed to HighLightErrorEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using WPFHelpers;
using Kernel.Helpers;
using Kernel.Messages;
using WPFHelpers.Controls;

namespace OutputTabs
{
    /// <summary>
    /// Interaction logic for FindWindow.xaml
    /// </summary>
    public partial class FindWindow : DataGridFix
    {
        /// <summary>
        /// Static backing list for ItemsSource, so every FindWindow instance displays and clears
        /// the same rows.
        /// </summary>
        public static List<FindDataSet>  oTags = new List<FindDataSet>();
        /// <summary>
        /// Staging list filled by AddOutput and drained by RefreshWindow; HasItemsToShow reports on
        /// this list, not on the displayed rows.
        /// </summary>
        private List<FindDataSet> mTags;

        /// <summary>
        /// Shared by all instances and raised from row_MouseDoubleClick; stays null until a handler
        /// is added.
        /// </summary>
        private static OutputWindow.MsgHandler ms_fnHighLightError;
        private List<MessageData> mMessages;
        public static event OutputWindow.MsgHandler HighLightErrorEvent
        {
            // Lock-free add: it combines the delegate read earlier, and CompareExchange stores the
            // result only if the field still holds that delegate. Otherwise it retries with the
            // value another thread wrote, so no concurrent subscription is lost.
            add
            {
                OutputWindow.MsgHandler oldHandler = ms_fnHighLightError;
                OutputWindow.MsgHandler newHandler;
                OutputWindow.MsgHandler currentHandler;
                do
                {
                    currentHandler = oldHandler;
                    newHandler = (OutputWindow.MsgHandler)Delegate.Combine(currentHandler, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref ms_fnHighLightError, newHandler, currentHandler);
                }
                while (oldHandler != currentHandler);
            }

            // Same compare-and-retry loop as add, using Delegate.Remove.
            remove
            {
                OutputWindow.MsgHandler oldHandler = ms_fnHighLightError;
                OutputWindow.MsgHandler currentHandler;
                OutputWindow.MsgHandler newHandler;
                do
                {
                    currentHandler = oldHandler;
                    newHandler = (OutputWindow.MsgHandler)Delegate.Remove(currentHandler, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref ms_fnHighLightError, newHandler, currentHandler);
                }
                while (oldHandler != currentHandler);
            }
        }

        public FindWindow()
        {
            mTags = new List<FindDataSet>();
            mMessages = new List<MessageData>();

            InitializeComponent();

            ItemsSource = oTags;

            // PreviewKeyDown runs before the grid's own key handling, so Ctrl+C reaches
            // CopySearchOutput first.
            PreviewKeyDown += new KeyEventHandler(System_Windows_Controls_DataGrid_KeyDown);

            this.BorderBrush = Brushes.Transparent;
            this.GridLinesVisibility = DataGridGridLinesVisibility.Vertical;
            this.LoadingRow += new EventHandler<DataGridRowEventArgs>(NewRowsAdded);

            this.BeginningEdit += new EventHandler<DataGridBeginningEditEventArgs>(System_Windows_Controls_DataGrid_BeginningEdit);

            // These are static events, so each constructed window subscribes its own handlers.
            Kernel.Messages.MessageData.FindTagMessageEvent += new Kernel.Messages.MessageData.FindTagMessage(MessageData_FindTagMessageEvent);
            Kernel.Messages.MessageData.ClearFindDataSetEvent += new Kernel.Messages.MessageData.ClearFindDataSet(MessageData_ClearFindDataSetEvent);
        }

        private void NewRowsAdded(object sender, DataGridRowEventArgs e)
        {
            // Removing before adding keeps a single double-click handler per row, even if
            // LoadingRow fires more than once for the same row object.
            e.Row.MouseDoubleClick -= new MouseButtonEventHandler(row_MouseDoubleClick);
            e.Row.MouseDoubleClick += new MouseButtonEventHandler(row_MouseDoubleClick);
        }

        private void MessageData_FindTagMessageEvent(MessageData messageData)
        {
            AddOutput(messageData);
        }

        private void MessageData_ClearFindDataSetEvent()
        {
            ClearFind();
        }

        private void System_Windows_Controls_DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Cancelling every edit makes all cells read-only.
            e.Cancel = true;
        }

        private void row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // If WPFHelper.GetActiveViewerIsLoading returns null, the double-click does nothing.
            if (WPFHelper.GetActiveViewerIsLoading() == null)
            {
                return;
            }

            if (SelectedValue is FindDataSet && ms_fnHighLightError != null)
            {
                FindDataSet findData = (FindDataSet)SelectedValue;
                // The stored Reference is cast to EditorReference to rebuild the message that the
                // highlight handlers receive.
                MessageData msgData = new MessageData(findData.Message, findData.File, (EditorReference)findData.Reference);
                msgData.m_Type = findData.Type;
                ms_fnHighLightError(msgData);
            }
        }

        /// <summary>
        /// Clears the displayed rows, but entries still staged in mTags stay there and appear on
        /// the next RefreshWindow.
        /// </summary>
        public void ClearFind()
        {
            mMessages.Clear();
            oTags.Clear();
            Items.Refresh();
        }

        /// <summary>
        /// Only stages the entry. Nothing appears in the grid until RefreshWindow moves it into
        /// oTags.
        /// </summary>
        public void AddOutput(MessageData messageData)
        {
            FindDataSet tag = new FindDataSet();
            mTags.Add(tag);

            tag.Message = messageData.m_sMessage;
            tag.File = messageData.m_sFile;
            tag.Type = messageData.m_Type;
            tag.Reference = messageData.m_Reference;
            // Info falls back to an empty string when there is no reference, and IsUDT is true
            // only for a TagEditorReference whose m_isUDT is set.
            tag.Info = messageData.m_Reference == null ? "" : messageData.m_Reference.GetReferenceInfo();
            tag.IsUDT = messageData.m_Reference is TagEditorReference ? ((TagEditorReference)messageData.m_Reference).m_isUDT : false;
        }

        private void ClearLog(object sender, EventArgs args)
        {
            ClearFind();
        }

        void System_Windows_Controls_DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid item = (DataGrid)sender;

            // The modifier test is an equality check, so Ctrl+Shift+C does not match. Marking the
            // event handled stops the grid's default copy.
            if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
            {
                CopySearchOutput(item, new EventArgs());
                e.Handled = true;
            }
        }

        public void CopySearchOutput(object sender, EventArgs args)
        {
            Collection<string> formats = new Collection<string>(new []{DataFormats.Html, DataFormats.Text, DataFormats.UnicodeText, DataFormats.CommaSeparatedValue});

            Dictionary<string, StringBuilder> contents = new Dictionary<string, StringBuilder>(formats.Count);
            foreach (string format in formats)
            {
                contents[format] = new StringBuilder();
            }

            //find clipboard row event args
            for (int i = 0; i < SelectedItems.Count ; i++)
            {
                FindDataSet row = SelectedItems[i] as FindDataSet;
                if (row == null)
                {
                    continue;
                }

                // Requests display columns 0 through 2 for this row, which the override below
                // fills with Message, File and Info.
                DataGridRowClipboardEventArgs clips = new DataGridRowClipboardEventArgs(row, 0, 2, false);
                OnCopyingRowClipboardContent(clips);

                foreach (string format in formats)
                {
                    contents[format].Append(clips.FormatClipboardCellValues(format));
                }

                // The clipboard is rewritten after each row with the text gathered so far. After
                // the last selected row it holds all of them, and clipboard exceptions are
                // ignored.
                try
                {
                    DataObject data = new DataObject();
                    foreach (string format in formats)
                    {
                        data.SetData(format, contents[format].ToString(), true);
                    }
                    Clipboard.SetDataObject(data);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Fills each requested column by display index: 0 gives Message, 1 gives File and any
        /// higher index gives Info. Items that are not FindDataSet get empty strings.
        /// </summary>
        protected override void OnCopyingRowClipboardContent(DataGridRowClipboardEventArgs args)
        {
            for (int i = args.StartColumnDisplayIndex; i <= args.EndColumnDisplayIndex; i++)
            {
                DataGridColumn columnInfos = Grid.ColumnFromDisplayIndex(i);
                object content = null;
                if (i == 0)
                {
                    if (args.Item is FindDataSet)
                        content = ((FindDataSet)args.Item).Message;
                    else
                        content = "";
                }
                else if (i == 1)
                {
                    if (args.Item is FindDataSet)
                        content = ((FindDataSet)args.Item).File;
                    else
                        content = "";
                }
                else
                {
                    if (args.Item is FindDataSet)
                        content = ((FindDataSet)args.Item).Info;
                    else
                        content = "";
                }

                args.ClipboardRowContent.Add(new DataGridClipboardCellContent(args.Item, columnInfos, content));
            }
        }

        public bool HasItemsToShow()
        {
            return mTags.Count > 0;
        }

        public void RefreshWindow()
        {
            // Nothing is moved unless ThreadHelper.CanExecuteSecondaryThreads is true.
            if (ThreadHelper.CanExecuteSecondaryThreads)
            {
                List<FindDataSet> tags = mTags;
                bool acquired = false;
                try
                {
                    // The acquired flag lets the finally block release the lock only if Enter
                    // actually took it.
                    System.Threading.Monitor.Enter(tags, ref acquired);

                    if (mTags.Count > 0)
                    {
                        // Takes entries from the end, so they reach oTags in reverse order. For
                        // example, staging A, B and C appends C, B, A.
                        while (mTags.Count > 0)
                        {
                            oTags.Add(mTags[mTags.Count - 1]);
                            mTags.RemoveAt(mTags.Count - 1);
                        }

                        // Items.Refresh is needed because oTags is a plain List that raises no
                        // change notifications to the grid.
                        this.Items.Refresh();

                        // With two or more rows, it scrolls to the row just before the last one.
                        if (this.Items.Count > 1)
                        {
                            this.ScrollIntoView(this.Items[this.Items.Count - 2]);
                        }
                    }
                }
                finally
                {
                    if (acquired) System.Threading.Monitor.Exit(tags);
                }
            }
        }
    }
}
