/*
 * Gathers build output messages into a pending list and later moves them into the grid's bound
 * collection, scrolling to each new row. Single messages and message lists both pass through
 * AddBuildOutput, which stamps each entry with a timestamp built from the project date and time
 * formats and a culture chosen by whether the date-time format holds "tt". AddBuildOutput and
 * RefreshWindow lock the pending list object, so adding on one thread and flushing on another
 * don't interleave. Double-click raises HighLightErrorEvent for the selected row, and Ctrl+C
 * copies selected rows in four clipboard formats through the overridden row clipboard handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;
using WPFHelpers.Controls;
using Kernel.Helpers;

namespace OutputTabs
{
    /// <summary>
    /// Interaction logic for BuildWindow.xaml
    /// </summary>
    public partial class BuildWindow : DataGridFix
    #region Constructor

    {
        /// <summary>
        /// Rows shown by the grid; RefreshWindow is the only method that adds to it, and
        /// ClearBuildOutput empties it.
        /// </summary>
        private ObservableCollection<ErrorDataSet> m_oErrorCellDataSet;
        public static event OutputWindow.MsgHandler HighLightErrorEvent;
        /// <summary>
        /// Entries waiting for RefreshWindow; AddBuildOutput and RefreshWindow lock on this list
        /// object itself.
        /// </summary>
        private List<ErrorDataSet> m_PrecessingList;
        /// <summary>
        /// Culture passed to DateTime.ToString in AddBuildOutput; set here and recomputed whenever
        /// project settings start.
        /// </summary>
        private CultureInfo m_oCultureInfo;

        public BuildWindow()
             
        {
            m_oErrorCellDataSet = new ObservableCollection<ErrorDataSet>();
            m_PrecessingList = new List<ErrorDataSet>();
            InitializeComponent();

            ItemsSource = m_oErrorCellDataSet;

            BorderBrush = Brushes.Transparent;
            GridLinesVisibility = DataGridGridLinesVisibility.Horizontal;
            MouseDoubleClick += BuildWindow_MouseDoubleClick;
            PreviewKeyDown += BuildWindow_KeyDown;

            // Keeps the culture current when project settings start later; the code below covers
            // settings that are already loaded.
            ConfigSuite.ProjectSettings.ProjectSettingsHandler.RegisterProjectSettingsStarted(ProjectSettingsHandler_ProjectSettingsStarted);

            if (ProjectSettingsHandler.CurrentProjectSetting != null)
            {
                // "tt" is the AM/PM designator in .NET format strings; en-US gives it the AM/PM
                // text, which some thread cultures leave empty.
                if (ProjectSettingsHandler.DateTimeFormatWithSeparator.IndexOf("tt") != -1) //  12H format
                {
                    m_oCultureInfo = CultureInfo.CreateSpecificCulture("en-US");
                }
                else
                {
                    m_oCultureInfo = Thread.CurrentThread.CurrentCulture;
                }
            }
            else
            {
                m_oCultureInfo = Thread.CurrentThread.CurrentCulture;
            }

            // Both handlers end in AddBuildOutput, so entries from either source land in the same
            // pending list.
            MessageData.RegisterBuildOutputMessageEvent(BuildWindow_BuildOutput);
            MessageData.RegisterOnBuildOutputMessageList(BuildWindow_OnBuildOutputMessageList);
        }

        /// <summary>
        /// Same culture choice as the constructor; keep the two in step when changing either.
        /// </summary>
        void ProjectSettingsHandler_ProjectSettingsStarted()
        {
            if (ProjectSettingsHandler.CurrentProjectSetting != null)
            {
                if (ProjectSettingsHandler.DateTimeFormatWithSeparator.IndexOf("tt") != -1) //  12H format
                {
                    m_oCultureInfo = CultureInfo.CreateSpecificCulture("en-US");
                }
                else
                {
                    m_oCultureInfo = Thread.CurrentThread.CurrentCulture;
                }
            }
            else
            {
                m_oCultureInfo = Thread.CurrentThread.CurrentCulture;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Counts only pending entries, so after a flush it returns false even while the grid shows
        /// rows.
        /// </summary>
        public bool HasItemsToShow()
        {
            return m_PrecessingList.Count > 0;
        }

        #endregion


        private void BuildWindow_OnBuildOutputMessageList(List<MessageData> p_MessageDataList)
        {
            if (p_MessageDataList != null)
            {
                // Drains the caller's list: each message is handled and then removed, so the list
                // is empty when this returns.
                while (p_MessageDataList.Count > 0)
                {
                    BuildWindow_BuildOutput(p_MessageDataList[0]);
                    p_MessageDataList.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Gets all buildOutput Updated events and adds them to the listview
        /// </summary>
        /// <param name="p_MessageData"></param>
        private void BuildWindow_BuildOutput(MessageData p_MessageData)
        {
            // The message fields map straight onto AddBuildOutput's parameters; a null message
            // throws here.
            AddBuildOutput(p_MessageData.m_sMessage, p_MessageData.m_sLine,
                           p_MessageData.m_sFile, p_MessageData.m_Reference,
                           p_MessageData.m_dtMessageDate);
        }

        #region Functions

        public void AddBuildOutput(string description, string line, string file, object obj, DateTime date)
        {
            bool bFlag = false;
            ErrorDataSet oDataSet;
            // Blank descriptions are dropped only while the grid has no rows, so leading blank
            // lines vanish but later ones are kept; the check looks at shown rows, so a blank
            // arriving before the first flush is still dropped even if entries are pending.
            if (
                m_oErrorCellDataSet.Count == 0
                && string.IsNullOrEmpty(description)
                )
            {
                return;
            }

            oDataSet = new ErrorDataSet();
            oDataSet.Description = description;
            oDataSet.Line = line;
            oDataSet.File = file;
            oDataSet.Object = obj;
            // Without a current project setting, TimeStamp stays unset and its column copies as
            // that value.
            if (ProjectSettingsHandler.CurrentProjectSetting != null)
            {
                // Date and time-with-milliseconds formats are joined by one space into a single
                // format string.
                oDataSet.TimeStamp = date.ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormatWithMillisecond, m_oCultureInfo);
            }

            // A local reference makes Exit release the same object that Enter locked.
            List<ErrorDataSet> m_oDataSetsProcessing = m_PrecessingList;
            try
            {
                // The ref flag is set only once the lock is taken, so the finally block exits only
                // a lock this call holds.
                Monitor.Enter(m_oDataSetsProcessing, ref bFlag);
                m_PrecessingList.Add(oDataSet);
            }
            finally
            {
                if (bFlag)
                {
                    Monitor.Exit(m_oDataSetsProcessing);
                }
            }
        }

        void BuildWindow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EditorReference oReference;
            MessageData oMsgData;
            ErrorDataSet oDataSet;
                
            // With no subscriber, a double-click does nothing.
            if (HighLightErrorEvent == null)
            {
                return;
            }

            if (SelectedValue is ErrorDataSet)
            {
                oDataSet = (ErrorDataSet)SelectedValue;

                // The row's Object may be an EditorReference itself or a MessageData that carries
                // one; anything else sends a null reference.
                if (oDataSet.Object is EditorReference)
                {
                    oReference = (EditorReference)oDataSet.Object;
                }
                else if (oDataSet.Object is MessageData)
                {
                    oReference = ((MessageData)oDataSet.Object).m_Reference;
                }
                else
                {
                    oReference = null;
                }
                // The raised message carries description, file and reference, but not the line
                // number.
                oMsgData = new MessageData(oDataSet.Description, oDataSet.File, oReference);
                HighLightErrorEvent(oMsgData);
            }
        }

        #endregion
        #region Build Output Control

        /// <summary>
        /// Clears shown rows only; pending entries stay and appear on the next RefreshWindow.
        /// </summary>
        public void ClearBuildOutput(object sender, EventArgs args)
        {
            m_oErrorCellDataSet.Clear();
        }

        void BuildWindow_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = (DataGrid)sender;
            // Modifiers must equal Control exactly, so Ctrl+Shift+C doesn't match; marking it
            // handled in PreviewKeyDown keeps the grid's own copy from running.
            if ((Keyboard.Modifiers == ModifierKeys.Control) && (e.Key == Key.C))
            {
                CopyBuildOutput(grid, new EventArgs());
                e.Handled = true;
            }
        }

        public void CopyBuildOutput(object sender, EventArgs args)
        {
            int i;
            ErrorDataSet oDataSet;
            DataGridRowClipboardEventArgs arg;
            Dictionary<string, StringBuilder> oDictionary;
            Collection<string> oStringCollection;

            // Each of the four formats gets its own builder, filled in parallel row by row.
            oStringCollection = new Collection<string> { DataFormats.Html, DataFormats.Text, DataFormats.UnicodeText, DataFormats.CommaSeparatedValue };
            oDictionary = new Dictionary<string, StringBuilder>(oStringCollection.Count);

            foreach (string key in oStringCollection)
            {
                oDictionary[key] = new StringBuilder();
            }

            for (i = 0; i < SelectedItems.Count; i++)
            {
                oDataSet = (SelectedItems[i]) as ErrorDataSet;

                if (oDataSet == null)
                {
                    continue;
                }
                // Display indices 0 to 3 inclusive give four cells per row, filled by the override
                // below.
                arg = new DataGridRowClipboardEventArgs(oDataSet, 0, 3, false);
                OnCopyingRowClipboardContent(arg);

                foreach (string key in oStringCollection)
                {
                    oDictionary[key].Append(arg.FormatClipboardCellValues(key));
                }

                // The clipboard is set after every row with all text gathered so far, so it ends
                // up holding every selected row; clipboard errors are caught and ignored and
                // copying carries on with the next row.
                try
                {
                    DataObject obj = new DataObject();
                    foreach (string k in oStringCollection)
                    {
                        obj.SetData(k, oDictionary[k].ToString(), true);
                    }
                    Clipboard.SetDataObject(obj);
                }
                catch (Exception)
                {
                }
            }

        }

        /// <summary>
        /// Fills cells from ErrorDataSet fields by display index instead of the column bindings: 0
        /// is Description, 1 File, 2 Line, and 3 or above TimeStamp. A non-ErrorDataSet item gives
        /// empty strings.
        /// </summary>
        protected override void OnCopyingRowClipboardContent(DataGridRowClipboardEventArgs args)
        {
            int startColumnIndex = args.StartColumnDisplayIndex;

            while (startColumnIndex <= args.EndColumnDisplayIndex)
            {
                DataGridColumn column = Grid.ColumnFromDisplayIndex(startColumnIndex);
                object content = null;
                if (startColumnIndex == 0)
                {
                    var oDataSet = args.Item as ErrorDataSet;
                    String prefix = oDataSet != null ? oDataSet.Description : "";
                    content = prefix;
                }
                else if (startColumnIndex == 1)
                {
                    var oDataSet = args.Item as ErrorDataSet;
                    String prefix = oDataSet != null ? oDataSet.File : "";
                    content = prefix;
                }
                else if (startColumnIndex == 2)
                {
                    var oDataSet = args.Item as ErrorDataSet;
                    // Only Line is swapped for an empty string when null; the other fields pass
                    // through as they are.
                    String prefix = oDataSet != null && oDataSet.Line != null ? oDataSet.Line : "";
                    content = prefix;
                }
                else
                {
                    var oDataSet = args.Item as ErrorDataSet;
                    String prefix = oDataSet != null ? oDataSet.TimeStamp : "";
                    content = prefix;
                }
                args.ClipboardRowContent.Add(new DataGridClipboardCellContent(args.Item, column, content));
                startColumnIndex++;
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Moves every pending entry into the bound collection in arrival order while holding the
        /// pending-list lock.
        /// </summary>
        public void RefreshWindow()
        {
            bool bFlag = false;
            List<ErrorDataSet> m_oDataSetsProcessing;

            // When this flag is false the call returns at once and entries stay pending for a
            // later call.
            if (!ThreadHelper.CanExecuteSecondaryThreads)
            {
                return;
            }
            
            m_oDataSetsProcessing = m_PrecessingList;
           
            try
            {
                Monitor.Enter(m_oDataSetsProcessing, ref bFlag);

                while (m_PrecessingList.Count > 0)
                {
                    // Inserting at Count appends; scrolling after each append leaves the last row
                    // in view.
                    m_oErrorCellDataSet.Insert(m_oErrorCellDataSet.Count, m_PrecessingList[0]);
                    ScrollIntoView(m_oErrorCellDataSet[m_oErrorCellDataSet.Count - 1]);
                    m_PrecessingList.RemoveAt(0);
                }
            }
            finally
            {
                if (bFlag)
                {
                    Monitor.Exit(m_oDataSetsProcessing);
                }
            }
        }

        #endregion
    }
}
