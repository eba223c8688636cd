/*
 * Imports history items from a user-chosen CSV file into the view's document and records the
 * import as one compound undo step. The user is asked two yes/no questions. The first decides
 * whether the file's settings also update the document and its default item. The second decides
 * whether file rows replace existing items with the same tag. The first line is checked for
 * version, the second is skipped, and each later row is parsed into a HistoryItem. New or
 * replacing items are collected by tag and then pushed to the undo history before the document is
 * updated and validated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;

using WPFHelpers.Dialogs;
using WPFHelpers.Converters;

using Editors;

using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Configuration;

using Microsoft.Win32;

using Kernel.Messages;
using Kernel.Helpers;

using HistoryMementos;

using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace HistoryEditor
{
    public partial class HistoryView
    {
        /// <summary>
        /// Import History items from csv File
        /// </summary>
        private void ImportHistory()
        {
            // Declared outside the try so the finally block can close it whatever step fails.
            StreamReader input = null;

            try
            {
                // Only the first character of this setting is used as the field separator; an
                // empty setting makes separator[0] throw, which the outer catch logs.
                string separator = ProjectSettingsHandler.ExportSeparator;

                OpenFileDialog openFile = new OpenFileDialog();

                openFile.Filter = string.Format(ConfigSuite.Internationalization.StringTable.ImportExport_BrowseFilter + "|*.csv");

                openFile.InitialDirectory = Paths.HistoryPath;

                bool? result = openFile.ShowDialog();

                // A cancelled dialog returns before the compound undo starts, so nothing needs
                // ending; the finally still runs, but ValidateItems below does not.
                if (result.HasValue == false) return;
                if (result.Value == false) return;

                bool warningMessage = WPFHelpers.Dialogs.CustomMessageBox.Show(Window.GetWindow(this), ConfigSuite.Internationalization.StringTable.ImportHistory_Confirm, ConfigSuite.Internationalization.StringTable.ImportHistory_Confirm_Caption, MessageBoxButton.YesNo) == MessageBoxResult.Yes;

                // Opens the undo group that is closed either at the end of the import or in the
                // outer catch.
                undoHistory.BeginCompoundDo();

                input = new StreamReader(new FileStream(openFile.FileName, FileMode.Open, FileAccess.Read));

                string versionMessage = "";

                // Stays set while rows are parsed and is cleared after the undo group is closed.
                isReady = true;

                // Drops the last row when its TagName is null or empty, so it is not left behind
                // the imported items.
                if (HistoryItems.Count > 0 && string.IsNullOrEmpty(HistoryItems[HistoryItems.Count - 1].TagName))
                {
                    HistoryItems.RemoveAt(HistoryItems.Count - 1);
                }

                bool overwriteItems = WPFHelpers.Dialogs.CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.HistView_ImportExport_OkImportMessage, "Alarms", MessageBoxButton.YesNo) == MessageBoxResult.Yes;

                Dictionary<string, List<object>> Items = new Dictionary<string, List<object>>();

                // Reading stops at end of file and also at the first empty line, so a blank line
                // ends the import.
                String line = input.ReadLine();

                int lineNumber = 0;

                while (string.IsNullOrEmpty(line) == false)
                {
                    if (lineNumber == 0)
                    {
                        StringLine firstLine = new StringLine(line, separator[0]);

                        if (new ConfigSuite.Configuration.Version().CanImportFile(firstLine.GetElement(1)))
                        {
                            line = input.ReadLine();
                        }
                        else
                        {
                            line = null;
                            versionMessage = ". " + ConfigSuite.Internationalization.StringTable.ImportFailed_Version;
                        }
                    }
                    else if (lineNumber == 1)
                    {
                        line = input.ReadLine();
                    }
                    else
                    {
                        StringLine currentLine = new StringLine(line, separator[0]);

                        // Rows with fewer than 11 or more than 18 fields are skipped without a log
                        // entry; lineNumber still advances, so later error messages keep file
                        // positions.
                        if (currentLine.Count < 11 || currentLine.Count > 18)
                        {
                            line = input.ReadLine();
                        }
                        else
                        {
                            // A failing row is logged with its line number and the import
                            // continues with the next row, because the ReadLine after this block
                            // runs either way.
                            try
                            {
                                ImportContext context = new ImportContext();

                                context.CapturedItem = ParseHistoryItem(currentLine, Document, warningMessage);

                                if (context.CapturedItem != null)
                                {
                                    HistoryItem currentItem = context.CapturedItem;

                                    // Only the first data row (lineNumber 2) sets document-level
                                    // settings, and only if the first question was answered yes;
                                    // if that row was skipped, no document settings are taken.
                                    if (lineNumber == 2 & warningMessage)
                                    {
                                        document.Trigger = currentItem.SaveTrigger;

                                        string expression;
                                        string tableType;
                                        string tableName;
                                        string storeQuality;

                                        // Column positions depend on row width: an 18-field row
                                        // reads the expression from element 10 and the table type,
                                        // name and quality from 15, 16 and 17, while a 13-field
                                        // row reads them from 8, 13, 14 and 15.
                                        if (currentLine.Count >= 14)
                                        {
                                            expression = currentLine.GetElement(10);
                                            tableType = currentLine.GetElement(15);
                                            tableName = currentLine.GetElement(16);
                                            storeQuality = currentLine.GetElement(17);
                                        }
                                        else
                                        {
                                            expression = currentLine.GetElement(8);
                                            tableType = currentLine.GetElement(13);
                                            tableName = currentLine.GetElement(14);
                                            storeQuality = currentLine.GetElement(15);
                                        }

                                        // Fallbacks: an empty expression becomes "TRUE", an
                                        // unparsable table type becomes 0, and an unparsable
                                        // quality flag becomes false.
                                        EnableControl.BCExpression = string.IsNullOrEmpty(expression) ? "TRUE" : expression;
                                        document.TableType = int.TryParse(tableType, out int type) ? type : 0;
                                        document.TableName = tableName;
                                        document.StoreQuality = bool.TryParse(storeQuality, out bool quality) ? quality : false;
                                    }

                                    HistoryItem existingItem = historyItems.FirstOrDefault(context.MatchesCapturedTag);

                                    // Rows whose tag has no match are always taken; rows whose tag
                                    // already exists are taken only when the second question was
                                    // answered yes, otherwise they are ignored.
                                    if (existingItem == null)
                                    {
                                        TrackItem(currentItem, true);

                                        // Each entry keeps an index and the item itself; the loop
                                        // after parsing casts these back to int and HistoryItem,
                                        // so the order and types must stay as they are.
                                        Items.Add(currentItem.Tag, new List<object> { itemList.IndexOf(dgHistoryItems), currentItem });
                                    }
                                    else if (overwriteItems)
                                    {
                                        historyItems.Remove(existingItem);

                                        TrackItem(currentItem, true);

                                        // If an earlier row in the same file already added this
                                        // tag, its entry is replaced, so the last row with a given
                                        // tag wins.
                                        if (Items.ContainsKey(currentItem.Tag))
                                        {
                                            Items.Remove(currentItem.Tag);
                                        }

                                        Items.Add(currentItem.Tag, new List<object> { itemList.IndexOf(dgHistoryItems), currentItem });
                                    }
                                }
                            }
                            catch (Exception exceptionRow)
                            {
                                Logger.Log(MessageSeverity.Error, new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.Import_LineErrorMessage, lineNumber, exceptionRow.Message), Document.Name, exceptionRow));
                            }

                            line = input.ReadLine();
                        }
                    }

                    ++lineNumber;
                }

                // Each collected entry becomes a RemoveItemMemento passed to undoHistory.Do inside
                // the open compound group.
                if (Items.Count > 0)
                {
                    foreach (KeyValuePair<string, List<object>> importedItem in Items)
                    {
                        List<object> values = importedItem.Value;

                        undoHistory.Do(new RemoveItemMemento((int)values[0], (HistoryItem)values[1]));
                    }

                    Document.IsDirty = true;

                    Kernel.Helpers.Logger.Log(MessageSeverity.Info, new Kernel.Messages.MessageData(ConfigSuite.Internationalization.StringTable.Import_FinishMessage, Document.Name));
                }
                else
                {
                    // Keeps only the part after the last backslash, e.g. "C:\data\hist.csv" gives
                    // "hist.csv".
                    string fileName = openFile.FileName.Split('\\').Last();

                    Kernel.Helpers.Logger.Log(MessageSeverity.Error, new Kernel.Messages.MessageData(string.Format(ConfigSuite.Internationalization.StringTable.History_ImportFail, fileName) + versionMessage,
                                                                            Document.Name, null,
                                                                            Document.Path));
                }

                // The defaults are copied from whatever item is last in historyItems after the
                // import, which may be an item that existed before.
                if (warningMessage && historyItems.Count > 0)
                {
                    HistoryItem lastItem = historyItems.Last();

                    if (lastItem != null)
                    {
                        Document.DefaultItem.NeverDeleteHistory = lastItem.NeverDeleteHistory;
                        Document.DefaultItem.DaysToKeep = lastItem.DaysToKeep;
                        Document.DefaultItem.IsOnTagChanged = lastItem.IsOnTagChanged;
                        Document.DefaultItem.IsTimeFrequency = lastItem.IsTimeFrequency;
                        Document.DefaultItem.IsTrigger = lastItem.IsTrigger;
                        Document.DefaultItem.SaveTrigger = lastItem.SaveTrigger;
                        Document.DefaultItem.TimeFrequency = lastItem.TimeFrequency;
                        Document.DefaultItem.HistoryType = lastItem.HistoryType;
                        Document.DefaultItem.DatabaseConnection = lastItem.DatabaseConnection;
                        Document.DefaultItem.TsFormatTypeIndex = lastItem.TsFormatTypeIndex;
                        Document.DefaultItem.TsFormatIndex = lastItem.TsFormatIndex;
                    }
                }

                // Runs whether or not any items were imported.
                Document.UpdateItems(false);

                undoHistory.EndCompoundDo();

                isReady = false;
            }
            catch (Exception ex)
            {
                Kernel.Helpers.Logger.Log(MessageSeverity.Error, new Kernel.Messages.MessageData(string.Format(ConfigSuite.Internationalization.StringTable.Import_ErrorMessage, ex.Message), Document.Name, ex));

                // The failure may occur before BeginCompoundDo, for example in the dialogs, so the
                // group is closed only if it is open.
                if (undoHistory.IsCompoundindDo)
                {
                    undoHistory.EndCompoundDo();
                }
            }
            finally
            {
                // Closing the reader also closes the FileStream it wraps.
                input?.Close();
            }

            // Runs after a finished import and after a logged failure, but not when the file
            // dialog was cancelled.
            ValidateItems(null);
        }
    }
}
