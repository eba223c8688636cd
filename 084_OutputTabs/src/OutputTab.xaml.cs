/*
 * Shows log messages in a read-only grid and keeps the controls for dump-file and engineering-log
 * settings. Incoming messages go through OnOutputMessage, which picks a line number by reference
 * type, and then AddOutput, which builds an ErrorDataSet, formats its time stamp with cultureInfo
 * and enqueues it. Entries may also be appended to a daily engineering log file. RefreshWindow
 * must be called periodically to move queued entries into the bound collection. The collection
 * holds at most 1000 rows. The grid can copy selected rows to the clipboard and save displayed
 * rows to a text file, and double-clicking a row raises HighLightErrorEvent with a rebuilt
 * MessageData.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.Log;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers.Controls;
using WPFHelpers.MockHelper;

namespace OutputTabs
{
    /// <summary>
    /// Klasa kontrolki prezentujacej wiadomosci logu.
    /// </summary>
    public partial class OutputWindow : DataGridFix
    {
        /// <summary>
        /// Rows actually shown by the grid (bound as ItemsSource in the constructor). Only
        /// RefreshWindow adds to it, capping it at 1000. ClearOutput empties it, and SaveLog writes
        /// it out.
        /// </summary>
        private ObservableCollection<ErrorDataSet> OutputErrors = new ObservableCollection<ErrorDataSet>();
        /// <summary>
        /// Holds entries that AddOutput has created but RefreshWindow has not yet moved into
        /// OutputErrors. Being a ConcurrentQueue, it tolerates enqueues from any thread while
        /// RefreshWindow drains it.
        /// </summary>
        private ConcurrentQueue<ErrorDataSet> OutputQueue = new ConcurrentQueue<ErrorDataSet>();

        #region Events

        /// <summary>
        /// Zdarzenie wywoływane podczas podwójnego kliknięcia na DataGridzie.
        /// </summary>
        public static event MsgHandler HighLightErrorEvent;

        /// <summary>
        /// Delegat dla funkcji HighLightError.
        /// </summary>
        /// <param name="e">Zdarzenie, które spowodowało wywołanie tej funkcji.</param>
        public delegate void MsgHandler(MessageData e);

        /// <summary>
        /// Culture used by AddOutput to format time stamps. It is set in the constructor and again
        /// in OnProjectSettingsStarted.
        /// </summary>
        private CultureInfo cultureInfo;

        /// <summary>
        /// Zdarzenie dla kiedy zmienia się stan wstrzymania logu.
        /// </summary>
        public event PauseChanged PauseChangedEvent;

        /// <summary>
        /// Delegat dla funkcji zmiany stanu logu.
        /// </summary>
        public delegate void PauseChanged();

        #endregion

        /// <summary>
        /// Konstruktor <see cref="OutputWindow"/>.
        /// </summary>
        public OutputWindow()
        {
            // Must run before the handler wiring below, because the named check boxes and text
            // boxes are created here.
            InitializeComponent();

            BorderBrush = Brushes.Transparent;
            GridLinesVisibility = DataGridGridLinesVisibility.None;
            // The grid displays OutputErrors directly, so any change to that collection shows up
            // in the grid at once.
            this.ItemsSource = OutputErrors;

            // Every edit attempt is cancelled by DataGridEditEvents, which keeps the grid
            // read-only.
            this.BeginningEdit += new EventHandler<DataGridBeginningEditEventArgs>(DataGridEditEvents);
            Grid.PreviewKeyDown += new KeyEventHandler(DataGridPreviewKeyDown);
            ProjectSettingsHandler.RegisterProjectSettingsStarted(OnProjectSettingsStarted);
            this.MouseDoubleClick += new MouseButtonEventHandler(GridSelectedItemMouseDoubleClick);
            chkSaveDumpFiles.Loaded += CheckBoxLoad;
            chkSaveEngineeringLogFiles.Loaded += CheckBoxLoad;
            txtDaysToKeepDumpFiles.Loaded += TextBoxLoad;
            txtNumberOfEngineeringLogFilesToKeep.Loaded += TextBoxLoad;
            // Both message handlers end in AddOutput. The list handler feeds each message through
            // the single-message one.
            MessageData.RegisterOnOutputMessageList(OnOutputMessageList);
            MessageData.RegisterOnOutputMessage(OnOutputMessage);

            // "tt" is the AM/PM designator in .NET date formats. If the project format uses it,
            // en-US is chosen so the designator is rendered; otherwise the thread's culture is
            // used. This check is repeated in OnProjectSettingsStarted, so both places must be
            // kept in step.
            if (ProjectSettingsHandler.CurrentProjectSetting != null && ProjectSettingsHandler.DateTimeFormatWithSeparator.IndexOf("tt", 0, ProjectSettingsHandler.DateTimeFormatWithSeparator.Length) != -1)
                cultureInfo = CultureInfo.CreateSpecificCulture("en-US");
            else
                cultureInfo = Thread.CurrentThread.CurrentCulture;
        }

        /// <summary>
        /// Określa, czy zawiera jakiekolwiek elementy do pokazania.
        /// </summary>
        public bool HasItemsToShow()
        {
            // Looks at the pending queue, not the displayed rows. It is true when RefreshWindow
            // has something new to add.
            return OutputQueue.Count > 0;
        }

        /// <summary>
        /// Runs when project settings start. It reloads the settings controls and recomputes
        /// cultureInfo, so time stamps of later messages follow the new project's format.
        /// </summary>
        void OnProjectSettingsStarted()
        {
            chkSaveDumpFiles.IsChecked = ProjectSettingsHandler.SaveDumpFiles;
            txtDaysToKeepDumpFiles.Text = ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
            chkSaveEngineeringLogFiles.IsChecked = ProjectSettingsHandler.SaveEngineeringLogFiles;
            txtNumberOfEngineeringLogFilesToKeep.Text = ProjectSettingsHandler.NumberOfEngineeringLogFilesToKeep.ToString();

            if (ProjectSettingsHandler.CurrentProjectSetting != null && ProjectSettingsHandler.DateTimeFormatWithSeparator.IndexOf("tt", 0, ProjectSettingsHandler.DateTimeFormatWithSeparator.Length) != -1)
                cultureInfo = CultureInfo.CreateSpecificCulture("en-US");
            else
                cultureInfo = Thread.CurrentThread.CurrentCulture;
        }

        private void DataGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = (DataGrid)sender;

            // Only a plain Ctrl+C matches, because Modifiers must equal Control exactly;
            // Ctrl+Shift+C does not. Marking the key handled keeps it from reaching the grid's own
            // copy handling.
            if (e.Key == Key.C && Keyboard.Modifiers == ModifierKeys.Control)
            {
                CopyAllLines(grid, new EventArgs());
                e.Handled = true;
            }
        }

        /// <summary>
        /// Dodaje otrzymany komunikat do zakładki Output.
        /// </summary>
        void OnOutputMessage(MessageData e)
        {
            // The line shown for a message comes from its reference type. Script, graphic,
            // function library, events and tunneling references supply a line number, tag
            // references supply none, and any other reference falls back to the message's own text
            // line.
            switch (e.m_Reference)
            {
                case ScriptEditorReference sRef:
                    AddOutput(e.m_sMessage, sRef.Line.ToString(), e.m_sFile, e.m_Reference, e.m_dtMessageDate, e.m_sFilePath);
                    break;

                case TagEditorReference tRef:
                    AddOutput(e.m_sMessage, null, e.m_sFile, e.m_Reference, e.m_dtMessageDate, e.m_sFilePath);
                    break;

                case GraphicEditorReference gRef:
                    AddOutput(e.m_sMessage, gRef.Line.ToString(), e.m_sFile, e.m_Reference, e.m_dtMessageDate, e.m_sFilePath);
                    break;

                case FunctionLibraryEditorReference flRef:
                    AddOutput(e.m_sMessage, flRef.m_iLine.ToString(), e.m_sFile, e.m_Reference, e.m_dtMessageDate, e.m_sFilePath);
                    break;

                case EventsEditorReference eRef:
                    AddOutput(e.m_sMessage, eRef.Line.ToString(), e.m_sFile, e.m_Reference, e.m_dtMessageDate, e.m_sFilePath);
                    break;

                case TunnelingEditorReference tRef:
                    AddOutput(e.m_sMessage, tRef.Line.ToString(), e.m_sFile, e.m_Reference, e.m_dtMessageDate, e.m_sFilePath);
                    break;

                default:
                    // An empty m_sLine is normalised to null, so the Line column gets the same
                    // value as for tag references.
                    AddOutput(e.m_sMessage, string.IsNullOrEmpty(e.m_sLine) ? null : e.m_sLine, e.m_sFile, e.m_Reference, e.m_dtMessageDate, e.m_sFilePath);
                    break;
            }

            // The message is disposed once its fields have been copied into AddOutput. The entry
            // keeps only e.m_Reference as its Object.
            e.Dispose();
            e = null;
        }

        private void OnOutputMessageList(List<MessageData> messages)
        {
            if (messages != null)
            {
                // Messages are consumed from the front and removed, so the caller's list is empty
                // afterwards. A null list is ignored.
                while (messages.Count > 0)
                {
                    OnOutputMessage(messages[0]);
                    messages.RemoveAt(0);
                }
            }
        }

        void DataGridEditEvents(object sender, DataGridBeginningEditEventArgs e)
        {
            e.Cancel = true;
        }

        void GridSelectedItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only rows holding an ErrorDataSet react. The editor reference is taken directly from
            // Object, or from a MessageData stored in Object, or left null.
            if (this.SelectedValue is ErrorDataSet errSet)
            {
                EditorReference editorReference;
                if (errSet.Object is EditorReference err_ref)
                {
                    editorReference = err_ref;
                }
                else if (errSet.Object is MessageData msg)
                {
                    editorReference = msg.m_Reference;
                }
                else
                {
                    editorReference = null;
                }

                MessageData err_msg = new MessageData(errSet.Description, errSet.File, null, errSet.FilePath, editorReference);
                // HighLightErrorEvent is static, so subscribers receive double-clicks from every
                // OutputWindow instance.
                if (HighLightErrorEvent != null)
                {
                    HighLightErrorEvent(err_msg);
                }
            }
        }

        /// <summary>
        /// Czyści zawartość zakładki Output.
        /// </summary>
        public void ClearOutput()
        {
            OutputErrors.Clear();
        }

        private void ClearLog(object sender, EventArgs args)
        {
            ClearOutput();
        }

        protected void CloseMenu(object sender, MouseButtonEventArgs e)
        {
            // Walks up the logical Parent chain from the clicked element and closes the first
            // ContextMenu it finds. If none is found, nothing happens.
            FrameworkElement currentSender = sender as FrameworkElement;
            while (currentSender != null)
            {
                if (currentSender is ContextMenu)
                {
                    (currentSender as ContextMenu).IsOpen = false;
                    break;
                }
                currentSender = (currentSender.Parent as FrameworkElement);
            }
        }

        private void PausseLogClick(object sender, EventArgs e)
        {
            // The pause flag lives in LogHelper, not in this control. Listeners are told
            // afterwards so they can read the new value.
            LogHelper.PauseOutPut = !LogHelper.PauseOutPut;
            if (PauseChangedEvent != null)
            {
                PauseChangedEvent();
            }
        }

        #region Kopiowanie treści z zakładki Output do schowka.
        private void CopyAllLines(object sender, EventArgs e)
        {
            // Nothing is copied, and the clipboard is left untouched, when no row is selected.
            if (this.SelectedItems.Count == 0)
            {
                return;
            }

            // The clipboard gets four parallel text forms of the same rows (HTML, plain text,
            // Unicode text and CSV), each built in its own StringBuilder.
            Collection<string> availableFormats = new Collection<string>(new string[] { DataFormats.Html, DataFormats.Text, DataFormats.UnicodeText, DataFormats.CommaSeparatedValue });
            Dictionary<string, StringBuilder> clippy_dict = new Dictionary<string, StringBuilder>(availableFormats.Count);
            foreach (string format in availableFormats)
            {
                clippy_dict.Add(format, new StringBuilder());
            }

            if (this.SelectedItems is { } items)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i] is ErrorDataSet error_item)
                    {
                        // Requests cells for display columns 0 through 4 of a data row, not a
                        // header row. OnCopyingRowClipboardContent fills those cells from the
                        // ErrorDataSet.
                        DataGridRowClipboardEventArgs row_event_args = new DataGridRowClipboardEventArgs(error_item, 0, 4, false);
                        OnCopyingRowClipboardContent(row_event_args);
                        foreach (string format in availableFormats)
                        {
                            // FormatClipboardCellValues renders the row's cells in the given
                            // format. Rows accumulate in selection order.
                            clippy_dict[format].Append(row_event_args.FormatClipboardCellValues(format));
                        }

                        try
                        {
                            // The clipboard is set after each row with everything gathered so far,
                            // so the last set holds all selected rows in every format.
                            DataObject clipboard = new DataObject();
                            foreach (string format in availableFormats)
                            {
                                clipboard.SetData(format, clippy_dict[format].ToString(), true);
                            }
                            Clipboard.SetDataObject(clipboard);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the base method and fills cells from the ErrorDataSet fields rather than from
        /// bound cell values. Display index 0 maps to Description, 1 to File, 2 to Line and 3 to
        /// Object, and every later index maps to TimeStamp. With the range 0..4 used by
        /// CopyAllLines, this gives five cells per row.
        /// </summary>
        protected new void OnCopyingRowClipboardContent(DataGridRowClipboardEventArgs args)
        {
            int colIndex = args.StartColumnDisplayIndex;
            while (colIndex <= args.EndColumnDisplayIndex)
            {
                var column = this.Grid.ColumnFromDisplayIndex(colIndex);
                object content = null;
                ErrorDataSet error = args.Item as ErrorDataSet;
                if (colIndex == 0)
                {
                    string errDescription = error != null ? error.Description : "";
                    content = errDescription;
                }
                else if (colIndex == 1)
                {
                    var errFile = error != null ? error.File : "";
                    content = errFile;
                }
                else if (colIndex == 2)
                {
                    var errLine = error != null ? error.Line : "";
                    content = errLine;
                }
                else if (colIndex == 3)
                {
                    // Object is copied through ToString, and a null object becomes an empty
                    // string.
                    var errObject = error != null && error.Object != null ? error.Object.ToString() : "";
                    content = errObject;
                }
                else
                {
                    var timeStamp = error != null ? error.TimeStamp : "";
                    content = timeStamp;
                }

                // The cell is tied to the column currently shown at that display index, so
                // reordered columns still line up with the content chosen above.
                args.ClipboardRowContent.Add(new DataGridClipboardCellContent(args.Item, column, content));
                colIndex++;
            }

        }

        #endregion

        /// <summary>
        /// Dodanie nowego output'u.
        /// </summary>
        public void AddOutput(string description, string line, string file, Object obj, DateTime date, string filePath)
        {
            // An entry with an empty description is dropped only while the grid has no rows. Once
            // any row is displayed, empty descriptions are queued like any other. Pending queue
            // items do not count here.
            if (OutputErrors.Count == 0 && string.IsNullOrEmpty(description))
            {
                return;
            }

            ErrorDataSet newItem = new ErrorDataSet();
            newItem.Description = description;
            newItem.Line = line;
            newItem.File = file;
            newItem.Object = obj;
            newItem.FilePath = filePath;
            if (ProjectSettingsHandler.CurrentProjectSetting != null)
            {
                // Formats the time stamp as date format, a space, then time with milliseconds,
                // using cultureInfo. Without a current project setting, TimeStamp keeps
                // ErrorDataSet's default value.
                newItem.TimeStamp = date.ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormatWithMillisecond, cultureInfo);
            }

            // The entry is not displayed yet; it appears only after the next RefreshWindow.
            OutputQueue.Enqueue(newItem);

            // The setting is read for every message, so toggling the check box affects the next
            // message written.
            if (ProjectSettingsHandler.SaveEngineeringLogFiles)
            {
                WriteEngineeringLog(newItem);
            }
        }

        /// <summary>
        /// Odswieza okno regularnie.
        /// </summary>
        public void RefreshWindow()
        {
            // While secondary threads may not run according to ThreadHelper, the queue is left
            // untouched and keeps growing.
            if (!ThreadHelper.CanExecuteSecondaryThreads)
                return;

            while (OutputQueue.TryDequeue(out var err))
            {
                // Keeps the grid at 1000 rows. For example, with 1000 rows shown, each new entry
                // first removes the oldest, so the count stays at 1000.
                if (OutputErrors.Count == 1000)
                {
                    OutputErrors.RemoveAt(0);
                }
                // Inserting at Count appends, so rows stay in arrival order, and the newest row is
                // scrolled into view.
                OutputErrors.Insert(OutputErrors.Count, err);
                ScrollIntoView(err);
            }
        }

        /// <summary>
        /// Set the checkbox content value.
        /// </summary>
        public void CheckBoxLoad(Object sender, RoutedEventArgs e)
        {
            // Attached to the Loaded event of both check boxes. Whichever loads refreshes both
            // from the project settings.
            chkSaveEngineeringLogFiles.IsChecked = ProjectSettingsHandler.SaveEngineeringLogFiles;
            chkSaveDumpFiles.IsChecked = ProjectSettingsHandler.SaveDumpFiles;
        }

        /// <summary>
        /// Set the textbox content value.
        /// </summary>
        public void TextBoxLoad(Object sender, RoutedEventArgs e)
        {
            // Attached to the Loaded event of both text boxes, and likewise refreshes both.
            txtDaysToKeepDumpFiles.Text = ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
            txtNumberOfEngineeringLogFilesToKeep.Text = ProjectSettingsHandler.NumberOfEngineeringLogFilesToKeep.ToString();
        }

        private void SaveLog(object sender, EventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.InitialDirectory = Paths.ProjectPath;
                sfd.Filter = StringTable.FilterText;
                sfd.FileName = "Log";
                // The dialog is shown through Mock.notification rather than directly, and its
                // result decides whether anything is written.
                Mock.notification.saveFileDlg = sfd;
                bool? result = Mock.notification.SaveFileShowDialog();
                if (result.Value == true)
                {
                    StreamWriter writer = new StreamWriter(sfd.OpenFile());
                    // Save data from view to text file.
                    foreach (ErrorDataSet data in OutputErrors)
                        writer.WriteLine(string.Format(StringTable.OutputSave, data.Description, data.File, data.Line, data.Object, data.TimeStamp));
                    writer.Dispose();
                    Mock.notification.Show(Mock.MainWindow, StringTable.FileSaveSuccessfully);
                }
            }
            catch (Exception ex)
            {
                // Any failure, from opening the file to writing lines, is reported with the
                // exception message appended to the localized error text.
                Mock.notification.Show(Mock.MainWindow, StringTable.FileSaveError + ex.Message);
            }
        }

        private void SaveDumpClick(object sender, RoutedEventArgs e)
        {
            bool? value;
            if (sender is CheckBox checkBox)
            {
                value = checkBox.IsChecked;
            }
            else
            {
                return;
            }

            // Writes the check box state straight into the project setting.
            ProjectSettingsHandler.SaveDumpFiles = value.Value;
        }

        private void DaysToKeepDumpWpfWindowLostFocus(object sender, RoutedEventArgs e)
        {
            int daysToKeepDumpFiles = default;

            // Only positive integers are stored. For example, "0", "-3" or "abc" put the text box
            // back to the stored value.
            if (int.TryParse(txtDaysToKeepDumpFiles.Text, out daysToKeepDumpFiles) && daysToKeepDumpFiles > 0)
            {
                ProjectSettingsHandler.DaysToKeepDumpFiles = daysToKeepDumpFiles;
            }
            else
                txtDaysToKeepDumpFiles.Text = ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
        }

        private void DaysToKeepDumpWpfWindowKeyDown(object sender, KeyEventArgs e)
        {
            int daysToKeepDumpFiles = default;

            // Enter applies the same check as losing focus, and Escape discards the typed text.
            // Other keys are left alone.
            if (e.Key == Key.Enter)
            {
                if (int.TryParse(txtDaysToKeepDumpFiles.Text, out daysToKeepDumpFiles) && daysToKeepDumpFiles > 0)
                {
                    ProjectSettingsHandler.DaysToKeepDumpFiles = daysToKeepDumpFiles;
                }
                else
                    txtDaysToKeepDumpFiles.Text = ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
            }
            else if (e.Key == Key.Escape)
            {
                txtDaysToKeepDumpFiles.Text = ProjectSettingsHandler.DaysToKeepDumpFiles.ToString();
            }
        }

        #region Zapisywanie danych komunikatów do plików .log z uwzględnieniem Engineering Mode

        /// <summary>
        /// Computed once when the type is initialised. The project's date separator is replaced by
        /// hyphens, so format "dd.MM.yyyy" with separator "." becomes "dd-MM-yyyy" for use in a
        /// file name. Later changes to DateFormat are not picked up.
        /// </summary>
        private static string dateFormat = ProjectSettingsHandler.DateFormat.Replace(ProjectSettingsHandler.DateSeparator, "-");

        private static string GetEngineeringLogPath(DateTime now)
        {
            // One file per day: the date of the given moment is formatted into
            // EngineeringLog_<date>.txt inside the engineering log folder.
            return Path.Combine(Paths.DefaultEngineeringLogPath,
                                 string.Format("EngineeringLog_{0:" + dateFormat + "}.txt",
                                 now));
        }

        /// <summary>
        /// Static, so the version header is written only before the first entry in the process.
        /// Files opened on later days get no header.
        /// </summary>
        private static bool versionHeaderWritten;

        /// <summary>
        /// Shared by every instance, so appends to the log file from different threads or windows
        /// do not interleave.
        /// </summary>
        private static object _syncRoot = new object();
        private static void WriteEngineeringLog(object entry)
        {
            EnsureEngineeringLogFolderExists();

            lock (_syncRoot)
            {
                StreamWriter sw = null;
                try
                {
                    // Opens the file in append mode for every entry and closes it afterwards. The
                    // file for the current day is chosen at the moment of writing.
                    sw = new StreamWriter(GetEngineeringLogPath(DateTime.Now), true);
                    if (!versionHeaderWritten)
                    {
                        sw.WriteLine("Version: " + ConfigSuite.Configuration.Version.JalleTixVersion);
                        sw.WriteLine("");
                        sw.WriteLine("---------------------------------------------------------------------------");
                        versionHeaderWritten = true;
                    }
                    // The time written here is the moment of logging from DateTime.Now, not the
                    // message's own date. Each entry is followed by a separator line.
                    sw.WriteLine(string.Format(StringTable.OutputSaveWithTime, ((ErrorDataSet)entry).Description, ((ErrorDataSet)entry).File, ((ErrorDataSet)entry).Line, ((ErrorDataSet)entry).Object, DateTime.Now.ToLongTimeString()));
                    sw.WriteLine("---------------------------------------------------------------------------");
                    sw.Close();
                }
                catch
                {

                    // After a failure, the writer is closed if it was opened. The entry is not
                    // retried.
                    if (sw != null)
                    {
                        sw.Close();
                        sw.Dispose();
                        sw = null;
                    }
                }
            }
        }

        /// <summary>
        /// Check if the initial location for engineering log files exist and create it if not.
        /// </summary>
        private static void EnsureEngineeringLogFolderExists()
        {
            try
            {
                // The general log folder is created before the engineering folder inside it.
                // Errors are ignored, so a failure shows up later when WriteEngineeringLog cannot
                // open its file.
                if (!Directory.Exists(Paths.DefaultLogFolderPath))
                {
                    Directory.CreateDirectory(Paths.DefaultLogFolderPath);
                }
                if (!Directory.Exists(Paths.DefaultEngineeringLogPath))
                {
                    Directory.CreateDirectory(Paths.DefaultEngineeringLogPath);
                }
            }
            catch (Exception)
            {
                
            }
        }

        #endregion

        #region Obsługa saveEngineeringLogFiles i txtNumberOfEngineeringLogFilesToKeep

        /// <summary>
        /// Called when the focus is left from the txt.
        /// </summary>
        public void txtNumberOfEngineeringLogFilesToKeep_LostFocus(Object sender, RoutedEventArgs e)
        {
            // Losing focus applies the typed value through the same validation as Enter.
            txtNumberOfEngineeringLogFilesToKeep_Validate();
        }

        /// <summary>
        /// Executed when the key is pressed while the txt is in focus.
        /// </summary>
        public void txtNumberOfEngineeringLogFilesToKeep_PreviewKeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                txtNumberOfEngineeringLogFilesToKeep_Validate();
                return;
            }
            // Keys other than Enter and Escape pass through unhandled. Escape restores the stored
            // number.
            if (e.Key != Key.Escape)
            {
                return;
            }
            txtNumberOfEngineeringLogFilesToKeep.Text = ProjectSettingsHandler.NumberOfEngineeringLogFilesToKeep.ToString();
        }

        /// <summary>
        /// Called when the checkbox is checked or unchecked.
        /// </summary>
        public void SaveEngineeringLogFilesClick(Object sender, RoutedEventArgs e)
        {
            bool? value;
            if (sender is CheckBox checkBox)
            {
                value = checkBox.IsChecked;
            }
            else
            {
                return;
            }
            // AddOutput reads this setting for each message, so logging starts or stops with the
            // next one.
            ProjectSettingsHandler.SaveEngineeringLogFiles = value.Value;
        }

        /// <summary>
        /// Validates the txt's value.
        /// </summary>
        private void txtNumberOfEngineeringLogFilesToKeep_Validate()
        {
            // Stores only positive integers. Zero, negative or non-numeric text puts the text box
            // back to the stored setting.
            if (int.TryParse(txtNumberOfEngineeringLogFilesToKeep.Text, out int numberOfEngineeringLogFilesToKeep))
            {
                if (numberOfEngineeringLogFilesToKeep > 0)
                {
                    ProjectSettingsHandler.NumberOfEngineeringLogFilesToKeep = numberOfEngineeringLogFilesToKeep;
                }
                else
                {
                    this.txtNumberOfEngineeringLogFilesToKeep.Text = ProjectSettingsHandler.NumberOfEngineeringLogFilesToKeep.ToString();
                }
            }
            else
            {
                this.txtNumberOfEngineeringLogFilesToKeep.Text = ProjectSettingsHandler.NumberOfEngineeringLogFilesToKeep.ToString();
            }
        }
        #endregion
    }
}
