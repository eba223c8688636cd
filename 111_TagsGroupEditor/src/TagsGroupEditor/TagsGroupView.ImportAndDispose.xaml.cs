/*
 * Imports a CSV file chosen by the user into the tags group and the document's alarm
 * notifications. The first line carries a version that must be importable, and the second must
 * match the tag header. Tag names follow one per line until a blank line, then the alarm header
 * and one row per alarm. All additions are wrapped in one compound undo step, which is closed on
 * both the normal path and the exception path. The document is marked dirty when anything was
 * added, and failures are shown to the user and logged; Dispose forwards to Dispose(bool).
 */
using Microsoft.Win32;
using WPFHelpers.Dialogs;
using ConfigSuite.Internationalization;
using Kernel.Messages;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ConfigSuite.ProjectSettings;

namespace TagsGroupEditor
{
    public partial class TagsGroupView : ContentControl, INotifyPropertyChanged, IComponentConnector
    {
        /// <summary>
        /// Headers an imported file must hold, as Export writes them.
        /// </summary>
        private string tagNameHeader => AdditionalColumns;

        /// <summary>
        /// The 13 column names here match the 13-column check on alarm rows, and must equal the
        /// alarm header line exactly after joining with the export separator.
        /// </summary>
        private string alarmGridHeader => string.Join(ProjectSettingsHandler.ExportSeparator, "Alias", "IsEnabled", "LoLo", "Lo", "Hi", "HiHi",
            "Deviation", "Freeze", "WatchDog", "WatchDog", "True", "False", "Email/WhatsApp");

        private void Import()
        {
            // Set only while BeginCompoundDo is unmatched, so the catch block ends the compound
            // step just when one is open.
            bool compoundOpen = false;
            try
            {
                OpenFileDialog import = new OpenFileDialog();
                import.Filter = string.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");
                import.InitialDirectory = Kernel.Helpers.Paths.TagsGroupPath;
                bool? imported = import.ShowDialog();
                // A cancelled or closed dialog returns null or false, so nothing changes and no
                // undo step is opened.
                if (imported == null || !imported.Value)
                {
                    return;
                }

                // Opening the compound step here lets every tag and alarm added below be undone as
                // a single action.
                undoHistory.BeginCompoundDo();
                compoundOpen = true;
                string separator = ProjectSettingsHandler.ExportSeparator;
                StreamReader sr = new StreamReader(new FileStream(import.FileName, FileMode.Open, FileAccess.Read));
                // Despite its name, this holds the current line at every step of the loop, not
                // only header lines.
                string header = sr.ReadLine();
                string importFailed = null;
                string importFailedDetail = "";
                bool isTagsSection = false;
                bool isAlarmsSection = false;
                // Only used to recognise the first line, which takes the version branch.
                int lineNumber = 1;
                int importedTags = 0;
                int importedAlarms = 0;
                while (header != null)
                {
                    if (lineNumber == 1)
                    {
                        // The line is split on only the first character of the export separator,
                        // and element 1 is taken as the version.
                        Kernel.Helpers.StringLine versionLine = new Kernel.Helpers.StringLine(header, separator[0]);
                        if (!new ConfigSuite.Configuration.Version().CanImportFile(versionLine.GetElement(1)))
                        {
                            importFailed = StringTable.ImportFailed_Version;
                            importFailedDetail = ". " + StringTable.ImportFailed_Version;
                            // Leaving here keeps importFailed set, and nothing has been added yet.
                            break;
                        }

                        // The second line is read inside this branch, so the tag section begins
                        // with the third line.
                        header = sr.ReadLine();
                        lineNumber++;
                        if (header != tagNameHeader)
                        {
                            importFailed = StringTable.TagsGroup_Import_TagsGridHeaderError;
                            break;
                        }

                        isTagsSection = true;
                    }
                    else if (isTagsSection)
                    {
                        // A blank line ends the tag section, and the very next line must be the
                        // alarm header or the import stops.
                        if (string.IsNullOrEmpty(header))
                        {
                            isTagsSection = false;
                            header = sr.ReadLine();
                            lineNumber++;
                            if (header != alarmGridHeader)
                            {
                                importFailed = StringTable.TagsGroup_Import_AlarmNotificationHeaderError;
                                break;
                            }

                            isAlarmsSection = true;
                        }
                        else if (GroupTags.FirstOrDefault((TagsGroupItem t) => t.TagName == header) == null)
                        {
                            // A row with an empty name, such as the trailing placeholder, is
                            // filled before any new row is appended.
                            TagsGroupItem emptyItem = GroupTags.FirstOrDefault((TagsGroupItem t) => string.IsNullOrEmpty(t.TagName));
                            if (emptyItem == null)
                            {
                                TagsGroupItem tagsGroupItem = new TagsGroupItem(header);
                                GroupTags.Add(tagsGroupItem);
                            }
                            else
                            {
                                emptyItem.TagName = header;
                            }

                            importedTags++;
                        }
                    }
                    else if (isAlarmsSection)
                    {
                        Kernel.Helpers.StringLine nameLine = new Kernel.Helpers.StringLine(header, separator[0]);
                        // Rows without exactly 13 columns, or whose alias already exists, are
                        // skipped without reporting an error.
                        if (nameLine != null && nameLine.Count == 13
                            && document.AlarmNotification.AlarmNotificationItems.FirstOrDefault((AlarmNotificationItem a) => a.Alias == nameLine.GetElement(0)) == null)
                        {
                            AlarmNotificationItem alarmNotificationItem = new AlarmNotificationItem
                            {
                                Alias = nameLine.GetElement(0),
                                IsEnabled = nameLine.GetElement(1),
                                IsLoLo = nameLine.GetElementBool(2),
                                IsLo = nameLine.GetElementBool(3),
                                IsHi = nameLine.GetElementBool(4),
                                IsHiHi = nameLine.GetElementBool(5),
                                IsDeviation = nameLine.GetElementBool(6),
                                IsFreeze = nameLine.GetElementBool(7),
                                IsWatchDog = nameLine.GetElementBool(8),
                                IsEnumeration = nameLine.GetElementBool(9),
                                IsTrue = nameLine.GetElementBool(10),
                                IsFalse = nameLine.GetElementBool(11)
                            };
                            // The last column holds entries separated by "|", each as a target and
                            // an integer format joined by "&". For "a&1|b&x", only "a" with format
                            // 1 is added, because "x" does not parse and entries without "&" are
                            // dropped.
                            string[] splittedParts = nameLine.GetElement(12).Split("|");
                            for (int j1 = 0; j1 < splittedParts.Length; j1++)
                            {
                                string item = splittedParts[j1];
                                if (string.IsNullOrEmpty(item)) continue;

                                string[] values = item.Split("&");
                                if (values.Length <= 1) continue;

                                int format;
                                if (!Int32.TryParse(values[1], out format)) continue;

                                NotificationItem notification = new NotificationItem(values[0], format);
                                alarmNotificationItem.NotificationItems.Add(notification);
                            }

                            document.AlarmNotification.AlarmNotificationItems.Add(alarmNotificationItem);
                            importedAlarms++;
                        }
                    }

                    header = sr.ReadLine();
                    lineNumber++;
                }

                // Reached both after the end of the file and after a break on a failed check, so
                // the compound step is closed before any message box is shown.
                sr.Close();
                compoundOpen = false;
                undoHistory.EndCompoundDo();

                // EnsureTrailingEmptyTag runs because an imported name may have filled the
                // placeholder row.
                if (importedTags > 0)
                {
                    EnsureTrailingEmptyTag();
                    Document.IsDirty = true;
                }
                else if (importedAlarms > 0)
                {
                    Document.IsDirty = true;
                }

                // A failure does not undo what was read before it, so earlier tags and alarms stay
                // and still mark the document dirty.
                if (importFailed != null)
                {
                    // The short name is the part after the last backslash.
                    string filenameShort = import.FileName.Split('\\').Last();
                    CustomMessageBox.Show(string.Format(StringTable.Import_Failed, filenameShort, importFailed), StringTable.Import_ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
                    // The logged text appends importFailedDetail, which is non-empty only for the
                    // version failure.
                    MessageData messageData = new MessageData(string.Format(StringTable.Import_Failed, filenameShort, importFailed) + importFailedDetail, Document.Name, null, Document.Path);
                    Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, messageData);
                }
            }
            catch (Exception ex)
            {
                // Without this, a failure after BeginCompoundDo would leave the undo history with
                // its compound step still open.
                if (compoundOpen)
                {
                    undoHistory.EndCompoundDo();
                }

                CustomMessageBox.Show(StringTable.Import_ErrorMessage + " " + ex.Message, StringTable.Import_ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.CriticalError, new MessageData(StringTable.Import_ErrorMessage + " " + ex.Message, Document.Name, ex));
            }
        }

        public void Dispose()
        {
            // Finalization is suppressed after Dispose(true), so it is not run again later for
            // this object.
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
