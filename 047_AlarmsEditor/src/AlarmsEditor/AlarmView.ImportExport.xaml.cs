/*
 * Imports and exports the alarm view's alarm list as separator-delimited csv text. The first line
 * holds a version, the second the alarm type and database connection, the third a header, and each
 * later line one alarm as NeverDeleteHistory, Days, Tag and Fields. ExportAlarm writes that layout
 * and ImportAlarm reads it back using the project's export separator, plus a second separator for
 * the flag names inside Fields. Import runs inside one compound undo step: unknown tags are
 * appended, and known tags are skipped or, if the user agrees, overwritten in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using AlarmsEditor.Controls;
using AlarmsEditor.UndoAppendAlarm;

using ConfigSuite;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

using Editors;
using Editors.Dialogs;

using Kernel;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Messages;

using Microsoft.Win32;

using Memento;

using WPFHelpers.DataVirtualization;
using WPFHelpers.Dialogs;

namespace AlarmsEditor
{
    /// <summary>
    /// Interaction logic for AlarmView.xaml
    /// </summary>
    public partial class AlarmView : ScrollViewer, IView
    {
        /// <summary>
        /// opens a file browser and selects file to import file with list of alarm items
        /// </summary>
        private void ImportAlarm()
        {
            StreamReader Reader = null;
            try
            {
                string Separator = ProjectSettingsHandler.ExportSeparator;
                // The field separator always differs from the line separator ("|" gives "-",
                // anything else gives "|"), so a Fields value such as "Hi|Lo" under ";" is never
                // split into extra columns.
                string FieldSeparator = Separator == "|" ? "-" : "|";

                OpenFileDialog File = new OpenFileDialog();
                File.Filter = string.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");
                File.InitialDirectory = Paths.AlarmsPath;

                bool? Result = File.ShowDialog();

                // Returning here, before BeginCompoundDo, means a cancelled dialog leaves no
                // compound undo step open.
                if (!Result.HasValue || !Result.Value)
                    return;

                // Every path after this point ends the compound step, either in the branches after
                // the loop or in the outer catch, so all rows appended by one import undo
                // together.
                undoHistory.BeginCompoundDo();

                Reader = new StreamReader(new FileStream(File.FileName, FileMode.Open, FileAccess.Read));

                string Line = Reader.ReadLine();
                bool Imported = false;
                int Counter = 0;
                string Extra = "";

                // The answer is stored in the toOverWrite field and applies to every row of this
                // file, including tags repeated within the file itself.
                toOverWrite = WPFHelpers.Dialogs.CustomMessageBox.Show(StringTable.AlarmView_ImportExport_OkImportMessage, "Alarms", MessageBoxButton.YesNo) == MessageBoxResult.Yes;

                List<string> UpdatedTags = new List<string>();
                List<string> ImportedTags = new List<string>();

                // Counter is the zero-based line index: 0 is the version line, 1 the alarm type
                // line, 2 the header, and 3 onward the alarm rows.
                while (Line != null)
                {
                    if (Counter == 0)
                    {
                        // Only the first character of the configured separator is used to split
                        // lines.
                        StringLine NewLine = new StringLine(Line, Separator[0]);

                        if (new ConfigSuite.Configuration.Version().CanImportFile(NewLine.GetElement(1)))
                        {
                            Line = Reader.ReadLine();
                            Counter++;
                        }
                        else
                        {
                            // Setting Line to null ends the loop without reading further, so
                            // nothing is imported and the version message is appended to the
                            // failure log.
                            Line = null;
                            Extra = ". " + StringTable.ImportFailed_Version;
                        }

                        continue;
                    }

                    if (Counter == 1)
                    {
                        StringLine NewLine = new StringLine(Line, Separator[0]);

                        string begType = NewLine.GetElement(0);

                        // The type line is not skipped after this block; it falls through to the
                        // row parsing below, which ignores it unless it happens to have four
                        // elements.
                        if (begType == StringTable.History_Owner || begType == "empty")
                        {
                            cbAlarmType.SelectedIndex = 0;
                            cbConnItem.SelectedIndex = -1;
                        }
                        else if (begType == StringTable.History_Database)
                        {
                            cbAlarmType.SelectedIndex = 1;

                            string connItemName = string.IsNullOrEmpty(NewLine.GetElement(1)) ? "" : NewLine.GetElement(1);

                            // IndexOf returns -1 when the named connection is not in the list,
                            // which leaves the connection combo box with no selection.
                            cbConnItem.SelectedIndex = cbConnItem.Items.IndexOf(connItemName);
                        }
                        else
                        {
                            cbAlarmType.SelectedIndex = -1;
                            cbConnItem.SelectedIndex = -1;
                        }
                    }
                    else if (Counter == 2)
                    {
                        // The header line written by ExportAlarm carries no data and is skipped.
                        Line = Reader.ReadLine();
                        Counter++;
                        continue;
                    }

                    // The first empty line ends the import, so any rows after a blank line are
                    // never read.
                    if (string.IsNullOrEmpty(Line))
                    {
                        Line = null;
                        continue;
                    }

                    StringLine ItemLine = new StringLine(Line, Separator[0]);

                    // Lines without exactly four elements are skipped silently; only parse
                    // failures inside the try are logged.
                    if (ItemLine.Count == 4)
                    {
                        try
                        {
                            bool NeverDeleteHistory = bool.Parse(ItemLine.GetElement(0));
                            int Days = int.Parse(ItemLine.GetElement(1));
                            string Tag = ItemLine.GetElement(2);
                            // The field separator is turned back into ", " so Enum.Parse sees the
                            // enum's own flag list form, e.g. "Hi|LoLo" becomes "Hi, LoLo".
                            AlarmFields Fields = (AlarmFields)Enum.Parse(typeof(AlarmFields), ItemLine.GetElement(3).Replace(FieldSeparator, ", "));

                            AlarmItem NewItem = new AlarmItem();
                            NewItem.NeverDeleteHistory = NeverDeleteHistory;
                            NewItem.Days = Days;
                            NewItem.Tag = Tag;
                            NewItem.Fields = Fields;

                            if (NewItem.Tag != null)
                            {
                                bool Exists = false;

                                // The duplicate check ignores case and covers both the document's
                                // alarms and tags already inserted earlier in this same import.
                                foreach (AlarmItem alarm in (Document as ADocument).Alarms)
                                {
                                    if (alarm.Tag != null && alarm.Tag.ToUpper() == NewItem.Tag.ToUpper())
                                    {
                                        Exists = true;
                                        break;
                                    }
                                }

                                if (ImportedTags.Contains(NewItem.Tag.ToUpper()))
                                    Exists = true;

                                if (!Exists)
                                {
                                    Insert(NewItem);
                                    Imported = true;
                                    ImportedTags.Add(NewItem.Tag.ToUpper());

                                    // Each insert records its own memento, and the open compound
                                    // step groups them into one undo entry.
                                    undoHistory.Do(new AppendAlarmMemento());
                                }
                                else if (toOverWrite)
                                {
                                    List<object> CurrentItems = new List<object>();
                                    // Items is copied first because the loop below removes entries
                                    // from Items while enumerating matches.
                                    CurrentItems.AddRange(Items.Cast<object>());

                                    // Matching here compares Tag exactly, so a tag that differs
                                    // only in case from the file's tag finds no wrapper and
                                    // nothing is overwritten.
                                    int MatchCount = CurrentItems.Count(o => o is DataWrapper<AlarmItemWrapper> it && it.Data.Item.Tag == NewItem.Tag);
                                    int Index = 0;

                                    // Splitting the flag text and trimming gives whole names, so
                                    // Contains("Hi") below matches "Hi" but not "HiHi".
                                    string[] ImportedFields = Array.ConvertAll(NewItem.Fields.ToString().Split(','), s => s.Trim());

                                    foreach (DataWrapper<AlarmItemWrapper> Wrapper in CurrentItems.Where(o => o is DataWrapper<AlarmItemWrapper> it && it.Data.Item.Tag == NewItem.Tag))
                                    {
                                        // All matching wrappers except the last are removed from
                                        // Items, e.g. with three wrappers for "T1" (MatchCount 3),
                                        // indexes 0 and 1 are removed and the third is updated.
                                        if (Index < MatchCount - 1)
                                        {
                                            Items.Remove(Wrapper);
                                            Index++;
                                            continue;
                                        }

                                        // SaveItemState runs only the first time a tag is
                                        // overwritten in this import, so a tag repeated in the
                                        // file is not saved again after its first update.
                                        if (!UpdatedTags.Contains(NewItem.Tag))
                                        {
                                            UpdatedTags.Add(NewItem.Tag);
                                            SaveItemState(Wrapper.Data);
                                        }

                                        // Each of the nine flags is set or cleared from the
                                        // imported list, so the wrapper ends with exactly the
                                        // imported combination of these flags; bits outside them
                                        // are left as they were.
                                        if (ImportedFields.Contains("Hi"))
                                            Wrapper.Data.Fields |= AlarmFields.Hi;
                                        else
                                            Wrapper.Data.Fields &= ~AlarmFields.Hi;

                                        if (ImportedFields.Contains("HiHi"))
                                            Wrapper.Data.Fields |= AlarmFields.HiHi;
                                        else
                                            Wrapper.Data.Fields &= ~AlarmFields.HiHi;

                                        if (ImportedFields.Contains("Lo"))
                                            Wrapper.Data.Fields |= AlarmFields.Lo;
                                        else
                                            Wrapper.Data.Fields &= ~AlarmFields.Lo;

                                        if (ImportedFields.Contains("LoLo"))
                                            Wrapper.Data.Fields |= AlarmFields.LoLo;
                                        else
                                            Wrapper.Data.Fields &= ~AlarmFields.LoLo;

                                        if (ImportedFields.Contains("Deviation"))
                                            Wrapper.Data.Fields |= AlarmFields.Deviation;
                                        else
                                            Wrapper.Data.Fields &= ~AlarmFields.Deviation;

                                        if (ImportedFields.Contains("Freeze"))
                                            Wrapper.Data.Fields |= AlarmFields.Freeze;
                                        else
                                            Wrapper.Data.Fields &= ~AlarmFields.Freeze;

                                        if (ImportedFields.Contains("WatchDog"))
                                            Wrapper.Data.Fields |= AlarmFields.WatchDog;
                                        else
                                            Wrapper.Data.Fields &= ~AlarmFields.WatchDog;

                                        if (ImportedFields.Contains("True"))
                                            Wrapper.Data.Fields |= AlarmFields.True;
                                        else
                                            Wrapper.Data.Fields &= ~AlarmFields.True;

                                        if (ImportedFields.Contains("False"))
                                            Wrapper.Data.Fields |= AlarmFields.False;
                                        else
                                            Wrapper.Data.Fields &= ~AlarmFields.False;

                                        Wrapper.Data.Item.NeverDeleteHistory = NewItem.NeverDeleteHistory;
                                        Wrapper.Data.Item.Days = NewItem.Days;
                                        Wrapper.Data.Item.TagDescription = NewItem.TagDescription;

                                        Imported = true;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(string.Format(StringTable.Import_LineErrorMessage, Counter, ex.Message), Document.Name, ex));
                        }
                    }

                    Line = Reader.ReadLine();
                    Counter++;
                }

                if (Imported)
                {
                    // Marking the document dirty only when something changed avoids flagging a
                    // save after an import that added nothing.
                    Document.IsDirty = true;

                    undoHistory.EndCompoundDo();

                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, new MessageData(StringTable.Import_FinishMessage, Document.Name));
                }
                else
                {
                    undoHistory.EndCompoundDo();

                    // Only the part after the last backslash is shown in the failure message.
                    string FileName = File.FileName.Split('\\').Last();

                    MessageData message = new MessageData(string.Format(StringTable.Alarm_ImportFail, FileName) + Extra, Document.Name, null, Document.Path);

                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                }
            }
            catch (Exception ex)
            {
                MessageData message = new MessageData(string.Format(StringTable.Import_ErrorMessage, ex.Message), Document.Name, ex);

                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);

                // The check avoids ending a compound step that was never begun, for example when
                // the exception came from the file dialog.
                if (undoHistory.IsCompoundindDo)
                    undoHistory.EndCompoundDo();
            }
            finally
            {
                // The reader is disposed on every exit path, including the early return after a
                // cancelled dialog, where it is still null.
                Reader?.Dispose();
            }
        }

        /// <summary>
        /// Writes the document's alarms to a csv file in the layout ImportAlarm reads: a version
        /// line, the alarm type and connection, a header, then one line per alarm.
        /// </summary>
        private void ExportAlarm()
        {
            try
            {
                string Separator = ProjectSettingsHandler.ExportSeparator;
                string FieldSeparator = Separator == "|" ? "-" : "|";

                SaveFileDialog File = new SaveFileDialog();
                File.Filter = string.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");
                File.InitialDirectory = Paths.AlarmsPath;

                bool? Result = File.ShowDialog();

                if (!Result.HasValue || !Result.Value)
                    return;

                // FileMode.Create replaces an existing file of the same name.
                using (StreamWriter Writer = new StreamWriter(new FileStream(File.FileName, FileMode.Create, FileAccess.Write)))
                {
                    // ImportAlarm passes element 1 of this line to CanImportFile, so the version
                    // must stay in the second column.
                    Writer.WriteLine("Alarms version" + Separator + ConfigSuite.Configuration.Version.PhiSuiteVersion);
                    // The connection is written only for alarm type index 1; otherwise the second
                    // column is left empty, and ImportAlarm then selects type 0 for the owner
                    // label.
                    Writer.WriteLine((cbAlarmType.SelectedIndex == 1 ? StringTable.History_Database : StringTable.History_Owner) + Separator + (cbAlarmType.SelectedIndex == 1 ? (Document as ADocument).DatabaseConnection : ""));
                    Writer.WriteLine("NeverDeleteHistory" + Separator + "Days" + Separator + "Tag" + Separator + "Fields");

                    foreach (DataWrapper<AlarmItemWrapper> Wrapper in Items)
                    {
                        // Wrappers whose Data is null are skipped instead of being written as
                        // empty rows.
                        if (Wrapper.Data == null)
                            continue;

                        AlarmItem Item = Wrapper.Data.Item;
                        // Replacing ", " in the enum text with the field separator keeps the flags
                        // in one column, e.g. "Hi, Lo" becomes "Hi|Lo" when the separator is ";".
                        Writer.WriteLine(Item.NeverDeleteHistory + Separator + Item.Days + Separator + Item.Tag + Separator + Item.Fields.ToString().Replace(", ", FieldSeparator));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures, including an error partway through writing, are only logged; rows
                // already written stay in the file.
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(ex.Message, Document.Name, ex));
            }
        }
    }
}
